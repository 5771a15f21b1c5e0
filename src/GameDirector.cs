/*
 * Runs a game in which the player taps hex tiles in ascending number order while a clock runs.
 * Finished times go into an all-time table sorted fastest first and into a daily best, both kept
 * in PlayerPrefs. Start loads and resaves the stored data. Update drives the main state and,
 * inside play, the round state (start, countdown, play, end), while FixedUpdate advances the clock
 * whenever counting is on. Tiles call CheckNumber and the audio methods, and GameStart and
 * GameStop only set the round state for the next Update to act on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDirector : MonoBehaviour
{
    public GameObject buttonRoot;
    private ButtonController[] buttonController;
    public GameObject hexButtonRoot;
    private HexButtonController[] hexButtonController;
    public Sprite[] hexButtonSprite;
    /// <summary>
    /// Indexed by _audioClipID, so the AudioSources on this object must be in the order se_ok,
    /// se_ng, se_countdown.
    /// </summary>
    private AudioSource[] audioSourceComponent;
    public GameObject Timer;
    private TimerController timerController;
    public GameObject DailyTime;
    private TimerController dailytimeController;
    private NewRecordController dailyNewRecordController;
    public GameObject RecordTime;
    private TimerController recordtimeController;
    private NewRecordController recordNewRecordController;
    public GameObject countDown;
    private Image countDownImageComponent;
    private Text countDownTextComponent;
    public GameObject playCount;
    private Text playCountTextComponent;
    private int recordMax = 100;
    /// <summary>
    /// Number of stored entries at the front of recordData; SaveData writes only these, and
    /// InsertRecordData grows it up to recordMax.
    /// </summary>
    private int recordCount;
    private RecordData[] recordData;
    private RecordData dailyData;
    private int playCounter;
    /// <summary>
    /// Day values as yyyyMMdd integers; when ExecutePlay finds them different, a new day has begun.
    /// </summary>
    private int dateValueOld;
    private int dateValueNow;
    private int buttonMax;
    private int currentIndex;
    private bool countupFlag;
    private float delta;
    /// <summary>
    /// Split time per tile index, taken at each correct tap.
    /// </summary>
    private float[] timeArray;
    /// <summary>
    /// Starts at -1 so the first FixedUpdate always writes the clock text, even when delta is 0.
    /// </summary>
    private float deltaOld = -1f;
    /// <summary>
    /// Cap on the clock in seconds, and the default for missing or reset times, so a finished time
    /// never ranks behind an empty slot.
    /// </summary>
    private float timeLimit = 180f;
    private float waitTimer = 0f;
    private float countDownTimer = 0f;
    private int countDownOld = 0;
    private int countDownNow = 0;
    private bool audioFlag = true;
    private _gameMode gameMode;
    private _mainStatus mainStatus;
    private _playStatus playStatus;



    enum _gameMode {
        square25 = 0,
        hexagon30,
        max
    }

    enum _mainStatus {
        none = 0,
        init,
        title,
        play,
        option,
        ranking,
        max
    }

    enum _playStatus {
        none = 0,
        idle,
        start,
        countdown,
        play,
        end,
        max
    }

    /// <summary>
    /// empty follows speaker, so it is 35, the sprite index ResetNumber gives blank tiles; tile
    /// number n shows sprite n.
    /// </summary>
    enum _buttonSpriteID {
        no001 = 0,
        no030 = 29,
        stop = 32,
        start = 33,
        speaker,
        empty,
        max
    }

    enum _audioClipID {
        se_ok = 0,
        se_ng,
        se_countdown,
        se_max
    }
    // Use this for initialization
    void Start()
    {
        timerController = Timer.GetComponent<TimerController>();       
        dailytimeController = DailyTime.GetComponent<TimerController>();
        dailyNewRecordController = DailyTime.GetComponentInChildren<NewRecordController>();
        recordtimeController = RecordTime.GetComponent<TimerController>();
        recordNewRecordController = RecordTime.GetComponentInChildren<NewRecordController>();

        countDownTextComponent = countDown.GetComponentInChildren<Text>();
        countDownImageComponent = countDown.GetComponent<Image>();

        playCountTextComponent = playCount.GetComponentInChildren<Text>();

        audioSourceComponent = gameObject.GetComponents<AudioSource>();

        currentIndex = 0;

        gameMode = _gameMode.hexagon30;

        hexButtonController = hexButtonRoot.GetComponentsInChildren<HexButtonController>();
        // Must be set before LoadData, whose split-time loops run up to buttonMax.
        buttonMax = hexButtonController.Length;

        // LoadData and SaveData cover the per-tile split times of buttonMax tiles. SaveData also
        // writes today's LoginDate.
        LoadData();

        // Runs while dateValueOld still holds the stored LoginDate, so the first ExecutePlay still
        // sees a day change if that date differs from today.
        SaveData();

        countDown.SetActive(false);

        recordNewRecordController.Hide();

        dailyNewRecordController.Hide();

        waitTimer = 0f;

        mainStatus = _mainStatus.init;

    }

    // Update is called once per frame
    void Update()
    {
        float deltaTime = Time.deltaTime;

        waitTimer -= deltaTime;
        if (waitTimer > 0f) {
            return;
        }
        waitTimer = 0f;


        switch (mainStatus) {
            case _mainStatus.init:
                ExecuteInit();
                mainStatus = _mainStatus.play;
                break;
            case _mainStatus.play:
                ExecutePlay(deltaTime);
                break;
        }

    }

    void FixedUpdate()
    {
        if (countupFlag)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the clock advances at
            // the physics rate.
            CountUp();
        }
        // Redraws only on change, e.g. not while idle or once the cap is reached.
        if (deltaOld != delta)
        {
            timerController.UpdateText(delta);
        }
        deltaOld = delta;
    }

    private void ExecuteInit() {
        currentIndex = 0;
        dailytimeController.UpdateText(dailyData.delta);
        recordtimeController.UpdateText(recordData[0].delta);
        playCountTextComponent.text = playCounter.ToString();
        hexButtonRoot.SetActive(true);
    }

    private void ExecutePlay(float deltaTime) {
        // Checked every frame, so a session running past midnight resets and saves the daily best.
        dateValueNow = System.Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd"));
        if (dateValueOld != dateValueNow) {
            ResetDailyData();
            SaveData();
        }
        dateValueOld = dateValueNow;

        switch (playStatus) {
            case _playStatus.start:
                // countDownOld of 0 makes the first countdown frame play the tick for 3.
                countDownTimer = 3f;
                countDownImageComponent.fillAmount = 1f;
                countDownTextComponent.text = "3";
                countDownNow = 3;
                countDownOld = 0;
                countDown.SetActive(true);
                recordNewRecordController.Hide();
                dailyNewRecordController.Hide();
         
                // Blanks the tiles so none can be tapped during the countdown.
                ResetNumber(true);
                playStatus = _playStatus.countdown;
                break;
            case _playStatus.countdown:
                if (countDownTimer > 0f)
                {
                    countDownTimer -= deltaTime;
                    if (countDownTimer < 0f)
                    {
                        countDownTimer = 0f;
                    }
                    // Shows the next whole second: 2.4 s left gives 3, 0.3 gives 1, and 0 also
                    // gives 1, so the digit never reads 0.
                    countDownNow = (int)countDownTimer + 1;
                    if (countDownNow != countDownOld && countDownNow != 0)
                    {
                        PlayAudioCountDown();
                    }
                    countDownOld = countDownNow;

                    // Fraction of the current second, so the ring empties once per second: 2.4
                    // left gives 0.4.
                    float amount = countDownTimer - (int)countDownTimer;
                    countDownImageComponent.fillAmount = amount;
                    countDownTextComponent.text = countDownNow.ToString();
                }
                else
                {
                    // Reached on the frame after the timer hits 0.
                    countDown.SetActive(false);
                    PlayStart();
                    playStatus = _playStatus.play;
                }
                break;
            case _playStatus.play:
                break;
            case _playStatus.end:
                // Also reached from GameStop, so the overlay is hidden if stop is pressed during
                // the countdown.
                countDown.SetActive(false);
                playStatus = _playStatus.idle;
                break;
        }
    }



    /// <summary>
    /// Accepts only the next number in order; a wrong number changes nothing and returns false. The
    /// last tile stops the clock, ranks the time and ends the round.
    /// </summary>
    public bool CheckNumber(int number)
    {
        if (number != currentIndex)
        {
            return false;
        }
        timeArray[currentIndex] = delta;
        if (currentIndex < buttonMax)
        {
            currentIndex++;
            if (currentIndex >= buttonMax)
            {
                countupFlag = false;
                InsertRecordData();
                playStatus = _playStatus.end;
            }
        }
        return true;
    }

    public float GetDeltaTime()
    {
        return delta;
    }

    public void PlayAudioOK()
    {
        PlayAudio(_audioClipID.se_ok);
    }

    public void PlayAudioNG()
    {
        PlayAudio(_audioClipID.se_ng);
    }

    public void PlayAudioCountDown()
    {
        PlayAudio(_audioClipID.se_countdown);
    }

    private void PlayAudio(_audioClipID no)
    {
        if (audioFlag)
        {
            audioSourceComponent[(int)no].Play();
        }
    }

    /// <summary>
    /// With empty set, every tile shows the blank sprite and refuses taps. Otherwise the numbers 0
    /// to buttonMax-1 are shuffled and dealt one per tile, each exactly once.
    /// </summary>
    private void ResetNumber(bool empty = false)
    {
        if (empty)
        {
            for (int i = 0; i < buttonMax; i++)
            {
                hexButtonController[i].Empty((int)_buttonSpriteID.empty);
            }

        }
        else
        {
            int[] numberArray = new int[buttonMax];
            for (int i = 0; i < buttonMax; i++)
            {
                numberArray[i] = i;
            }
            Shuffle(numberArray);
            for (int i = 0; i < buttonMax; i++)
            {
                hexButtonController[i].Init(numberArray[i]);
            }

        }
    }

    /// <summary>
    /// Swaps each slot with a random slot at or after it, shuffling in place.
    /// </summary>
    private void Shuffle(int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // Random.Range with ints excludes the upper bound, so j covers i and every later index.
            int j = Random.Range(i, array.Length);

            int temp = array[i];
            array[i] = array[j];
            array[j] = temp;

        }
    }

    public void GameStart()
    {
        delta = 0f;
        countupFlag = false;
        playStatus = _playStatus.start;
    }

    /// <summary>
    /// Zeroes the clock, blanks the tiles and ends the round without ranking the time.
    /// </summary>
    public void GameStop()
    {
        delta = 0f;
        countupFlag = false;
        ResetNumber(true);
        playStatus = _playStatus.end;
    }

    private void PlayStart()
    {
        // square25 changes nothing here; only hexagon30 swaps the roots and recounts buttonMax.
        switch (gameMode)
        {
            case _gameMode.square25:
                break;
            case _gameMode.hexagon30:
                buttonRoot.SetActive(false);
                hexButtonRoot.SetActive(true);
                buttonMax = hexButtonController.Length;
                break;
        }
        ResetNumber();
        currentIndex = 0;
        timerController.UpdateText(delta);
        // A fresh array each round, because InsertRecordData keeps a reference to the previous one
        // in the records.
        timeArray = new float[buttonMax];
        dailytimeController.UpdateText(dailyData.delta);
        recordtimeController.UpdateText(recordData[0].delta);
        // Counting starts only now, after the tiles are dealt, so the countdown is not timed.
        countupFlag = true;
    }
    public Sprite GetSprite(int no)
    {
        return hexButtonSprite[no];
    }

    /// <summary>
    /// At the cap the shown time freezes at 3:00.00, but the round continues until the last tile.
    /// </summary>
    private void CountUp() {
        delta += Time.deltaTime;
        if (delta > timeLimit) {
            delta = timeLimit;
        }
    }

    public void SwitchAudio() {
        audioFlag = !audioFlag;
    }
    public bool IsAudio() {
        return audioFlag;
    }
    /// <summary>
    /// Fills every slot with defaults, then reads stored values, using an empty date and timeLimit
    /// for missing keys. Split 12 of record 3 uses the key RecordTimeA003012.
    /// </summary>
    private void LoadData() {
        recordCount = recordMax;
        recordData = new RecordData[recordMax];
        for (int i = 0; i < recordMax; i++) {
            recordData[i] = new RecordData(30);
        }
        dailyData = new RecordData(30);

        string keyDate;
        string keyTime;
        string keyTimeA;

        for (int recordNo = 0; recordNo < recordMax; recordNo++) {
            keyDate = "RecordDate" + recordNo.ToString("000");
            keyTime = "RecordTime" + recordNo.ToString("000");
            if (!(PlayerPrefs.HasKey(keyDate) && PlayerPrefs.HasKey(keyTime)))
            {
                // recordCount drops to the first slot lacking either key, and later gaps cannot
                // raise it: gaps at 5 and 8 give 5.
                if (recordNo < recordCount)
                {
                    recordCount = recordNo;
                }
            }
            recordData[recordNo].date = PlayerPrefs.GetString(keyDate, string.Empty);
            recordData[recordNo].delta = PlayerPrefs.GetFloat(keyTime, timeLimit);
            for (int buttonNo = 0; buttonNo < buttonMax; buttonNo++)
            {
                keyTimeA = "RecordTimeA" + recordNo.ToString("000") + buttonNo.ToString("000");
                recordData[recordNo].timeArray[buttonNo] = PlayerPrefs.GetFloat(keyTimeA, timeLimit);
            }

        }
        dateValueNow = System.Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd"));
        // With no stored LoginDate, the default is today, so a first run does not reset the daily
        // best.
        dateValueOld = PlayerPrefs.GetInt("LoginDate", dateValueNow);


        keyDate = "DailyDate001";
        keyTime = "DailyTime001";
        dailyData.date = PlayerPrefs.GetString(keyDate, string.Empty);
        dailyData.delta = PlayerPrefs.GetFloat(keyTime, timeLimit);
        for (int buttonNo = 0; buttonNo < buttonMax; buttonNo++) {
            keyTimeA = "DailyTimeA001" + buttonNo.ToString("000");
            dailyData.timeArray[buttonNo] = PlayerPrefs.GetFloat(keyTimeA, timeLimit);
        }

        playCounter = PlayerPrefs.GetInt("PlayCounter", 0);


    }


    private void SaveData() {
        string keyDate;
        string keyTime;
        string keyTimeA;

        for (int recordNo = 0; recordNo < recordCount; recordNo++) {
            keyDate = "RecordDate" + recordNo.ToString("000");
            PlayerPrefs.SetString(keyDate, recordData[recordNo].date);
            keyTime = "RecordTime" + recordNo.ToString("000");
            PlayerPrefs.SetFloat(keyTime, recordData[recordNo].delta);
            for (int buttonNo = 0; buttonNo < buttonMax; buttonNo++)
            {
                keyTimeA = "RecordTimeA" + recordNo.ToString("000") + buttonNo.ToString("000");
                PlayerPrefs.SetFloat(keyTimeA, recordData[recordNo].timeArray[buttonNo]);
            }
            
        }

        keyDate = "DailyDate001";
        keyTime = "DailyTime001";
        PlayerPrefs.SetString(keyDate, dailyData.date);
        PlayerPrefs.SetFloat(keyTime, dailyData.delta);
        for (int buttonNo = 0; buttonNo < buttonMax; buttonNo++) {
            keyTimeA = "DailyTimeA001" + buttonNo.ToString("000");
            PlayerPrefs.SetFloat(keyTimeA, dailyData.timeArray[buttonNo]);
        }

        PlayerPrefs.SetInt("LoginDate", dateValueNow);

        PlayerPrefs.SetInt("PlayCounter", playCounter);

        // Writes PlayerPrefs to disk now rather than at quit.
        PlayerPrefs.Save();

    }

    private void InsertRecordData()
    {
        string date = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        // tail is the last slot that may receive a shifted entry: recordCount when the table is
        // not full, otherwise recordMax-1, so the slowest entry drops off.
        int tail = recordMax - 1;
        if (recordCount < tail)
        {
            tail = recordCount;
        }

        // Can reach index recordCount, which holds timeLimit when nothing is stored there, so a
        // capped time still finds a slot.
        for (int i = 0; i <= recordCount && i < recordMax; i++)
        {
            // Using <= puts a new time ahead of equal older times.
            if (delta <= recordData[i].delta)
            {
                // Shifts from the back so nothing is overwritten: with recordCount 3 and i 1, slot
                // 2 moves to 3, then slot 1 to 2. With recordCount 100, slot 98 overwrites 99.
                for (int j = tail - 1; j >= i; j--)
                {
                    recordData[j + 1].date = recordData[j].date;
                    recordData[j + 1].delta = recordData[j].delta;
                    recordData[j + 1].timeArray = recordData[j].timeArray;
                }
                recordData[i].date = date;
                recordData[i].delta = delta;
                // Stores the round's array by reference; PlayStart's new array keeps the next
                // round from changing it.
                recordData[i].timeArray = timeArray;
                if (recordCount < recordMax)
                {
                    recordCount++;
                }
                break;
            }
        }
        // Checked after insertion, so a new best or a tie with the best shows the badge.
        if (delta <= recordData[0].delta)
        {
            recordNewRecordController.Show();
        }

        // Unlike the table, the daily best needs a strictly faster time.
        if (delta < dailyData.delta)
        {
            dailyData.date = date;
            dailyData.delta = delta;
            dailyData.timeArray = timeArray;
            dailyNewRecordController.Show();
        }
        // Counts only finished rounds, since GameStop never reaches here.
        playCounter++;
        SaveData();

        dailytimeController.UpdateText(dailyData.delta);
        recordtimeController.UpdateText(recordData[0].delta);

        playCountTextComponent.text = playCounter.ToString();
    }

    private void ResetDailyData() {
        dailyData.date = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        dailyData.delta = timeLimit;
        // A new array, because InsertRecordData may share the old one with the all-time table.
        dailyData.timeArray = new float[buttonMax];
        for (int i = 0; i < buttonMax; i++)
        {
            dailyData.timeArray[i] = timeLimit;
        }
        dailytimeController.UpdateText(dailyData.delta);
    }

}
