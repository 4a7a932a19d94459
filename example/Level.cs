// The level's objects, built and wired as the editor would wire them in a scene: the engine's part, no game
// logic. The example plays them; the tests (which compile this file too) build their scenes from them.
using System.Linq;
using UnityEngine;

public static class Level
{
    public static T Make<T>(string name, Vector3 at = default, string tag = "Untagged") where T : Component, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        return go.AddComponent<T>();
    }

    public static GameObject Child(GameObject parent, string name, Vector3 at = default, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = at;
        child.SetActive(active);
        return child;
    }

    public static BoxCollider Box(GameObject go, bool isTrigger = false, float size = 1)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = isTrigger;
        box.size = Vector3.one * size;
        return box;
    }

    static Animation Animated(GameObject go, int frames)
    {
        var animation = go.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = go.name, length = frames / 30f };
        return animation;
    }

    static PoolManager Pool(string name, string item)
    {
        var pool = Make<PoolManager>(name);
        Child(pool.gameObject, item, default, false);
        return pool;
    }

    /// <summary>The main camera, 20 units above the ground looking straight down; it follows the target when given.</summary>
    public static Camera Overhead(Transform follow = null)
    {
        var camera = Make<Camera>("camera", new Vector3(0, 20, 0), "MainCamera");
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        if (follow) camera.gameObject.AddComponent<FollowingCamera>().target = follow;
        return camera;
    }

    /// <summary>Puts the mouse over a ground point, seen by a camera looking straight down.</summary>
    public static void PointAt(Transform camera, Vector3 ground)
    {
        float halfHeight = camera.position.y * System.MathF.Tan(System.MathF.PI / 6), halfWidth = halfHeight * Screen.width / Screen.height;
        Vector3 offset = ground - camera.position;
        Input.mousePosition = new Vector3(Screen.width / 2 * (1 + offset.x / halfWidth), Screen.height / 2 * (1 + offset.z / halfHeight), 0);
    }

    /// <summary>A weapon for the hero's hand: a trigger box on a part that ray casts ignore, and its trail.</summary>
    public static Weapon Blade(string name, GameObject owner, float attackDistance)
    {
        var weapon = Make<Weapon>(name);
        weapon.gameObject.layer = 2;
        weapon.damageValue = 5;
        weapon.attackDistance = attackDistance;
        weapon.ignoreObject = owner;
        weapon.weaponTrail = Child(weapon.gameObject, name + " trail", default, false);
        Box(weapon.gameObject, true, 1.5f);
        return weapon;
    }

    /// <summary>
    /// The hero, tagged Player, on a layer that ray casts ignore: PlayerController, PlayerDirector and warrior_animation
    /// on a clip of 700 frames, its seven actions, PlayerParameters with a sword and a shield, the equipment pool and
    /// the pickup display, and a cursor with a trigger box and Highlight. Given buttons, an InputManager drives it in
    /// direction mode; without, the arrow keys.
    /// </summary>
    public static PlayerController Hero(params KeyCode[] buttons)
    {
        var hero = new GameObject("hero") { tag = "Player", layer = 2 };
        Box(hero);
        Animated(hero, 700);
        var player = hero.AddComponent<PlayerController>();
        if (buttons.Length > 0)
        {
            player.inputManager = hero.AddComponent<InputManager>();
            player.inputManager.buttonsControl = buttons.Select(key => new ButtonControl { key = key }).ToArray();
        }
        player.playerDirector = hero.AddComponent<PlayerDirector>();
        player.playerDirector.animatedObject = hero;
        player.actions = new[]
        {
            new Action { actionType = ActionTypes.Idle, actionDuration = 1 },
            new Action { actionType = ActionTypes.Move, actionPriority = 1, customParameter = 5 },
            new Action { actionType = ActionTypes.Attack, actionPriority = 3, actionDuration = 0.5f, triggeredObjectTag = "enemy" },
            new Action { actionType = ActionTypes.Talk, actionPriority = 2, actionDuration = 1, triggeredObjectTag = "npc" },
            new Action { actionType = ActionTypes.PickUp, actionPriority = 2, actionDuration = 1, triggeredObjectTag = "pickup" },
            new Action { actionType = ActionTypes.Die, actionPriority = 9, actionDuration = 3 },
            new Action { actionType = ActionTypes.Hit, actionPriority = 4, actionDuration = 0.3f },
        };
        hero.AddComponent<warrior_animation>().player = player;
        var parameters = hero.AddComponent<PlayerParameters>();
        parameters.life = 50;
        parameters.bloodParticles = Child(hero, "blood", default, false);
        parameters.lifeBarTexture = new Texture();
        parameters.expBarTexture = new Texture();
        parameters.weaponLinkPoint = Child(hero, "hand", new Vector3(0, 0, 1)).transform;
        parameters.shieldLinkPoint = Child(hero, "arm").transform;
        parameters.weapons = new[] { Blade("Sword", hero, 2.5f) };
        parameters.shields = new[] { new GameObject("Buckler") };
        parameters.equipmentPool = Make<PoolManager>("equipment");
        parameters.pickupDemonstration = Make<DemonstratePickup>("pickup display");
        parameters.pickupDemonstration.pickups = new[] { new GameObject("Sword") };
        parameters.pickupDemonstration.customCamera = new GameObject("pickup camera");
        player.gameCursor = Make<PlayerCursor>("cursor");
        player.gameCursor.gameObject.layer = 2;
        Box(player.gameCursor.gameObject, true, 0.5f);
        player.gameCursor.gameObject.AddComponent<Highlight>().highlightObject = new GameObject("highlight");
        return player;
    }

    /// <summary>
    /// A SimpleAI guard, tagged enemy: a box, a Rigidbody, an animated body with its four clips, its path finder
    /// left disabled so that only SimpleAI moves it, and a death effect in a pool. It walks at 3 and strikes in melee.
    /// </summary>
    public static SimpleAI Guard(GameObject target, Vector3 at)
    {
        var guard = Make<SimpleAI>("guard", at, "enemy");
        Box(guard.gameObject);
        guard.gameObject.AddComponent<Rigidbody>();
        guard.pathFinder = guard.gameObject.AddComponent<Player_PathFinding>();
        guard.pathFinder.enabled = false;
        guard.target = target;
        guard.speed = 3;
        guard.enableRangedAttack = false;
        guard.animatedObject = Child(guard.gameObject, "guard body");
        guard.bloodParticles = Child(guard.gameObject, "guard blood", default, false);
        guard.weaponTrail = Child(guard.gameObject, "guard trail", default, false);
        var body = Animated(guard.animatedObject, 120);
        string[] clips = { "attack", "run", "hit", "die" };
        Action_FX[] effects = { guard.AttackFX, guard.MoveFX, guard.HitFX, guard.DieFX };
        for (int i = 0; i < clips.Length; i++)
        {
            body.AddClip(body.clip, clips[i], i * 30, i * 30 + 29);
            effects[i].animationClip = body.GetClip(clips[i]);
        }
        guard.FX_Pool = Pool("guard effects", "smoke");
        guard.tagDeathFX = "smoke";
        return guard;
    }

    /// <summary>
    /// A skeleton tagged enemy: AI_Controller with 20 life, reach 2 and its ten actions (types and priorities as a
    /// scene sets them), skeleton_animation on a clip of 1276 frames, and AIParameters with blood, trail and a death effect.
    /// </summary>
    public static AI_Controller Skeleton(GameObject target, Vector3 at)
    {
        var skeleton = Make<AI_Controller>("skeleton", at, "enemy");
        Box(skeleton.gameObject);
        Animated(skeleton.gameObject, 1276);
        skeleton.life = 20;
        skeleton.target = target;
        skeleton.attackDistance = 2;
        skeleton.animatedObject = skeleton.gameObject;
        var kinds = new[] { AI_ActionTypes.Idle, AI_ActionTypes.Idle, AI_ActionTypes.Attack, AI_ActionTypes.Idle, AI_ActionTypes.Idle,
            AI_ActionTypes.Idle, AI_ActionTypes.Idle, AI_ActionTypes.Die, AI_ActionTypes.Idle, AI_ActionTypes.Hit };
        skeleton.actions = kinds.Select(kind => new AI_Action { actionType = kind, actionPriority = (int)kind, actionDuration = 1 }).ToArray();
        skeleton.gameObject.AddComponent<skeleton_animation>().ai = skeleton;
        var effects = skeleton.gameObject.AddComponent<AIParameters>();
        effects.bloodParticles = Child(skeleton.gameObject, "skeleton blood", default, false);
        effects.weaponTrail = Child(skeleton.gameObject, "skeleton trail", default, false);
        effects.FX_Pool = Pool("skeleton effects", "bones");
        effects.tagDeathFX = "bones";
        return skeleton;
    }
}
