// The example plays the engine's part on the stand-in engine (stubs/UnityEngine): it builds in code
// the scenes that the scripts need, steps frames, delivers triggers, presses buttons and prints what
// a player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    public static int Main(string[] args)
    {
        Host.UsePrefs("prefs.txt");
        if (args.Length == 1 && args[0] == "demo")
        {
            Effects();
            return 0;
        }
        var names = args.Skip(1).ToArray();
        if (!int.TryParse(args.FirstOrDefault(), out int mode) || mode < 1 || mode > 4 || !names.Contains("Player") || mode == 2 && names.Length != 4)
        {
            Console.WriteLine("usage: dotnet run --project example -- MODE CAR... | demo  (MODE: 1 race, 2 elimination, 3 checkpoints, 4 one-on-one; CAR...: the running order, leader first, Player among them, four cars in mode 2)");
            return 1;
        }
        new GameObject("Loading").AddComponent<loadMainMenuScript>();
        while (Host.scene == null)
            Host.Step();
        var buttons = Menu(out _);
        buttons.onmodeselect(mode);
        buttons.onlevelselect(PlayerPrefs.GetInt(mode + "Unlock"));
        var finish = Race(names);
        for (int i = 4; i < finish.Panel.transform.childCount; i += 4)
            if (finish.Panel.transform.GetChild(i).GetComponent<Text>().text != "")
                Console.WriteLine(Row(finish, i / 4));
        Console.WriteLine(finish.LevelCompletText.text.Trim());
        Console.WriteLine($"coins {PlayerPrefs.GetInt("coins")}, {mode}Unlock {PlayerPrefs.GetInt(mode + "Unlock")}, drop1 {PlayerPrefs.GetInt("drop1")}");
        return 0;
    }

    // Row r of the results panel: its four texts, children 4r to 4r + 3.
    public static string Row(LevelSuccessScript finish, int r) =>
        string.Join(" | ", Enumerable.Range(r * 4, 4).Select(c => finish.Panel.transform.GetChild(c).GetComponent<Text>().text));

    // The main menu: Mainmenuscruptad with its panels, ButtonsScript with its level panel.
    public static ButtonsScript Menu(out Mainmenuscruptad menu)
    {
        Host.Clear();
        var buttons = new GameObject("Buttons").AddComponent<ButtonsScript>();
        buttons.levelpanel = Hidden("LevelPanel");
        menu = new GameObject("MainMenu").AddComponent<Mainmenuscruptad>();
        menu.mainmenupanel = Hidden("MainMenuPanel");
        menu.carshowroompanel = new GameObject("CarShowroomPanel");
        menu.modeselectionpanel = new GameObject("ModeSelectionPanel");
        menu.feedbackpanel = Hidden("FeedbackPanel");
        menu.quitpanel = Hidden("QuitPanel");
        Host.Step();
        return buttons;
    }

    // The gameplay scene for the mode in GameControllerScript.whichlevel: the finish line with its
    // results panel, the game controller, the waypoints with checkpoints named 6 to 1, the cars in
    // running order and the loading overlay; its first frame is stepped.
    public static GameObject[] Gameplay(string[] names, float levelTime = 60)
    {
        Host.Clear();
        var panel = Child(Hidden("Canvas"), "Panel");
        for (int i = 0; i < 20; i++)
            Child(panel, "Text" + i).AddComponent<Text>().text = i < 4 ? new[] { "Rank", "Car", "Time", "Name" }[i] : "";
        var finish = new GameObject("FinishLine").AddComponent<LevelSuccessScript>();
        finish.Panel = panel;
        finish.anim = Hidden("Anim");
        finish.LevelCompletText = new GameObject("LevelText").AddComponent<Text>();
        finish.LevelCompletText.text = "Level Complete";
        finish.totalCar = new GameObject[names.Length];
        finish.carTime = new float[names.Length + 3];
        new GameObject("GameController").AddComponent<GameControllerScript>().levelTime = levelTime;
        var track = new GameObject("Waypoints");
        track.AddComponent<RCC_AIWaypointsContainer>();
        for (int k = 6; k > 0; k--)
        {
            var point = Child(track, k.ToString());
            point.tag = "checkPoint";
            point.AddComponent<Collider>();
            point.transform.position = new Vector3(0, 0, 100 * (6 - k));
        }
        var cars = names.Select(Car).ToArray();
        new GameObject("Loading").AddComponent<loadingamplayyyy>().loadinggameplaygo = new GameObject("LoadingOverlay");
        Host.Step();
        return cars;
    }

    static GameObject Car(string name, int place)
    {
        var car = new GameObject(name) { tag = name == "Player" ? "Player" : "Enemy" };
        car.AddComponent<Collider>();
        for (int i = 0; i < 9; i++)
            Child(car, "Part" + i);
        Child(Child(car.transform.GetChild(8).gameObject, "Body"), "Paint").AddComponent<MeshRenderer>().material =
            new Material { name = new[] { "Red", "Blue", "Green", "White" }[place % 4] + "(Instance)" };
        if (name != "Player")
        {
            car.AddComponent<RCC_AICarController>();
            return car;
        }
        car.AddComponent<RCC_CarControllerV3>();
        var position = car.AddComponent<PlayerPostionScript>();
        position.postionText = Hidden("PositionText").AddComponent<Text>();
        position.position_bg = Hidden("PositionBackground");
        return car;
    }

    // The cars pass checkpoint j (named 6 - j), the leader first and each of the others a metre
    // further behind; the player gets the trigger, the AI drivers set their own waypoint and distance
    // to the checkpoint after next, as the player's rule does. Then five seconds pass.
    public static void Pass(GameObject[] cars, int j)
    {
        var track = Object.FindObjectOfType<RCC_AIWaypointsContainer>().transform;
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].transform.position = new Vector3(0, 0, 100 * j - i);
            var ai = cars[i].GetComponent<RCC_AICarController>();
            if (ai)
            {
                ai.wayPointName = 5 - j;
                ai.RemainsDistance = Vector3.Distance(cars[i].transform.position, track.GetChild(j + 2).position);
            }
            else
                cars[i].SendMessage("OnTriggerStay", track.GetChild(j).GetComponent<Collider>());
        }
        Host.Run(5);
    }

    // Plays the gameplay scene: the cars pass the checkpoints in their running order, then cross the
    // finish in it, a quarter second apart; in mode 2 the eliminations run until the level ends instead.
    public static LevelSuccessScript Race(string[] names, int checkpoints = 4, float levelTime = 60)
    {
        var cars = Gameplay(names, levelTime);
        var finish = Object.FindObjectOfType<LevelSuccessScript>();
        for (int j = 0; j < checkpoints; j++)
            Pass(cars, j);
        if (GameControllerScript.whichlevel == 2)
            for (int f = 0; f < 10000 && !LevelSuccessScript.game_succed && !LevelSuccessScript.game_failed; f++)
                Host.Step();
        else
            foreach (var car in cars)
            {
                finish.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
                Host.Run(0.25f);
            }
        Host.Run(3);
        return finish;
    }

    // The effects demo: a Demo with a one-shot effect (ParticleAutoDestruction) and a looping one.
    public static void Effects()
    {
        Host.Clear();
        var shot = Host.Prefab(new GameObject("Explosion"));
        shot.AddComponent<ParticleAutoDestruction>();
        shot.AddComponent<ParticleSystem>();
        var loop = Host.Prefab(new GameObject("Fire"));
        loop.AddComponent<ParticleSystem>();
        new GameObject("Demo").AddComponent<Demo>().effects = new[] { shot, loop };
        Effect("start", () => { });
        Console.WriteLine("toolbar: " + string.Join(" | ", Host.toolbar));
        Effect("click Fire", () => Host.Click(1));
        Effect("Explosion stops", () => Object.FindObjectOfType<ParticleAutoDestruction>().GetComponent<ParticleSystem>().Stop());
        Effect("click Explosion", () => Host.Click(0));
    }

    static void Effect(string step, Action act)
    {
        act();
        Host.Step();
        Console.WriteLine(step + ": " + string.Join(", ", Host.objects.Where(g => g.name.EndsWith("(Clone)")).Select(g => g.name)));
    }

    static GameObject Hidden(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g;
    }
}
