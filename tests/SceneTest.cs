using System.Linq;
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

    protected static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>A loose weapon that hits whatever its trigger box is moved onto.</summary>
    protected static Weapon Blade(float damage)
    {
        var blade = Make<Weapon>("blade", Far);
        blade.damageValue = damage;
        Box(blade.gameObject, true);
        return blade;
    }

    protected static readonly Vector3 Far = new Vector3(0, -50, 0);

    protected static void Strike(Weapon blade, GameObject target)
    {
        blade.transform.position = target.transform.position;
        Run(1 / 30f);
        blade.transform.position = Far;
        Run(1 / 30f);
    }

    /// <summary>
    /// The hero as a scene wires it: PlayerController, PlayerDirector, warrior_animation on a clip of 700 frames,
    /// PlayerParameters with two weapons, three shields, the pickup display and the equipment pool; a cursor with a
    /// trigger box; a camera 20 units above the ground looking down. The hero's parts ignore ray casts.
    /// </summary>
    protected static PlayerController Hero(bool inputManager = true)
    {
        var camera = Make<Camera>("camera", new Vector3(0, 20, 0));
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        var hero = new GameObject("hero") { tag = "Player", layer = 2 };
        Box(hero);
        hero.AddComponent<Animation>().clip = new AnimationClip { name = "warrior", length = 700 / 30f };
        var controller = hero.AddComponent<PlayerController>();
        controller.playerDirector = hero.AddComponent<PlayerDirector>();
        controller.playerDirector.animatedObject = hero;
        controller.actions = new[]
        {
            new Action { actionType = ActionTypes.Idle, actionDuration = 1 },
            new Action { actionType = ActionTypes.Move, actionPriority = 1, customParameter = 5 },
            new Action { actionType = ActionTypes.Attack, actionPriority = 3, actionDuration = 1, triggeredObjectTag = "enemy" },
            new Action { actionType = ActionTypes.Talk, actionPriority = 2, actionDuration = 1, triggeredObjectTag = "npc" },
            new Action { actionType = ActionTypes.PickUp, actionPriority = 2, actionDuration = 1, triggeredObjectTag = "pickup" },
            new Action { actionType = ActionTypes.Die, actionPriority = 9, actionDuration = 3 },
            new Action { actionType = ActionTypes.Hit, actionPriority = 4, actionDuration = 0.5f },
        };
        hero.AddComponent<warrior_animation>().player = controller;
        controller.gameCursor = Make<PlayerCursor>("cursor");
        controller.gameCursor.gameObject.layer = 2;
        Box(controller.gameCursor.gameObject, true, 0.5f);
        if (inputManager)
        {
            controller.inputManager = hero.AddComponent<InputManager>();
            controller.inputManager.buttonsControl = new[] { new ButtonControl { key = KeyCode.Mouse0 }, new ButtonControl { key = KeyCode.Mouse1 }, new ButtonControl { key = KeyCode.Mouse2 } };
        }
        var parameters = hero.AddComponent<PlayerParameters>();
        parameters.life = 50;
        parameters.lifePickupDemoID = 2;
        parameters.bloodParticles = Child(hero, "blood");
        parameters.lifeBarTexture = new Texture();
        parameters.expBarTexture = new Texture();
        parameters.weaponLinkPoint = Child(hero, "hand", new Vector3(0, 0, 1)).transform;
        parameters.shieldLinkPoint = Child(hero, "arm").transform;
        parameters.weapons = new[] { HeroWeapon("Sword", hero, 2), HeroWeapon("Axe", hero, 3) };
        parameters.shields = new[] { new GameObject("Buckler"), new GameObject("Round shield"), new GameObject("Tower shield") };
        parameters.pickupDemonstration = Make<DemonstratePickup>("pickup display");
        parameters.pickupDemonstration.customCamera = new GameObject("pickup camera");
        parameters.pickupDemonstration.pickups = new[] { "Sword", "Axe", "Potion", "Buckler", "Round shield", "Tower shield" }.Select(name => new GameObject(name)).ToArray();
        parameters.equipmentPool = Make<PoolManager>("equipment");
        Child(parameters.equipmentPool.gameObject, "Axe").SetActive(false);
        return controller;
    }

    static Weapon HeroWeapon(string name, GameObject hero, float attackDistance)
    {
        var weapon = Make<Weapon>(name);
        weapon.gameObject.layer = 2;
        weapon.attackDistance = attackDistance;
        weapon.damageValue = 5;
        weapon.ignoreObject = hero;
        weapon.weaponTrail = Child(weapon.gameObject, name + " trail");
        Box(weapon.gameObject, true);
        return weapon;
    }

    /// <summary>The hero's life, read off the life bar that PlayerParameters draws at 2 px a point.</summary>
    protected static float LifeOf(PlayerController hero) =>
        GUI.drawn.Find(d => d.image && d.image == hero.GetComponent<PlayerParameters>().lifeBarTexture).rect.width / 2;

    /// <summary>Puts the mouse over a point of the ground under the hero's camera.</summary>
    protected static void PointAt(float x, float z)
    {
        float halfHeight = 20 * System.MathF.Tan(System.MathF.PI / 6), halfWidth = halfHeight * Screen.width / Screen.height;
        Input.mousePosition = new Vector3(Screen.width / 2 * (1 + x / halfWidth), Screen.height / 2 * (1 + z / halfHeight), 0);
    }

    protected static bool Drawn(string text) => GUI.drawn.Exists(d => d.text == text);
}
