/*
 * Colors a speaker switch to match the director's audio flag and toggles that flag on tap, polling
 * IsAudio each frame rather than being told of changes.
 */
using UnityEngine;

public class SoundSwitchController : MonoBehaviour {

    private GameObject gameDirector;
    private GameDirector gameDirectorComponent;
    private SpriteRenderer spriteRendererComponent;
    private bool optionFlag;
    // Use this for initialization
    void Start () {
        gameDirector = GameObject.Find("GameDirector");
        gameDirectorComponent = gameDirector.GetComponent<GameDirector>();
        optionFlag = gameDirectorComponent.IsAudio();
        spriteRendererComponent = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        bool flag = gameDirectorComponent.IsAudio();
        // Recolors only when the flag changes: light blue for on, grey for off.
        if (optionFlag != flag)
        {
            if (flag)
            {
                spriteRendererComponent.color = new Color(0.5f, 0.75f, 1f, 1f);
            }
            else
            {
                spriteRendererComponent.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
        }
        optionFlag = flag;
    }

    void OnMouseDown()
    {
        gameDirectorComponent.SwitchAudio();
    }
}
