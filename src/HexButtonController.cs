/*
 * Runs one tile. The director deals it a number and a sprite, and a tap forwards that number to
 * GameDirector.CheckNumber. A correct tap greys and locks the tile and plays the OK sound; a wrong
 * tap only plays the error sound.
 */
using UnityEngine;

public class HexButtonController : MonoBehaviour
{
    private GameObject gameDirector;
    private GameDirector gameDirectorComponent;
    private SpriteRenderer spriteRendererComponent;
    private int no;
    private bool interactable;

    // Use this for initialization
    void Start()
    {
        no = 0;
        interactable = true;
        spriteRendererComponent = GetComponent<SpriteRenderer>();
        spriteRendererComponent.color = new Color(1f, 1f, 1f, 0.95f);

        // Looks the director up by object name, so the scene object must be named GameDirector.
        gameDirector = GameObject.Find("GameDirector");
        gameDirectorComponent = gameDirector.GetComponent<GameDirector>();

     }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
    }

    public void Init(int no)
    {
        this.no = no;
        spriteRendererComponent.sprite = gameDirectorComponent.GetSprite(no);
        spriteRendererComponent.color = new Color(0.9725f, 0.9098f, 0f, 1f);
        interactable = true;
    }
    /// <summary>
    /// Shows the given sprite index and refuses taps until the next Init.
    /// </summary>
    public void Empty(int no) {
        this.no = no;
        spriteRendererComponent.sprite = gameDirectorComponent.GetSprite(no);
        spriteRendererComponent.color = new Color(1f, 1f, 1f, 0.95f);
        interactable = false;
    }

    public void TouchButton()
    {
        if (gameDirectorComponent.CheckNumber(no))
        {
            spriteRendererComponent.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
            interactable = false;
            gameDirectorComponent.PlayAudioOK();
        }
        else
        {
            // The tile stays tappable after a wrong tap.
            gameDirectorComponent.PlayAudioNG();
        }
    }

    void OnMouseDown()
    {
        if (interactable)
        {
            TouchButton();
        }
    }
}
