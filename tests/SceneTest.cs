using UnityEngine;
using Xunit;
using static Level;

// The scene is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, builds its objects as a scene would (Level), then steps frames at 30 a second.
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

    protected static bool Drawn(string text) => GUI.drawn.Exists(d => d.text == text);

    protected static readonly Vector3 Far = new Vector3(0, -50, 0);

    /// <summary>A loose weapon that hits whatever its trigger box is moved onto.</summary>
    protected static Weapon Blade(float damage)
    {
        var blade = Make<Weapon>("blade", Far);
        blade.damageValue = damage;
        Box(blade.gameObject, true);
        return blade;
    }

    protected static void Strike(Weapon blade, GameObject target)
    {
        blade.transform.position = target.transform.position;
        Run(1 / 30f);
        blade.transform.position = Far;
        Run(1 / 30f);
    }

    /// <summary>The hero under a still overhead camera; in direction mode with buttons Mouse0 to Mouse2, else by the arrow keys.</summary>
    protected static PlayerController Hero(bool inputManager = true)
    {
        Overhead();
        return inputManager ? Level.Hero(KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2) : Level.Hero();
    }

    /// <summary>The hero's life, read off the life bar that PlayerParameters draws at 2 px a point.</summary>
    protected static float LifeOf(PlayerController hero) =>
        GUI.drawn.Find(d => d.image && d.image == hero.GetComponent<PlayerParameters>().lifeBarTexture).rect.width / 2;

    protected static void PointAt(float x, float z) => Level.PointAt(Camera.main.transform, new Vector3(x, 0, z));
}
