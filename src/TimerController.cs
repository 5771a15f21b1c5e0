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
    /// Shows minutes:seconds.hundredths, e.g. 75.456 gives "1:15.45".
    /// </summary>
    public void UpdateText(float delta) {
        this.delta = delta;
        int time = (int)delta;
        int minute = (time % 3600) / 60;
        int second = time % 60;
        int hundredth = (int)((this.delta - time) * 100f);
        string timeString = minute.ToString("0") + ":" + second.ToString("00") + "." + hundredth.ToString("00");
        textComponent.text = timeString;
    }
}
