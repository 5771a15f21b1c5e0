using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and PlayerPrefs are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene that example/ builds, a frame of 0.02 s at a time, as a player would.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Indexes into scene.sounds, in the order SceneBuilder adds the three AudioSources.
    /// </summary>
    private const int ok = 0, ng = 1, beep = 2;
    private readonly Color yellow = new Color(0.9725f, 0.9098f, 0f, 1f);
    /// <summary>
    /// GetTempFileName creates an empty file, so each test starts with no saved keys.
    /// </summary>
    private readonly string prefsFile = Path.GetTempFileName();
    private SceneBuilder scene;

    public GameTests()
    {
        // This is set before the first scene, because PlayerPrefs reads the variable when it loads
        // and when it saves.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        NewRun();
    }

    private void NewRun()
    {
        scene = new SceneBuilder();
        // One frame runs the behaviours' Start, so the texts show what the run loaded.
        Frames(1);
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(0.02f);
        }
    }

    private static string Text(GameObject target) => target.GetComponentInChildren<Text>().text;

    private SpriteRenderer[] Tiles => scene.tiles.Select(t => t.GetComponent<SpriteRenderer>()).ToArray();

    /// <summary>
    /// Single throws unless exactly one tile shows the number, so this works only once the tiles
    /// are dealt.
    /// </summary>
    private SpriteRenderer Tile(int number) => Tiles.Single(t => t.sprite.name == "no" + number.ToString("000"));

    private void Tap(int number) => Engine.Click(Tile(number).gameObject);

    private int Played(int sound) => scene.sounds[sound].timesPlayed;

    /// <summary>
    /// Presses start and waits out the 3 s countdown.
    /// </summary>
    private void StartGame()
    {
        Engine.Click(scene.startButton);
        // 155 frames are 3.1 s, enough for the 3 s countdown to end.
        Frames(155);
    }

    /// <summary>
    /// A whole game: tile 1 after firstTap frames, the rest after another lastTaps frames.
    /// </summary>
    private void PlayGame(int firstTap, int lastTaps)
    {
        // Tiles 2 to 30 are tapped without a frame between them, so a game lasts about (firstTap +
        // lastTaps) × 0.02 s: PlayGame(0, 100) takes about 2 s, and PlayGame(150, 0) takes as long
        // as PlayGame(0, 150) but has a later first split.
        StartGame();
        Frames(firstTap);
        Tap(1);
        Frames(lastTaps);
        Enumerable.Range(2, 29).ToList().ForEach(Tap);
        Frames(1);
    }

    private static float RecordTime(int slot) => PlayerPrefs.GetFloat("RecordTime" + slot.ToString("000"), -1f);

    /// <summary>
    /// Each key is the given key plus a three-digit index, so RecordTimeA000 gives
    /// RecordTimeA000000 to RecordTimeA000029; a missing key reads as -1.
    /// </summary>
    private static float[] Splits(string key) => Enumerable.Range(0, 30).Select(n => PlayerPrefs.GetFloat(key + n.ToString("000"), -1f)).ToArray();

    [Fact]
    public void StartCountsDownThenDealsTheTiles()
    {
        Engine.Click(scene.startButton);
        Frames(1);
        Assert.True(scene.countDown.activeSelf);
        Assert.Equal("3", Text(scene.countDown));
        Assert.All(Tiles, t => Assert.Equal("empty", t.sprite.name));
        Frames(154);
        Assert.False(scene.countDown.activeSelf);
        Assert.Equal(3, Played(beep));
        Assert.Equal(Enumerable.Range(1, 30).Select(n => "no" + n.ToString("000")), Tiles.Select(t => t.sprite.name).OrderBy(n => n));
        Assert.All(Tiles, t => Assert.Equal(yellow, t.color));
        Frames(50);
        Assert.NotEqual("0:00.00", Text(scene.timer));
    }

    [Fact]
    public void TilesCountOnlyInOrder()
    {
        StartGame();
        Tap(1);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 0.5f), Tile(1).color);
        Assert.Equal(1, Played(ok));
        // A repeat tap on tile 1 and an out-of-order tap on tile 3 give only one ng between them,
        // and tile 3 stays undone.
        Tap(1);
        Tap(3);
        Assert.Equal((1, 1), (Played(ok), Played(ng)));
        Assert.Equal(yellow, Tile(3).color);
        Tap(2);
        Assert.Equal(2, Played(ok));
    }

    [Fact]
    public void FinishingRecordsAndSavesTheGame()
    {
        PlayGame(0, 100);
        string time = Text(scene.timer);
        Frames(50);
        Assert.Equal(time, Text(scene.timer));
        Assert.Equal(time, Text(scene.recordTime));
        Assert.Equal(time, Text(scene.dailyTime));
        Assert.Equal("1", Text(scene.playCount));
        Assert.True(scene.recordNewRecord.activeSelf && scene.dailyNewRecord.activeSelf);
        Assert.NotEqual("newrecord0", scene.recordNewRecord.GetComponent<Image>().sprite.name);
        Assert.Contains("PlayCounter\t1", File.ReadAllLines(prefsFile));
    }

    [Fact]
    public void RecordsAndSplitTimesLastBetweenRuns()
    {
        PlayGame(0, 100);
        string best = Text(scene.recordTime);
        float[] splits = Splits("RecordTimeA000");
        NewRun();
        Assert.Equal((best, best, "1"), (Text(scene.recordTime), Text(scene.dailyTime), Text(scene.playCount)));
        // A slower game, of about 4 s against 2 s, must leave the best's split times unchanged.
        PlayGame(0, 200);
        NewRun();
        Assert.Equal(splits, Splits("RecordTimeA000"));
    }

    [Fact]
    public void NewDayResetsTheDailyBest()
    {
        // Seeds a 40 s best and a 50 s daily best, both from a past day, before the run that loads
        // them.
        PlayerPrefs.SetString("RecordDate000", "2000/01/01 12:00;00");
        PlayerPrefs.SetFloat("RecordTime000", 40f);
        PlayerPrefs.SetFloat("DailyTime001", 50f);
        PlayerPrefs.SetInt("LoginDate", 20000101);
        PlayerPrefs.Save();
        NewRun();
        Assert.Equal("0:50.00", Text(scene.dailyTime));
        Frames(1);
        // After the first frame the day change takes effect: the daily best falls back to the
        // 3:00.00 limit, while the all-time best stays.
        Assert.Equal(("3:00.00", "0:40.00"), (Text(scene.dailyTime), Text(scene.recordTime)));
        // A new day while running, after a game that set both bests, keeps the best's split times.
        PlayGame(0, 100);
        float[] splits = Splits("RecordTimeA000");
        // Sets the private previous-date field back to the past day, so the next frame sees a day
        // change in the middle of a run.
        typeof(GameDirector).GetField("dateValueOld", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scene.gameDirector.GetComponent<GameDirector>(), 20000101);
        Frames(1);
        Assert.Equal("3:00.00", Text(scene.dailyTime));
        Assert.Equal(splits, Splits("RecordTimeA000"));
    }

    [Fact]
    public void StopBlanksTheGameWithoutRecordingIt()
    {
        StartGame();
        Frames(50);
        Tap(1);
        Engine.Click(scene.stopButton);
        Frames(1);
        Assert.All(Tiles, t => Assert.Equal("empty", t.sprite.name));
        Assert.Equal(("0:00.00", "0"), (Text(scene.timer), Text(scene.playCount)));
        Assert.False(PlayerPrefs.HasKey("RecordTime000"));
    }

    [Fact]
    public void StartDuringAGameDealsAnew()
    {
        StartGame();
        Tap(1);
        Engine.Click(scene.startButton);
        Frames(1);
        Assert.Equal("3", Text(scene.countDown));
        Assert.All(Tiles, t => Assert.Equal("empty", t.sprite.name));
        Frames(154);
        Assert.All(Tiles, t => Assert.Equal(yellow, t.color));
        Tap(1);
        Assert.Equal(2, Played(ok));
    }

    [Fact]
    public void SoundSwitchSilencesTheGame()
    {
        Engine.Click(scene.speaker);
        Frames(1);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), scene.speaker.GetComponent<SpriteRenderer>().color);
        StartGame();
        Tap(1);
        Assert.Equal((0, 0), (Played(beep), Played(ok)));
        Engine.Click(scene.speaker);
        Frames(1);
        Assert.Equal(new Color(0.5f, 0.75f, 1f, 1f), scene.speaker.GetComponent<SpriteRenderer>().color);
        Tap(2);
        Assert.Equal(1, Played(ok));
    }

    [Fact]
    public void ClockShowsTheLocalTimeEveryFrame()
    {
        // Blanking the text first proves the frame wrote it; the text must parse in this format
        // and lie within 2 s of now.
        scene.clock.GetComponent<Text>().text = "";
        Frames(1);
        DateTime shown = DateTime.ParseExact(Text(scene.clock), "yyyy/MM/dd HH:mm.ss", null);
        Assert.InRange((DateTime.Now - shown).TotalSeconds, 0, 2);
    }

    [Fact]
    public void TimerShowsMinutesSecondsHundredthsAndStopsAtThreeMinutes()
    {
        // 75.456 s is 1 min 15.456 s, shown as 1:15.45, so hundredths are cut, not rounded.
        scene.timer.GetComponent<TimerController>().UpdateText(75.456f);
        Assert.Equal("1:15.45", Text(scene.timer));
        StartGame();
        // 9100 frames are 182 s, past the 180 s limit, where the timer holds.
        Frames(9100);
        Assert.Equal("3:00.00", Text(scene.timer));
    }

    [Fact]
    public void BannersAreRequestedAtStart()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Captures what NewRun prints; the three lines come from the stubs' LoadAd.
        Console.SetOut(output);
        NewRun();
        Console.SetOut(console);
        Assert.Equal(new[]
        {
            "Banner ad YOUR_TOP_BANNER_AD_UNIT_ID: IABBanner at Top, test devices: SIMULATOR, YOUR_TEST_DEVICE_ID",
            "Banner ad YOUR_BOTTOM_BANNER_AD_UNIT_ID: SmartBanner at Bottom, test devices: SIMULATOR, YOUR_TEST_DEVICE_ID",
            "Banner ad YOUR_ADMOB_BANNER_UNIT_ID: Banner at Top, test devices: ",
        }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void InterstitialComesEverySixtySeconds()
    {
        int shown = Advertisement.timesShown;
        // 6100 frames are 122 s, enough for two interstitials at 60 s each; the counter is static,
        // so the count is compared with its earlier value.
        Frames(6100);
        Assert.Equal(shown + 2, Advertisement.timesShown);
    }

    [Fact]
    public void SquareButtonTakesTheNumberDue()
    {
        StartGame();
        ButtonController button = scene.buttonRoot.GetComponentInChildren<ButtonController>();
        button.Init(0);
        Assert.Equal("0", Text(button.gameObject));
        button.TouchButton();
        Assert.False(button.GetComponent<Button>().interactable);
        button.Init(5);
        Assert.True(button.GetComponent<Button>().interactable);
        button.TouchButton();
        Assert.Equal((1, 1), (Played(ok), Played(ng)));
    }

    [Fact]
    public void AllTimeTableKeepsFastestFirstAndTiesAheadOfOlder()
    {
        // These are games of about 4, 2, 3 and 3 s. The last two tie, and the newer one, whose
        // first tile came 3 s in, must sit in slot 1 ahead of the older one, hence the larger
        // first split.
        PlayGame(0, 200);
        PlayGame(0, 100);
        PlayGame(0, 150);
        PlayGame(150, 0);
        Assert.Equal(RecordTime(1), RecordTime(2));
        Assert.True(RecordTime(0) < RecordTime(1) && RecordTime(2) < RecordTime(3));
        Assert.True(Splits("RecordTimeA001")[0] > Splits("RecordTimeA002")[0]);
    }

    [Fact]
    public void FullAllTimeTableDropsItsSlowest()
    {
        // Fills all 100 slots with times from 1.0 to 10.9 s, in steps of 0.1 s.
        for (int slot = 0; slot < 100; slot++)
        {
            PlayerPrefs.SetString("RecordDate" + slot.ToString("000"), "2000/01/01 12:00;00");
            PlayerPrefs.SetFloat("RecordTime" + slot.ToString("000"), 1f + slot * 0.1f);
        }
        PlayerPrefs.Save();
        NewRun();
        PlayGame(0, 150);
        // The 3 s game enters the table, the 10.9 s entry drops off, and the 10.8 s entry moves to
        // slot 99.
        Assert.Equal(1f + 98 * 0.1f, RecordTime(99));
        PlayGame(0, 600);
        // A 12 s game is slower than every slot, so the table keeps its 100 entries, yet the play
        // count still rises.
        Assert.Equal(1f + 98 * 0.1f, RecordTime(99));
        Assert.False(PlayerPrefs.HasKey("RecordTime100"));
        Assert.Equal("2", Text(scene.playCount));
    }

    [Fact]
    public void DailyBestNeedsAStrictlyFasterTime()
    {
        PlayGame(0, 100);
        float[] splits = Splits("DailyTimeA001");
        // This game takes the same number of frames as the first. It still shows the all-time
        // mark, but the daily best keeps its splits.
        PlayGame(100, 0);
        Assert.True(scene.recordNewRecord.activeSelf);
        Assert.False(scene.dailyNewRecord.activeSelf);
        Assert.Equal(splits, Splits("DailyTimeA001"));
    }

    [Fact]
    public void CountdownRoundsUpAndIgnoresTaps()
    {
        // Engine.Send writes the scripts' exceptions to the error stream, so capturing it shows
        // whether a tap during the countdown throws.
        TextWriter console = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        Engine.Click(scene.startButton);
        Frames(31);
        Assert.Equal("3", Text(scene.countDown));
        // About 0.6 s in, the text still shows 3, rounded up, and the ring is at 0.4, compared to
        // two decimal places.
        Assert.Equal(0.4f, scene.countDown.GetComponent<Image>().fillAmount, 2);
        Engine.Click(scene.tiles[0]);
        Frames(110);
        // 141 frames are about 2.8 s, which leaves a fraction of a second that rounds up to 1.
        Assert.Equal("1", Text(scene.countDown));
        Console.SetError(console);
        Assert.Equal((0, "empty", ""), (Played(ok) + Played(ng), Tiles[0].sprite.name, errors.ToString()));
    }
}
