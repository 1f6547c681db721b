/*
 * Reads commands from standard input, one a line, splits each into words and turns it into engine
 * input. Most commands set fields of Input, or send a message to a named object, inside one
 * Engine.Frame; wait runs frames with no input at all. Start must run before any command, since it
 * resets the engine, makes the assets and registers the four scene builders before loading the
 * first scene. Show reads state back by reflection: an object's components, an asset's fields, or
 * the int PlayerPrefs. A failing command is printed with its line, and the next line is still
 * read.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part: makes the assets, builds the scenes (Scenes.cs), runs the frames and
/// turns typed commands, one a line, into input.
/// </summary>
public static partial class Host
{
    public static void Main()
    {
        Start();
        // Runs until standard input ends, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    public static void Start()
    {
        // Invariant culture, so float.Parse reads 0.5 with a dot and printed numbers use one,
        // whatever the machine's settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset comes first: it destroys the objects left from an earlier run and clears time,
        // input and prefs.
        Engine.Reset();
        MakeAssets();
        // Each scene name is paired with the Scenes.cs method that builds its objects.
        SceneManager.buildScenes.AddRange(new (string, Action)[]
        {
            ("S_Intro", BuildIntro), ("S_Menu", BuildMenu), ("S_Fresnel", BuildFresnel), ("S_GameOver", BuildGameOver),
        });
        SceneManager.LoadScene(0);
    }

    public static void Command(string line)
    {
        // Words are split on spaces, and a quoted part is one word without its quotes: show "Score
        // Value" gives show and Score Value.
        string[] w = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
        // Blank lines and lines starting with # do nothing.
        if (w.Length == 0 || w[0].StartsWith('#')) return;
        try
        {
            Run(w);
        }
        catch (Exception e)
        {
            // A missing or unparsable word throws here and is printed with the line; an exception
            // thrown inside a frame's input is printed by the engine instead.
            Console.WriteLine($"error: {line}: {e.Message}");
        }
    }

    private static void Run(string[] w)
    {
        switch (w[0])
        {
            case "platform":
                Application.platform = Enum.Parse<RuntimePlatform>(w[1]);
                break;
            case "wait":
                // Runs frames of 0.02 seconds: wait 1 gives Math.Round(1 / 0.02) = 50 frames.
                // Time.time moves by 0.02 times timeScale each frame, so the frame count does not
                // follow timeScale.
                for (int i = 0; i < Math.Round(float.Parse(w[1]) / 0.02f); i++) Engine.Frame();
                break;
            case "click":
            case "release":
                Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
                // click sets mouseHeld and clickDown and clears clickUp; release does the reverse.
                // Either way, one frame runs at the given position.
                Input.mouseHeld = Input.clickDown = w[0] == "click";
                Input.clickUp = !Input.mouseHeld;
                Engine.Frame();
                break;
            case "touch":
                var phase = Enum.Parse<TouchPhase>(w[1]);
                var at = new Vector2(float.Parse(w[2]), float.Parse(w[3]));
                int fingers = w.Length > 4 ? int.Parse(w[4]) : 1;
                // Every finger gets the same phase and position. Its deltaPosition is measured
                // from the previous touch at the same index, or is zero for a finger that had
                // none, so touch Began 100 200 then touch Moved 300 200 gives (200, 0).
                Input.touches = Enumerable.Range(0, fingers).Select(i => new Touch
                {
                    phase = phase,
                    position = at,
                    deltaPosition = at - (i < Input.touches.Count ? Input.touches[i].position : at),
                }).ToList();
                Engine.Frame();
                break;
            case "press":
                // The message is sent in the frame's input slot, after FixedUpdate and before
                // Update.
                Engine.Frame(() => Engine.Send(Find(w[1]), "OnMouseDown"));
                break;
            case "drag":
                Input.mouseX = float.Parse(w[2]);
                Engine.Frame(() => Engine.Send(Find(w[1]), "OnMouseDrag"));
                break;
            case "trigger":
                Engine.Frame(() => Engine.Send(Find(w[1]), "OnTriggerEnter", Find(w[2]).GetComponent<Collider>()));
                break;
            case "collide":
                Engine.Frame(() => Engine.Send(Find(w[1]), "OnCollisionEnter", new Collision(Find(w[2]))));
                break;
            case "call":
                // Extra words are parsed as ints and passed as arguments, so call X M 2 3 invokes
                // M(2, 3); the method is looked up by name alone.
                Engine.Frame(() => Engine.Send(Find(w[1]), w[2], w.Skip(3).Select(a => (object)int.Parse(a)).ToArray()));
                break;
            case "select":
                // The value is set directly, and a frame follows in which behaviours can read it.
                Find(w[1]).GetComponent<TMP_Dropdown>().value = int.Parse(w[2]);
                Engine.Frame();
                break;
            case "show":
                Show(w[1]);
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>The first object of the loaded scenes with that name, active or not.</summary>
    public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name);

    private static void Show(string name)
    {
        if (name == "prefs")
        {
            foreach (var pref in PlayerPrefs.ints) Console.WriteLine($"  PlayerPrefs.{pref.Key} = {pref.Value}");
            return;
        }
        // Scene objects are searched before the assets, so an object sharing an asset's name hides
        // the asset.
        GameObject g = Find(name);
        if (g)
        {
            Console.WriteLine($"{name} active={g.activeSelf} position={g.transform.position}");
            foreach (Component c in g.GetComponents<Component>()) Members(c);
        }
        else if (assets.TryGetValue(name, out Object asset))
        {
            Console.WriteLine(name);
            Members(asset);
        }
        else
        {
            Console.WriteLine("no object " + name);
        }
    }

    /// <summary>
    /// Types at which the walk in Members stops; their own fields are not printed.
    /// </summary>
    private static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

    // Fields, private ones too, and readable public properties, but not the engine's base classes'.
    private static void Members(object target)
    {
        const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        string type = target.GetType().Name;
        // Walks from the object's class up to the first engine base, so a MonoBehaviour subclass
        // stops at MonoBehaviour and enabled is not printed. Every target here is an Object, so
        // the walk ends.
        for (Type t = target.GetType(); !engineBases.Contains(t); t = t.BaseType)
        {
            // Fields whose names start with '<', which C# gives to the storage of auto-properties,
            // are skipped, as are delegate fields.
            foreach (FieldInfo f in t.GetFields(declared).Where(f => !f.Name.StartsWith('<') && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                Console.WriteLine($"  {type}.{f.Name} = {Format(f.GetValue(target))}");
            }
            // Only properties with a public getter and no index parameters, which GetValue can
            // read without arguments.
            foreach (PropertyInfo p in t.GetProperties(declared).Where(p => p.GetMethod?.IsPublic == true && p.GetIndexParameters().Length == 0))
            {
                Console.WriteLine($"  {type}.{p.Name} = {Format(p.GetValue(target))}");
            }
        }
    }

    /// <summary>
    /// string is matched before IEnumerable, and IDictionary before it, so text prints as itself
    /// and a dictionary as {key: value}. An engine object prints by name, or as null once
    /// destroyed.
    /// </summary>
    private static string Format(object value) => value switch
    {
        null => "null",
        Object o => o ? o.name : "null",
        string s => s,
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Format(k) + ": " + Format(d[k]))) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}
