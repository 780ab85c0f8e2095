using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, empty PlayerPrefs and a seeded Random.</summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        EngineHost.Reset();
        GameControllerStatic.CurLevel = 0;
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Loads one of the example's scenes, as the program does, and runs its first frames.</summary>
    protected static void LoadScene(string scene, int frames = 1)
    {
        Scenes.AddAssets();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        EngineHost.RunFrames(frames);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static object Get(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
}
