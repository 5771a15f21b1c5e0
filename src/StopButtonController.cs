using UnityEngine;

/// <summary>
/// Stop button: blanks the tiles and zeroes the clock. The aborted game is neither recorded nor
/// counted.
/// </summary>
public class StopButtonController : MonoBehaviour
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
        gameDirectorComponent.GameStop();
    }
}
