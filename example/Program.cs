// The start: one small level of the game's components, played through the engine stand-in's frame loop.
// It does the engine's part only: it builds the objects as the editor would wire them, steps 30 frames a
// second for 20 seconds, moves the mouse, and prints once a second what the scripts did.
using System.Linq;
using UnityEngine;

static class Program
{
    static T Make<T>(string name, Vector3 at, string tag = "Untagged") where T : Component, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        return go.AddComponent<T>();
    }

    static GameObject Child(GameObject parent, string name, Vector3 at = default, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = at;
        child.SetActive(active);
        return child;
    }

    static BoxCollider Box(GameObject go, bool isTrigger = false, float size = 1)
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
        var pool = Make<PoolManager>(name, Vector3.zero);
        Child(pool.gameObject, item, default, false);
        return pool;
    }

    static void Main()
    {
        Engine.Reset();

        // The hero, in direction mode: the held mouse walks it toward the pointer, button 0 acts on what the cursor is over.
        var hero = new GameObject("hero") { tag = "Player", layer = 2 };
        Box(hero);
        Animated(hero, 700);
        var player = hero.AddComponent<PlayerController>();
        player.inputManager = hero.AddComponent<InputManager>();
        player.inputManager.buttonsControl = new[] { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Space }.Select(key => new ButtonControl { key = key }).ToArray();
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
        parameters.weaponLinkPoint = Child(hero, "hand", new Vector3(0, 0, 1)).transform;
        parameters.shieldLinkPoint = Child(hero, "arm").transform;
        var sword = Make<Weapon>("Sword", Vector3.zero);
        sword.gameObject.layer = 2;
        sword.damageValue = 5;
        sword.attackDistance = 2.5f;
        sword.ignoreObject = hero;
        Box(sword.gameObject, true, 1.5f);
        parameters.weapons = new[] { sword };
        parameters.shields = new[] { new GameObject("Buckler") };
        parameters.equipmentPool = Pool("equipment", "Sword");
        parameters.pickupDemonstration = Make<DemonstratePickup>("pickup display", Vector3.zero);
        parameters.pickupDemonstration.pickups = new[] { new GameObject("Sword display") };
        parameters.pickupDemonstration.customCamera = new GameObject("pickup camera");
        player.gameCursor = Make<PlayerCursor>("cursor", Vector3.zero);
        player.gameCursor.gameObject.layer = 2;
        Box(player.gameCursor.gameObject, true, 0.5f);
        player.gameCursor.gameObject.AddComponent<Highlight>().highlightObject = new GameObject("highlight");

        var camera = Make<Camera>("camera", new Vector3(0, 20, 0), "MainCamera");
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.gameObject.AddComponent<FollowingCamera>().target = hero.transform;

        // A message zone on the way.
        var window = Make<MenuWindow>("message window", Vector3.zero);
        window.Elements = new[] { new MenuElement { rect = new Rect(760, 900, 400, 40) } };
        var messages = window.gameObject.AddComponent<SimpleMessage_Manager>();
        messages.showingTime = 3;
        messages.phrases = new[] { "A guard blocks the road ahead." };
        var zone = Make<SimpleMessage_Trigger>("message zone", new Vector3(0, 0, 6));
        zone.messageManager = messages;
        Box(zone.gameObject, true, 3);

        // The guard: a SimpleAI that chases and strikes, its path finder left to it.
        var enemy = Make<SimpleAI>("guard", new Vector3(0, 0, 30), "enemy");
        Box(enemy.gameObject);
        enemy.gameObject.AddComponent<Rigidbody>();
        enemy.pathFinder = enemy.gameObject.AddComponent<Player_PathFinding>();
        enemy.pathFinder.enabled = false;
        enemy.target = hero;
        enemy.speed = 3;
        enemy.enableRangedAttack = false;
        enemy.animatedObject = Child(enemy.gameObject, "guard body");
        enemy.bloodParticles = Child(enemy.gameObject, "guard blood", default, false);
        enemy.weaponTrail = Child(enemy.gameObject, "guard trail", default, false);
        var body = Animated(enemy.animatedObject, 120);
        string[] clips = { "attack", "run", "hit", "die" };
        Action_FX[] effects = { enemy.AttackFX, enemy.MoveFX, enemy.HitFX, enemy.DieFX };
        for (int i = 0; i < clips.Length; i++)
        {
            body.AddClip(body.clip, clips[i], i * 30, i * 30 + 29);
            effects[i].animationClip = body.GetClip(clips[i]);
        }
        enemy.FX_Pool = Pool("guard effects", "smoke");
        enemy.tagDeathFX = "smoke";

        // The skeleton by the road: attacks whoever comes within reach.
        var skeleton = Make<AI_Controller>("skeleton", new Vector3(6, 0, 14), "enemy");
        Box(skeleton.gameObject);
        Animated(skeleton.gameObject, 1276);
        skeleton.life = 20;
        skeleton.target = hero;
        skeleton.attackDistance = 2;
        skeleton.animatedObject = skeleton.gameObject;
        var kinds = new[] { AI_ActionTypes.Idle, AI_ActionTypes.Idle, AI_ActionTypes.Attack, AI_ActionTypes.Idle, AI_ActionTypes.Idle,
            AI_ActionTypes.Idle, AI_ActionTypes.Idle, AI_ActionTypes.Die, AI_ActionTypes.Idle, AI_ActionTypes.Hit };
        skeleton.actions = kinds.Select(kind => new AI_Action { actionType = kind, actionPriority = (int)kind, actionDuration = 1 }).ToArray();
        skeleton.gameObject.AddComponent<skeleton_animation>().ai = skeleton;
        var skeletonEffects = skeleton.gameObject.AddComponent<AIParameters>();
        skeletonEffects.bloodParticles = Child(skeleton.gameObject, "skeleton blood", default, false);
        skeletonEffects.weaponTrail = Child(skeleton.gameObject, "skeleton trail", default, false);
        skeletonEffects.FX_Pool = Pool("skeleton effects", "bones");
        skeletonEffects.tagDeathFX = "bones";

        for (int frame = 1; frame <= 600; frame++)
        {
            float time = frame / 30f;
            // The player: walks up the road holding the mouse ahead, then fights the guard while it stands: a step
            // back, then a click on it, which turns the hero and swings the sword into it.
            bool fighting = time >= 5 && enemy.gameObject.activeSelf, steppingBack = time % 1 >= 0.6f;
            PointAt(camera.transform, !fighting ? hero.transform.position + Vector3.forward * 5 : steppingBack ? hero.transform.position + Vector3.back * 3 : enemy.transform.position);
            Hold(KeyCode.Mouse1, !fighting ? time < 5 : steppingBack);
            Hold(KeyCode.Mouse0, fighting && !steppingBack);
            Engine.Step(1 / 30f);
            if (frame % 30 == 0)
            {
                float heroLife = GUI.drawn.Find(d => d.image == parameters.lifeBarTexture).rect.width / 2;
                string labels = string.Join(" | ", GUI.drawn.Where(d => !string.IsNullOrWhiteSpace(d.text)).Select(d => d.text.Trim()));
                System.Console.WriteLine($"{time,4:F0}s  hero {hero.transform.position} {player.playerDirector.currentAction.actionType,-6} life {heroLife,3}" +
                    $"  guard life {enemy.life,3} {(enemy.gameObject.activeSelf ? "active" : "inactive")}  skeleton life {skeleton.life}  [{labels}]");
            }
        }
    }

    static void Hold(KeyCode key, bool held)
    {
        if (held) Input.Press(key);
        else Input.Release(key);
    }

    /// <summary>Puts the mouse over a ground point, seen by the camera looking straight down.</summary>
    static void PointAt(Transform camera, Vector3 ground)
    {
        float halfHeight = camera.position.y * System.MathF.Tan(System.MathF.PI / 6), halfWidth = halfHeight * Screen.width / Screen.height;
        Vector3 offset = ground - camera.position;
        Input.mousePosition = new Vector3(Screen.width / 2 * (1 + offset.x / halfWidth), Screen.height / 2 * (1 + offset.z / halfHeight), 0);
    }
}
