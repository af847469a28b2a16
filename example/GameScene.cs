// The game's one scene, built in code as the engine would load it from its scene file (no art).
// The variant names the barrel script: "rotate", "slide", "flip", or MasterBarrelController by default.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code and gives the console host and the tests two entry points. Load
/// hands Build to Engine.Start, which destroys every earlier object and runs Build as scene 0.
/// Click fires a button's listeners the way a player's press would. Build adds the music, the
/// high-score and ad objects, and the GameControl wired to its labels and four buttons. It then
/// adds the banana, five barrels whose script depends on the variant, and two clouds.
/// </summary>
public static class GameScene
{
    /// <summary>Starts the engine stand-in afresh with this scene registered as scene 0.</summary>
    public static void Load(string variant = "") => Engine.Start(() => Build(variant));

    /// <summary>Clicks a button as a player would: only an active, interactable one takes it.</summary>
    public static void Click(string name)
    {
        // GameObject.Find skips inactive objects and ?. turns a miss into null, so naming a hidden
        // or absent button does nothing, and a shown but non-interactable one is ignored as well.
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button != null && button.interactable) button.onClick.Invoke();
    }

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        made.transform.parent = parent;
        return made;
    }

    static Text Label(string name, string text, Transform parent = null)
    {
        var label = Make(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, string label)
    {
        var button = Make(name).AddComponent<Button>();
        // The text sits on a child named after the button, for example ResetButtonLabel, where
        // GetComponentInChildren on the button finds it.
        Label(name + "Label", label, button.transform);
        return button;
    }

    static Rigidbody2D Body(GameObject owner, bool kinematic, float radius)
    {
        var body = owner.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        // Two circles overlap when their centres are closer than the sum of the radii: banana 0.5
        // plus barrel 1.5 gives 2 units.
        owner.AddComponent<Collider2D>().radius = radius;
        return body;
    }

    static void Build(string variant)
    {
        var music = Make("Music");
        music.AddComponent<AudioSource>().Play();
        music.AddComponent<KeepAudio>();
        Make("HighScore").AddComponent<HighScore>();
        Make("Ads").AddComponent<ShowAd>();

        var control = Make("GameControl").AddComponent<GameControl>();
        control.ScoreText = Label("ScoreText", "SCORE: 0");
        control.GameOverText = Label("GameOverText", "GAME OVER").gameObject;
        // Parenting the high-score label to the game-over panel makes it count as inactive
        // whenever the panel is hidden, as it is right below.
        control.HighScoreText = Label("HighScoreText", "", control.GameOverText.transform);
        control.GameOverText.SetActive(false);
        control.ContinueButton = MakeButton("ContinueButton", "Continue? (Video)");
        control.ResetButton = MakeButton("ResetButton", "Reset");
        control.MusicButton = MakeButton("MusicButton", "Music (On)");
        control.SoundButton = MakeButton("SoundButton", "Sound (On)");

        // The banana starts 9 units straight above Barrel1, which sits at x -15.
        var banana = Make("Banana", -15, 9);
        Body(banana, false, 0.5f);
        banana.AddComponent<LaunchBanana>();
        control.BananaToReset = banana;

        for (int i = 0; i < 5; i++)
        {
            // x = -30 + 15i places the barrels at -30, -15, 0, 15 and 30, all at y 0.
            var barrel = Make("Barrel" + i, -30 + 15 * i);
            // The flip variant's 90 plus the effector's 90 aims the push straight left (cos 180° =
            // -1); the flip test expects a barrel that has caught the banana to end near 270.
            Body(barrel, true, 1.5f).rotation = variant == "flip" ? 90 : 270;
            barrel.AddComponent<AudioSource>();
            barrel.AddComponent<HideBanana>().shootSound = new AudioClip { name = "shoot" };
            barrel.AddComponent<ScrollOnLaunch>();
            // Throws the banana out along the barrel's aim: angle 270 + 90 is to the right.
            var push = barrel.AddComponent<AreaEffector2D>();
            push.forceAngle = 90;
            push.forceMagnitude = 1600;
            push.drag = 40;
            // Any other variant string, including the empty default, falls through to
            // MasterBarrelController.
            if (variant == "rotate") barrel.AddComponent<Rotate>().rotationSpeed = 60;
            else if (variant == "flip") barrel.AddComponent<RotateOnCollision>().rotationSpeed = 90;
            else if (variant == "slide")
            {
                var slide = barrel.AddComponent<SlidingVertical>();
                slide.y1 = -6;
                slide.y2 = 6;
                slide.speed = 4;
            }
            else barrel.AddComponent<MasterBarrelController>();
        }

        for (int i = 0; i < 2; i++)
        {
            // The clouds start at (10, 6) and (30, -4).
            var cloud = Make("Cloud" + i, 10 + 20 * i, 6 - 10 * i);
            // Being kinematic, the clouds feel no gravity; the clouds test expects them to drift
            // left at 1.5 units a second.
            cloud.AddComponent<Rigidbody2D>().isKinematic = true;
            cloud.AddComponent<ScrollingObject>();
            cloud.AddComponent<RepeatingBackground>();
        }
    }
}
