using UnityEngine;
using UnityEngine.UI;

public class TimerController : MonoBehaviour
{
    private float delta;
    private Text textComponent;

    // Use this for initialization
    void Start()
    {
        textComponent = gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
    }
    void FixedUpdate()
    {
    }
    /// <summary>
    /// Shows minutes:seconds.hundredths through the fields hour, min and millisecond, e.g. 75.456
    /// gives "1:15.45".
    /// </summary>
    public void UpdateText(float delta) {
        this.delta = delta;
        int time = (int)delta;
        int hour = (time % 3600) / 60;
        int min = time % 60;
        int millisecond = (int)((this.delta - time) * 100f);
        string timeString = hour.ToString("0") + ":" + min.ToString("00") + "." + millisecond.ToString("00");
        textComponent.text = timeString;
    }
}
