// The host's part: the two scenes as the editor would build them, and a loop that feeds keys and
// button clicks from standard input and prints what a player would see.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Prefabs are built once and kept outside Engine.Objects, so their scripts never run.
    /// Instantiate copies them into the scene, and the copies keep these names, which Count relies
    /// on.
    /// </summary>
    public static readonly GameObject AmmoPrefab = Prefab<Ammo>("Ammo");
    public static readonly GameObject PointsPrefab = Prefab<Points>("Points");
    public static readonly GameObject BombPrefab = Prefab<Bomb>("Bomb");
    /// <summary>
    /// The bullet has no SpriteRenderer, so the engine's view check never sends it
    /// OnBecameInvisible. Its tag is what scripts can test with CompareTag.
    /// </summary>
    public static readonly GameObject BulletPrefab = Body(new GameObject("Bullet", "Bullet"));

    // Registers the scenes and loads the menu.
    public static void Open()
    {
        // Each entry is a builder that Engine.Load calls anew, so a return to the street starts
        // from fresh objects.
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["Street"] = Street;
        Engine.Load("MainMenu");
    }

    private static GameObject[] MainMenu()
    {
        GameObject menu = new GameObject("MainMenu");
        menu.AddComponent<MainMenuManagerr>();
        return new[] { menu };
    }

    private static GameObject[] Street()
    {
        GameObject man = Body(new GameObject("Man", "Man"));
        man.transform.position = new Vector3(0, -4);
        // The Gun is added first with its own fields, then handed to the Man's gun field. All
        // fields are set before the next Engine.Step, which is when Awake and Start run.
        Man player = Add<Man>(man, "gun", Add<Gun>(man, "bulletPrefab", BulletPrefab, "spawnTransform", man.transform, "audioSource", man.AddComponent<AudioSource>()));

        GameObject input = new GameObject("PlayerInputHandler");
        PlayerInputHandler handler = Add<PlayerInputHandler>(input, "playerGuy", player);

        GameObject ammoCounter = new GameObject("AmmoCounter");
        Add<AmmoCounter>(ammoCounter, "playerInputHandler", handler, "ammoCounter", ammoCounter.AddComponent<TextMeshProUGUI>());
        GameObject score = new GameObject("Score");
        Add<Score>(score, "scoreCounter", score.AddComponent<TextMeshProUGUI>());

        GameObject spawners = new GameObject("Spawners");
        Add<AmmoSpawner>(spawners, "ammoPrefab", AmmoPrefab);
        Add<PointSpawner>(spawners, "pointPrefab", PointsPrefab);
        Add<BombSpawner>(spawners, "bombPrefab", BombPrefab);

        GameObject asteroid = new GameObject("Asteroid");
        asteroid.transform.position = new Vector3(0, -2);
        asteroid.AddComponent<SpriteRenderer>();
        asteroid.AddComponent<Collider2D>();
        Add<Asteroid>(asteroid, "startColor", new Color(0.5f, 0.5f, 0.5f), "explodeColor", new Color(1, 0.5f, 0));

        return new[] { man, input, ammoCounter, score, spawners, asteroid };
    }

    private static GameObject Prefab<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject prefab = Body(new GameObject(name));
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<T>();
        return prefab;
    }

    private static GameObject Body(GameObject o)
    {
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<Collider2D>();
        return o;
    }

    // Adds a script and sets its serialized fields, given as name, value pairs.
    private static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        T component = o.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Only non-public instance fields are looked up. For a name that is not one, GetField
            // gives null and the call throws, and each value must fit its field's type. An odd
            // count of arguments throws on the missing value.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    public static T Find<T>() where T : Component
    {
        // Gives the first match in scene order, or null when no object in the loaded scene has
        // one. Prefabs are not searched.
        return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public static int Count(string name)
    {
        return Engine.Objects.Count(o => o.name == name);
    }

    public static string Describe()
    {
        if (Engine.SceneName != "Street")
        {
            return Engine.SceneName;
        }
        Vector3 man = Find<Man>().transform.position;
        TextMeshProUGUI ammo = Find<AmmoCounter>().GetComponent<TextMeshProUGUI>();
        // Each Find here expects the street's objects, which Street always builds.
        return $"Street  man ({man.x:0.00}, {man.y:0.00})  ammo {ammo.text} {Show(ammo.color)}  score {Find<Score>().GetComponent<TextMeshProUGUI>().text}"
            + $"  asteroid {Show(Find<Asteroid>().GetComponent<SpriteRenderer>().color)}  bombs {Count("Bomb")}  ammo pickups {Count("Ammo")}"
            + $"  point pickups {Count("Points")}  bullets {Count("Bullet")}";
    }

    private static string Show(Color c)
    {
        // 0.## drops trailing zeros, so (1, 0.5, 0) shows as RGB(1, 0.5, 0).
        return $"RGB({c.r:0.##}, {c.g:0.##}, {c.b:0.##})";
    }
}

public static class Program
{
    public static void Main()
    {
        Scenes.Open();
        Console.WriteLine(Scenes.Describe());
        string line;
        // Ends at the end of input, or once QuitGame has set Application.quitRequested.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string first = words.FirstOrDefault();
            MainMenuManagerr menu = Scenes.Find<MainMenuManagerr>();
            // The menu is found only while its scene is loaded. In the street, StartGame and
            // QuitGame fall through to the number check, fail it, and only reprint.
            if (menu != null && first == "StartGame")
            {
                // The click's frame, then the street's first.
                menu.StartGame();
                Engine.Step();
                Engine.Step();
            }
            else if (menu != null && first == "QuitGame")
            {
                menu.QuitGame();
                // Skips the reprint; the loop test then ends the run.
                continue;
            }
            else if (int.TryParse(first, out int steps) && words.Skip(1).All(w => Enum.TryParse(w, out KeyCode _)))
            {
                // A line such as "5 D Space" runs five frames with D and Space held. Space counts
                // as pressed only in the first of them, since the engine marks as down only keys
                // not held the frame before. A count below one runs no frame.
                KeyCode[] keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
                for (int i = 0; i < steps; i++)
                {
                    Engine.Step(keys);
                }
            }
            Console.WriteLine(Scenes.Describe());
        }
    }
}
