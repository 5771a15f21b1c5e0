using UnityEngine;

/// <summary>
/// Start button. Tapping it during a game restarts the countdown and reshuffles the tiles.
/// </summary>
public class StartButtonController : MonoBehaviour
{
    private GameObject gameDirector;
    private GameDirector gameDirectorComponent;
    // Use this for initialization
    void Start()
    {
        gameDirector = GameObject.Find("GameDirector");
        gameDirectorComponent = gameDirector.GetComponent<GameDirector>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        gameDirectorComponent.GameStart();
    }
}
