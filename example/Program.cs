// The console host: does the engine's part for the scripts in src/. It builds the scene, runs
// 60 frames a second in real time, passes typed input and prints what is on screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// A missing first argument gives the empty variant, which builds MasterBarrelController barrels.
GameScene.Load(args.FirstOrDefault() ?? "");
var typed = new ConcurrentQueue<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null) typed.Enqueue(line);
    // The end of input queues a quit, so piped input stops the loop; being a background thread,
    // the reader never holds the process open.
    typed.Enqueue("q");
}) { IsBackground = true }.Start();

var clock = Stopwatch.StartNew();
for (long frame = 0; ; frame++)
{
    // Typed commands take effect before this frame; Engine.Frame clears the key and the tap at its
    // end, so each one lasts one frame.
    while (typed.TryDequeue(out var line))
    {
        switch (line.Trim())
        {
            case "": Input.keyDown = KeyCode.Space; break;
            case "t": Input.tapped = true; break;
            case "c": GameScene.Click("ContinueButton"); break;
            case "r": GameScene.Click("ResetButton"); break;
            case "m": GameScene.Click("MusicButton"); break;
            case "s": GameScene.Click("SoundButton"); break;
            case "q": return;
        }
    }
    Engine.Frame(1f / 60);
    if (frame % 30 == 0) Show();
    // Waits against the start time rather than the last frame, so delays do not add up: after
    // frame 59 the target is 60 × 1000 / 60 = 1000 ms since start.
    long wait = (frame + 1) * 1000 / 60 - clock.ElapsedMilliseconds;
    if (wait > 0) Thread.Sleep((int)wait);
}

static void Show()
{
    var bodies = Object.FindObjectsOfType<Rigidbody2D>()
        .Select(b => $"{b.gameObject.name} {b.transform.position.x:F1},{b.transform.position.y:F1} {b.rotation:F0}");
    var texts = Object.FindObjectsOfType<Text>().Select(t => t.text);
    bool music = GameObject.Find("Music").GetComponent<AudioSource>().isPlaying;
    Console.WriteLine(string.Join(" | ", bodies.Concat(texts).Append(music ? "music on" : "music off")));
}
