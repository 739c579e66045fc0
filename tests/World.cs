using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    /// <summary>
    /// Builds a scene as the engine loads one, and runs its first frame.
    /// </summary>
    public static void Load(Action build)
    {
        Engine.Reset();
        Engine.RegisterScene("Test", build);
        SceneManager.LoadScene("Test");
        Engine.RunFrame();
    }
}
