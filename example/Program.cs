// The host's part of the engine: builds the scene that the scripts in src/ expect, runs frames,
// and routes the taps and trigger contacts typed on standard input to the scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Scene objects keyed by name, for the commands typed on input; Make registers each one, and a
    /// second object made with the same name would replace the first here.
    /// </summary>
    static readonly Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();

    static int Main(string[] args)
    {
        // Each argument presets a PlayerPrefs integer as key=value before the scene is built, for
        // example a=3 stores 3 under a; an argument with no '=' or a non-integer value throws
        // here, outside the command loop's catch.
        foreach (string pref in args)
        {
            string[] pair = pref.Split('=');
            PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
        }
        // All scripts are attached while their objects are inactive, so the single step that
        // follows delivers Start to every active behaviour before the first command is read.
        BuildScene();
        Engine.Step();

        int errors = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so blank or all-space lines are skipped and not echoed.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                errors++;
                Console.WriteLine("Error: " + e.Message);
            }
        }
        // Only exceptions thrown by a command count; a script's own exception is caught and logged
        // by the engine's message dispatch and does not change the exit code.
        return errors == 0 ? 0 : 1;
    }

    /// <summary>Each object is made inactive, its fields set, then all are activated, as a scene loads.</summary>
    static void BuildScene()
    {
        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        // Every public AudioSource field of AudioManager gets its own object named after the
        // field, with a clip named after the field minus "AS", so a field engineAS would get a
        // clip named engine.
        foreach (FieldInfo field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
        {
            AudioSource source = Make(field.Name).AddComponent<AudioSource>();
            source.clip = new AudioClip { name = field.Name.Replace("AS", "") };
            field.SetValue(audio, source);
        }
        audio.TitleMusic = new AudioClip { name = "TitleMusic" };
        audio.racingMusic = new AudioClip { name = "racingMusic" };
        // Relies on musicAudioSource being one of the AudioSource fields filled by the loop above;
        // otherwise it is still null here.
        audio.musicAudioSource.clip = audio.TitleMusic;
        audio.musicAudioSource.volume = 1f;

        // The tests show this identifier ending up as the id in the shared store link.
        Application.identifier = "com.samplestudio.racing";
        AdsManager ads = Make("AdsManager").AddComponent<AdsManager>();
        ads.adUnitId = "YOUR_ADMOB_INTERSTITIAL_ID";
        ads.TestDevicID = "YOUR_TEST_DEVICE_ID";
        ads.gameTitle = "Racing";
        ads.socialMessage = "I just raced! Can you beat my score?";
        // What the game's other scripts do with a rewarded video's outcome.
        AdsManager.OnCompleteRewardVideo += () => Console.WriteLine("[game] reward granted");
        AdsManager.OnCancelRewardVideo += () => Console.WriteLine("[game] no reward");

        // The object is inactive, so AICar's Awake waits for the final activation loop, by which
        // time the Rigidbody and the fields set below are in place.
        GameObject carObject = Make("AICar");
        carObject.AddComponent<Rigidbody>();
        AICar car = carObject.AddComponent<AICar>();
        car.canMove = true;
        car.maxSpeed = 30f;
        Make("Wheel").AddComponent<WheelRotation>().myCar = car;

        // AddComponent returns the component, and its gameObject leads back to the same object, so
        // DifficultyLevel is added beside the Collider.
        Make("DifficultyLevel").AddComponent<Collider>().gameObject.AddComponent<DifficultyLevel>();
        // The tags are what scripts test with CompareTag when these colliders are passed by the
        // enter command.
        Make("Player", "Player").AddComponent<Collider>();
        Make("Rock", "Obstacle").AddComponent<Collider>();

        GameObject gameManager = Make("GameManager");
        // Builds three level buttons, Level1 to Level3, each with its own lock object and its
        // level number.
        for (int level = 1; level <= 3; level++)
        {
            GameObject lockedState = Make("Level" + level + "Lock");
            UILevel button = Make("Level" + level).AddComponent<UILevel>();
            button.thizLevel = level;
            button.lockedState = lockedState;
            button.gameManager = gameManager;
        }

        // GameManager is left inactive; the level buttons hold it only as a reference.
        foreach (GameObject go in scene.Values.Where(go => go != gameManager).ToList())
            go.SetActive(true);
    }

    static GameObject Make(string name, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        scene[name] = go;
        return go;
    }

    static GameObject Find(string name)
    {
        // An unknown name throws, which Main reports and counts as an error.
        return scene.TryGetValue(name, out GameObject go) ? go : throw new ArgumentException("no object named " + name);
    }

    static void Run(string[] words)
    {
        if (words[0] == "wait")
        {
            // Seconds become whole frames by rounding to the nearest: wait 1 gives 1 / 0.02 = 50
            // steps.
            double frames = Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Engine.StepTime);
            for (int i = 0; i < frames; i++)
                Engine.Step();
        }
        else if (words[0] == "enter")
        {
            // The first object receives OnTriggerEnter with the second object's Collider; if the
            // second has none, the argument is null.
            Find(words[1]).SendMessage("OnTriggerEnter", Find(words[2]).GetComponent<Collider>());
        }
        else if (words[0] == "show")
        {
            Show(Find(words[1]));
        }
        else
        {
            // A UI button calls a public method of a script on the object.
            GameObject target = Find(words[0]);
            // The first behaviour whose type has a public method of that name decides the
            // parameter type; SendMessage below still calls that name on every behaviour of the
            // object.
            MethodInfo method = target.GetComponents<MonoBehaviour>().Select(b => b.GetType().GetMethod(words[1])).FirstOrDefault(m => m != null)
                ?? throw new ArgumentException("no method " + words[1] + " on " + words[0]);
            object value = null;
            if (words.Length > 2)
            {
                Type type = method.GetParameters()[0].ParameterType;
                // Only the first parameter is filled: an enum is parsed by member name, anything
                // else is converted with the invariant culture, so "120" for an int parameter
                // gives 120; words after the third are ignored.
                value = type.IsEnum ? Enum.Parse(type, words[2]) : Convert.ChangeType(words[2], type, CultureInfo.InvariantCulture);
            }
            // With no argument, value stays null; the engine passes arguments only to methods that
            // declare parameters.
            target.SendMessage(words[1], value);
        }
    }

    /// <summary>Prints the object's state and each component's public fields and properties, as an inspector does.</summary>
    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + (go.activeSelf ? " (active)" : " (inactive)"));
        // DeclaredOnly lists just the members of the component's own class, so inherited ones such
        // as gameObject and name are left out.
        const BindingFlags own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        foreach (Component c in go.GetComponents<Component>())
        {
            Type type = c.GetType();
            IEnumerable<string> members = type.GetFields(own).Select(f => f.Name + " = " + Format(f.GetValue(c)))
                .Concat(type.GetProperties(own).Select(p => p.Name + " = " + Format(p.GetValue(c))));
            Console.WriteLine("  " + type.Name + ": " + string.Join(", ", members));
        }
    }

    static string Format(object value)
    {
        // A referenced object is shown with its active state, since its ToString gives only its
        // name.
        if (value is GameObject go)
            return go.name + (go.activeSelf ? " (active)" : " (inactive)");
        // Floats print with two decimals and a dot whatever the machine's culture, so 30f shows as
        // 30.00.
        if (value is float f)
            return f.ToString("0.00", CultureInfo.InvariantCulture);
        return value == null ? "null" : value.ToString();
    }
}
