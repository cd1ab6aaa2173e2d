using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds objects as the scene does, runs frames, and leaves no objects or PlayerPrefs behind.</summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected SceneTest() => Console.SetOut(output);

    protected string Output => output.ToString();

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
    }

    /// <summary>Made inactive, its fields set, then activated, so that Awake and OnEnable see the fields.</summary>
    protected static T Build<T>(string name, Action<T> set = null) where T : MonoBehaviour, new()
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T script = go.AddComponent<T>();
        set?.Invoke(script);
        go.SetActive(true);
        return script;
    }

    protected static void Run(double seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.StepTime); i++)
            Engine.Step();
    }
}
