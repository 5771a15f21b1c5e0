using System;
using UnityEngine;
using UnityEngine.UI;

public class ClockController : MonoBehaviour {
    private Text textComponent;
	// Use this for initialization
	void Start () {
        
        textComponent = gameObject.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        // Redrawn every frame from local time. Minutes and seconds are separated by a dot.
        string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm.ss");
        textComponent.text = time;
	}
}
