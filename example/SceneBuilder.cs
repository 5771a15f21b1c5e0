using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in a new empty scene: the objects the scripts look up, with blank
/// placeholder sprites for the art. The start program and the tests play it.
/// </summary>
public class SceneBuilder
{
    public readonly GameObject gameDirector, hexButtonRoot, buttonRoot, timer, dailyTime, recordTime;
    public readonly GameObject dailyNewRecord, recordNewRecord, countDown, playCount, clock;
    public readonly GameObject startButton, stopButton, speaker;
    public readonly GameObject[] tiles;
    public readonly AudioSource[] sounds;

    public SceneBuilder()
    {
        // This must come first: it empties the engine's object lists, so GameObject.Find cannot
        // reach an earlier build, and it reloads PlayerPrefs from their file before any Awake
        // below runs.
        Engine.NewScene();
        // No001 to no030, two unused slots, then stop, start, speaker and empty (GameDirector's
        // _buttonSpriteID).
        string[] extra = { "unused30", "unused31", "stop", "start", "speaker", "empty" };
        // Sprites are found by position: 0 to 29 are no001 to no030, 32 is stop, 33 start, 34
        // speaker and 35 empty.
        Sprite[] sprites = Enumerable.Range(1, 30).Select(n => "no" + n.ToString("000")).Concat(extra).Select(Placeholder).ToArray();

        gameDirector = new GameObject("GameDirector");
        GameDirector director = gameDirector.AddComponent<GameDirector>();
        // ok, ng and countdown, in the order of GameDirector's _audioClipID.
        sounds = new[] { gameDirector.AddComponent<AudioSource>(), gameDirector.AddComponent<AudioSource>(), gameDirector.AddComponent<AudioSource>() };
        director.hexButtonSprite = sprites;

        director.hexButtonRoot = hexButtonRoot = new GameObject("HexButtons");
        // Thirty tiles under HexButtons, named HexButton0 to HexButton29, each starting on the
        // empty sprite in near-opaque white; the array keeps that order.
        tiles = Enumerable.Range(0, 30).Select(i => SpriteObject<HexButtonController>(Child(hexButtonRoot, "HexButton" + i), sprites[35], new Color(1f, 1f, 1f, 0.95f))).ToArray();

        director.buttonRoot = buttonRoot = new GameObject("Buttons");
        // Each square button keeps its label on a child named Text, where GetComponentInChildren
        // finds it.
        for (int i = 0; i < 25; i++)
        {
            GameObject button = Child(buttonRoot, "Button" + i);
            button.AddComponent<Button>();
            button.AddComponent<ButtonController>();
            Child(button, "Text").AddComponent<Text>();
        }

        director.Timer = timer = TextObject<TimerController>("Timer");
        director.DailyTime = dailyTime = TextObject<TimerController>("DailyTime");
        director.RecordTime = recordTime = TextObject<TimerController>("RecordTime");
        // Each mark is a child of its timer, so it is active in the hierarchy only while the timer
        // is too.
        dailyNewRecord = NewRecord(dailyTime);
        recordNewRecord = NewRecord(recordTime);

        director.countDown = countDown = new GameObject("CountDown");
        countDown.AddComponent<Image>();
        Child(countDown, "Text").AddComponent<Text>();
        director.playCount = playCount = new GameObject("PlayCount");
        Child(playCount, "Text").AddComponent<Text>();

        clock = TextObject<ClockController>("Clock");

        // The speaker starts blue, the colour the sound switch returns to when sound is turned
        // back on.
        startButton = SpriteObject<StartButtonController>(new GameObject("StartButton"), sprites[33], new Color(1f, 1f, 1f, 1f));
        stopButton = SpriteObject<StopButtonController>(new GameObject("StopButton"), sprites[32], new Color(1f, 1f, 1f, 1f));
        speaker = SpriteObject<SoundSwitchController>(new GameObject("Speaker"), sprites[34], new Color(0.5f, 0.75f, 1f, 1f));

        new GameObject("AdMob").AddComponent<AdMobController>();
        new GameObject("UnityAdmob").AddComponent<UnityAdmobController>();
        new GameObject("UnityAds").AddComponent<UnityAdsController>();
    }

    private static Sprite Placeholder(string name) => new Sprite { name = name };

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static GameObject SpriteObject<T>(GameObject target, Sprite sprite, Color color) where T : Component, new()
    {
        SpriteRenderer renderer = target.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        renderer.color = color;
        target.AddComponent<T>();
        return target;
    }

    private static GameObject TextObject<T>(string name) where T : Component, new()
    {
        GameObject target = new GameObject(name);
        target.AddComponent<Text>();
        target.AddComponent<T>();
        return target;
    }

    private static GameObject NewRecord(GameObject parent)
    {
        GameObject newRecord = Child(parent, "NewRecord");
        // Three frames named newrecord0 to newrecord2 go to the controller, and the Image starts
        // on the first.
        Sprite[] sprites = Enumerable.Range(0, 3).Select(i => Placeholder("newrecord" + i)).ToArray();
        newRecord.AddComponent<Image>().sprite = sprites[0];
        newRecord.AddComponent<NewRecordController>().newRecordSprite = sprites;
        return newRecord;
    }
}
