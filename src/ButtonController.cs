/*
 * Shows a number on a button and reports touches to the GameDirector object found by name. The
 * label stays empty until Init supplies a number; a touch passes that number to CheckNumber, which
 * on success disables the button and plays the OK sound, and otherwise plays the NG sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour {

    private GameObject gameDirector;
    private GameDirector gameDirectorComponent;
    private Text textComponent;
    private Button buttonComponent;
    private int no;
    // Use this for initialization
	void Start () {
        this.no = 0;
        this.textComponent = GetComponentInChildren<Text>();
        this.textComponent.text = string.Empty;
        this.buttonComponent = this.transform.GetComponent<Button>();
        //ButtonColor
        ColorBlock cb = this.buttonComponent.colors;
        cb.normalColor = new Color32(248,232,0,255);
        cb.highlightedColor = cb.normalColor;
        buttonComponent.colors = cb;

        this.gameDirector = GameObject.Find("GameDirector");
        this.gameDirectorComponent = gameDirector.GetComponent<GameDirector>();
	}
	// Update is called once per frame
	void Update () {
	
	}
    void FixedUpdate()
    {
    }
    /// <summary>
    /// Uses the Text and Button cached in Start, so it must run after Start; it also re-enables a
    /// button disabled by an earlier correct touch.
    /// </summary>
    public void Init(int no)
    {
        this.no = no;
        this.buttonComponent.interactable=true;
        this.textComponent.text = this.no.ToString();
    }

    public void TouchButton()
    {
        if(this.gameDirectorComponent.CheckNumber(no)){
            //light out
            this.buttonComponent.interactable = false;
            this.gameDirectorComponent.PlayAudioOK();
        }else{
            //Miss
            this.gameDirectorComponent.PlayAudioNG();
        }
    }
}
