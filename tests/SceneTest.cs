using UnityEngine;
using Xunit;

// The scene is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, builds its objects as a scene would, then steps frames at 30 a second.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
    }

    protected static void Run(float seconds)
    {
        for (int frame = 0; frame < (int)System.Math.Round(seconds * 30); frame++) Engine.Step(1 / 30f);
    }

    protected static T Make<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    protected static BoxCollider Box(GameObject go, bool isTrigger = false, float size = 1)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = isTrigger;
        box.size = Vector3.one * size;
        return box;
    }

    protected static bool Drawn(string text) => GUI.drawn.Exists(d => d.text == text);
}
