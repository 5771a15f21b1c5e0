// Starts the game in a console: builds the scene, and the engine stand-in in stubs/ plays it at
// 60 frames a second of real time. Commands, one a line: start, stop, sound, a tile's place 0 to
// 29, an empty line to look, quit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

const float frameTime = 1f / 60;
// Color is a record struct, so a key matches only when all four floats are equal; any other colour
// is printed through ToString.
Dictionary<Color, string> colours = new Dictionary<Color, string>
{
    [new Color(0.9725f, 0.9098f, 0f, 1f)] = "yellow",
    [new Color(1f, 1f, 1f, 0.95f)] = "white",
    [new Color(0.2f, 0.2f, 0.2f, 0.5f)] = "dim",
    [new Color(0.5f, 0.75f, 1f, 1f)] = "blue",
    [new Color(0.5f, 0.5f, 0.5f, 1f)] = "grey",
};
string[] soundNames = { "ok", "ng", "beep" };
SceneBuilder scene = new SceneBuilder();
// How many plays of each sound earlier screens have already listed, so that Screen prints only the
// new ones.
int[] soundsShown = new int[scene.sounds.Length];
Stopwatch realTime = Stopwatch.StartNew();
int frames = 0;

// The first frame sends Start to the behaviours, so the first screen already shows what the
// scripts set up.
Frame();
Console.WriteLine(Screen());
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    // Catches up with real time before acting on a line: after 2 s waiting at the prompt, frames
    // run until 120 have been counted since launch, so the timers move while the player types.
    while (frames < realTime.Elapsed.TotalSeconds / frameTime)
    {
        Frame();
    }
    line = line.Trim();
    if (line == "start")
        Engine.Click(scene.startButton);
    else if (line == "stop")
        Engine.Click(scene.stopButton);
    else if (line == "sound")
        Engine.Click(scene.speaker);
    else if (int.TryParse(line, out int place) && place >= 0 && place < scene.tiles.Length)
        Engine.Click(scene.tiles[place]);
    else if (line != "")
        Console.WriteLine("commands: start, stop, sound, a tile's place 0 to 29, an empty line, quit");
    // One more frame lets the scripts' Update act on the click before the screen is read.
    Frame();
    Console.WriteLine(Screen());
}

void Frame()
{
    Engine.Frame(frameTime);
    frames++;
}

string Text(GameObject target) => target.GetComponentInChildren<Text>().text;

string Colour(Color color) => colours.TryGetValue(color, out string name) ? name : color.ToString();

string Screen()
{
    StringBuilder screen = new StringBuilder();
    screen.AppendLine("clock " + Text(scene.clock) + "   timer " + Text(scene.timer) + "   daily best " + Text(scene.dailyTime) + "   best " + Text(scene.recordTime) + "   plays " + Text(scene.playCount));
    if (scene.countDown.activeInHierarchy)
    {
        screen.AppendLine("countdown " + Text(scene.countDown) + ", ring " + scene.countDown.GetComponent<Image>().fillAmount.ToString("0.00"));
    }
    for (int place = 0; place < scene.tiles.Length; place++)
    {
        SpriteRenderer tile = scene.tiles[place].GetComponent<SpriteRenderer>();
        // Each tile shows its sprite's name and colour, padded to 14 characters; a break after
        // places 5, 11, 17, 23 and 29 lays the 30 tiles out six to a row.
        screen.Append(place.ToString().PadLeft(2) + " " + (tile.sprite.name + " " + Colour(tile.color)).PadRight(14) + (place % 6 == 5 ? "\n" : ""));
    }
    foreach ((GameObject mark, string name) in new[] { (scene.recordNewRecord, "best"), (scene.dailyNewRecord, "daily best") }.Where(m => m.Item1.activeInHierarchy))
    {
        screen.AppendLine("new record, " + name + " (" + mark.GetComponent<Image>().sprite.name + ")");
    }
    screen.Append("speaker " + Colour(scene.speaker.GetComponent<SpriteRenderer>().color) + "   sounds:");
    for (int i = 0; i < soundsShown.Length; i++)
    {
        // Appends a sound's name once for each play since the last screen: timesPlayed 3, with 1
        // already shown, gives " ok ok".
        screen.Append(string.Concat(Enumerable.Repeat(" " + soundNames[i], scene.sounds[i].timesPlayed - soundsShown[i])));
        soundsShown[i] = scene.sounds[i].timesPlayed;
    }
    return screen.AppendLine().ToString();
}
