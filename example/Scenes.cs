/*
 * The scenes, built in code as a scene file would hold them: each builder creates the objects
 * with their inspector fields set; the player wakes them when the builder ends. Prefabs are
 * ordinary objects parked off-screen at x = 100. The world is 16.7 × 10 units around (0, 0).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each level name to its builder; Runner and Evade share one builder, Runner with two
    /// heights (-3, -2.5) and 3×1 blocks, Evade with three lanes (-3, 0, 3) and 1×3 blocks.
    /// </summary>
    public static void register()
    {
        Player.scenes["Menu"] = menu;
        Player.scenes["Shop"] = shop;
        Player.scenes["Runner"] = () => runner(Runner.RunnerType.RunnerJump, new[] { -3f, -2.5f }, 3, 1);
        Player.scenes["Evade"] = () => runner(Runner.RunnerType.RunnerEvade, new[] { -3f, 0f, 3f }, 1, 3);
        Player.scenes["Throw"] = throwing;
        Player.scenes["Ball"] = ball;
    }

    // Runs the frame that loads the level, then the scene's first frame.
    public static void load(string level)
    {
        Application.LoadLevel(level);
        Player.Frame();
        Player.Frame();
    }

    // A name, or Parent/Child for a child.
    public static GameObject find(string path)
    {
        // Example: "Item0/Checked" takes the first object named Item0 in Player.objects, then its
        // direct child Checked; a missing step turns to null and ?. carries it to the end. A lone
        // "Checked" also works, since children are in Player.objects too, and then the first one
        // listed wins.
        string[] names = path.Split('/');
        Transform found = Player.objects.Find(o => o.name == names[0])?.transform;
        foreach (string name in names.Skip(1))
        {
            found = found?.Find(name);
        }
        return found?.gameObject;
    }

    public static string show(string path)
    {
        GameObject target = find(path);
        if (target == null)
        {
            return "level " + Application.loadedLevelName + ": no such object: " + path;
        }
        // Screen coordinates come from the scene's camera, which every builder makes first: at 48
        // pixels a unit, the Ball at (-6, -3.5) shows as screen (112.00, 72.00).
        Vector3 position = target.transform.position;
        List<string> state = new List<string> {
            "level " + Application.loadedLevelName + ": " + path + (target.activeInHierarchy ? " active" : " inactive"),
            "world " + (Vector2)position,
            "screen " + (Vector2)Camera.main.WorldToScreenPoint(position),
            "angle " + target.transform.rotation.eulerAngles.z.ToString("F1")
        };
        // Each component part below is added only when that component is present, so the parts
        // vary by object.
        SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
        Rigidbody2D body = target.GetComponent<Rigidbody2D>();
        Text text = target.GetComponent<Text>();
        Image image = target.GetComponent<Image>();
        if (sprite)
        {
            state.Add("sprite " + (sprite.sprite ? sprite.sprite.name : "none") + (sprite.enabled ? " shown" : " hidden"));
        }
        if (body)
        {
            state.Add("velocity " + body.velocity);
        }
        if (text)
        {
            state.Add("text " + text.text);
        }
        if (image)
        {
            state.Add("image " + (image.enabled ? "on " : "off ") + image.color);
        }
        // GUI.color is one static value, not a property of this object, so this shows whatever
        // alpha was set there last.
        if (target.GetComponent<FadeTransition>())
        {
            state.Add("fade alpha " + GUI.color.a.ToString("F2"));
        }
        return string.Join(", ", state);
    }

    /// <summary>
    /// Width and height go into the scale, so a box's size in world units is its scale; with no
    /// parent the position is in world space.
    /// </summary>
    private static GameObject make(string name, float x, float y, float width = 1, float height = 1)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        made.transform.localScale = new Vector3(width, height, 1);
        return made;
    }

    /// <summary>
    /// Setting the parent keeps the child's world position, so localPosition is reset afterwards:
    /// under Item0 at (-4, 0) the child first gets local (4, 0), then (0, 0), sitting on its
    /// parent.
    /// </summary>
    private static GameObject child(GameObject parent, string name)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent.transform;
        made.transform.localPosition = new Vector3(0, 0, 0);
        return made;
    }

    // A sprite with a box collider, as its art would size it.
    private static GameObject box(string name, float x, float y, float width, float height)
    {
        GameObject made = make(name, x, y, width, height);
        made.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        made.AddComponent<Collider2D>();
        return made;
    }

    /// <summary>
    /// A background layer with no collider; it stays still until its Parallax is told to play.
    /// </summary>
    private static Parallax layer(string name, float y)
    {
        GameObject made = make(name, 0, y);
        made.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return made.AddComponent<Parallax>();
    }

    private static AudioClip clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// At z = -10 facing the origin; with the default orthographic size 5 and an 800×480 screen
    /// that is 48 pixels a unit, so the view spans about 16.7 by 10 units.
    /// </summary>
    private static void camera()
    {
        make("Main Camera", 0, 0).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    }

    private static void menu()
    {
        camera();
        ChangeScene play = make("Play", 0, 3).AddComponent<ChangeScene>();
        play.sceneName = "Runner";
        play.hasFadeTransition = true;
        play.sound = clip("click");
        ChangeScene shop = make("Shop", 0, 2).AddComponent<ChangeScene>();
        shop.sceneName = "Shop";
        shop.sound = clip("click");

        GameObject panel = make("OptionsPanel", 0, 0);
        // The panel starts inactive; only OpenPanel, reached through the Options button's onClick,
        // is given a reference to it.
        panel.SetActive(false);
        OpenPanel options = make("Options", 0, 1).AddComponent<OpenPanel>();
        options.panel = panel;
        options.gameObject.AddComponent<Button>().onClick.AddListener(options.ShowPanel);

        TouchEvent sound = box("Sound", 0, -3, 2, 2).AddComponent<TouchEvent>();
        sound.touchAudio = clip("sound");
        sound.scaleInTouch = true;
        sound.onIsTouched(() => Console.WriteLine("sound button touched"));

        // Made after Play, so Play's Start copies it before the prefab's own Start turns it off.
        play.fade = make("Fade", 100, 0).AddComponent<FadeTransition>();
        play.fade.fadeOutTexture = new Texture2D(1, 1);
    }

    private static void shop()
    {
        camera();
        ItemShop shop = make("ItemShop", 0, 0).AddComponent<ItemShop>();
        // Prices pair with items by index: Item0 costs 0, Item1 100, Item2 250; the items stand at
        // x = -4, 0 and 4.
        shop.prices = new[] { 0, 100, 250 };
        shop.items = new GameObject[3];
        for (int i = 0; i < shop.items.Length; i++)
        {
            GameObject item = shop.items[i] = make("Item" + i, i * 4 - 4, 0);
            item.AddComponent<Button>();
            child(item, "Checked").AddComponent<Image>();
            child(item, "Vehicle").AddComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            child(item, "LockPanel");
        }
        shop.textCoins = make("Coins", 0, 4).AddComponent<Text>();
        // Back gets no sound and no fade, as those fields keep their defaults.
        make("Back", -7, 4).AddComponent<ChangeScene>().sceneName = "Menu";
    }

    // The runner stands at x = -5; blocks come in at the markers' heights, the first of them the
    // sample block's, on layer 8.
    private static void runner(Runner.RunnerType type, float[] heights, float blockWidth, float blockHeight)
    {
        camera();
        // The runner starts resting on the sample block: for Runner, y = -3 + (1 + 1) / 2 = -2, so
        // its bottom at -2.5 meets the top of the 1-high block centred at -3; for Evade, y = 2
        // meets the top of a 3-high block at 0.
        GameObject body = box("Runner", -5, heights[0] + (blockHeight + 1) / 2, 1, 1);
        Rigidbody2D rigidbody = body.AddComponent<Rigidbody2D>();
        rigidbody.gravityScale = 2;
        // Only vertical motion is left free; the runner never moves along x or tips over.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        Vehicle vehicle = body.AddComponent<Vehicle>();
        vehicle.sprites = new[] { new Sprite { name = "car" }, new Sprite { name = "jeep" }, new Sprite { name = "truck" } };
        // The Vehicle component is given the runner's own object as its vehicle.
        vehicle.vehicle = body;

        Runner runner = body.AddComponent<Runner>();
        runner.runnerType = type;
        runner.jumpForce = 8;
        runner.jumpSound = clip("jump");
        runner.coinSound = clip("coin");
        runner.sampleBlock = box("block", 100, heights[0], blockWidth, blockHeight).AddComponent<Block>();
        runner.sampleBlock.gameObject.layer = 8;
        // One parked marker per height, named marker0, marker1 and so on.
        runner.markers = heights.Select((height, i) => make("marker" + i, 100, height)).ToArray();
        GameObject coin = box("bonus", 100, 0, 0.5f, 0.5f);
        // A trigger, so the coin is passed through rather than hit.
        coin.GetComponent<Collider2D>().isTrigger = true;
        runner.bonusImage = coin.AddComponent<Block>();
        // Bonus spots 1 and 3 units above the first height: y = -2 and 0 in Runner, 1 and 3 in
        // Evade.
        runner.bonusPositions = new[] { make("bonusLow", 100, heights[0] + 1), make("bonusHigh", 100, heights[0] + 3) };
        runner.clouds = new[] { layer("Cloud", 4) };
        runner.backgrounds = new[] { layer("Hills", -1), layer("Mountains", 1) };

        // One record per build of the scene, shared by the game-over callback below.
        StorageRecord best = new StorageRecord();
        // The distance is read when the callback fires, not when it is registered.
        runner.onTraveledDistance(() => Console.WriteLine("distance " + runner.traveledDistanceTotal()));
        runner.onGameOver(() => Console.WriteLine("game over: distance " + runner.traveledDistanceTotal() + ", best " + best.updateRecord(runner.traveledDistanceTotal())));
        // Each coin makes a new StoragePoints over the same coin key that the coins command uses.
        runner.onDoBonus(() => Console.WriteLine("coin: balance " + new StoragePoints(GlobalData.COINS_STORAGE_VAR).increasePoints(1)));
    }

    /// <summary>
    /// The Arrow state follows the trajectory callbacks: FREE when released, ORIGIN when restarted;
    /// Target is a trigger 1 wide and 4 high at (5, 2).
    /// </summary>
    private static void throwing()
    {
        camera();
        GameObject arrow = box("Arrow", -6, -2, 1, 0.3f);
        arrow.AddComponent<Rigidbody2D>();
        TrajectoryLine line = arrow.AddComponent<TrajectoryLine>();
        line.trajectoryType = TrajectoryLine.TrajectoryType.InObject;
        line.trajectoryOrientation = TrajectoryLine.TrajectoryOrientation.Right;
        line.restart = true;
        line.hasTrajectoryLine = true;
        line.trajectorySprite = new Sprite { name = "dot" };
        Arrow state = arrow.AddComponent<Arrow>();
        line.addDoTouch(() => Console.WriteLine("aim"));
        line.addActionOnRotation(angle => Console.WriteLine("angle " + angle.ToString("F1")));
        line.addDoFree(() => { state.setState(Arrow.FREE); Console.WriteLine("shot"); });
        line.addDoCollision(other => Console.WriteLine("hit " + other.name));
        line.addDoRestart(() => { state.setState(Arrow.ORIGIN); Console.WriteLine("restart"); });
        box("Target", 5, 2, 1, 4).GetComponent<Collider2D>().isTrigger = true;
    }

    private static void ball()
    {
        camera();
        GameObject ball = box("Ball", -6, -3.5f, 1, 1);
        ball.AddComponent<Rigidbody2D>();
        // The source holds the clip named bounce; the host's AudioSource.Play prints "sound:
        // bounce".
        ball.AddComponent<AudioSource>().clip = clip("bounce");
        TrajectoryLine line = ball.AddComponent<TrajectoryLine>();
        line.trajectoryType = TrajectoryLine.TrajectoryType.InScreen;
        line.hasTrajectoryLine = true;
        line.trajectorySprite = new Sprite { name = "dot" };
        ball.AddComponent<Ball>();
        // The ground's top is at -4.5 + 0.5 = -4, where the ball's bottom, -3.5 - 0.5, already
        // lies.
        box("Ground", 0, -4.5f, 20, 1);
    }
}
