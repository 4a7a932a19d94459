using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>A SimpleAI enemy as a scene wires it: its path finder left disabled, an animated body and a death effect pool.</summary>
    static SimpleAI Enemy(GameObject target, Vector3 at, bool ranged = false)
    {
        var ai = Make<SimpleAI>("enemy", at);
        ai.tag = "enemy";
        Box(ai.gameObject);
        ai.gameObject.AddComponent<Rigidbody>();
        ai.pathFinder = ai.gameObject.AddComponent<Player_PathFinding>();
        ai.pathFinder.enabled = false;
        ai.enableRangedAttack = ranged;
        ai.damage = 5;
        ai.target = target;
        ai.animatedObject = Child(ai.gameObject, "body");
        ai.weaponTrail = Child(ai.gameObject, "trail");
        ai.bloodParticles = Child(ai.gameObject, "blood");
        ai.bloodParticles.SetActive(false);
        var animation = ai.animatedObject.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = "body", length = 10 };
        string[] names = { "attack", "run", "hit", "die" };
        Action_FX[] effects = { ai.AttackFX, ai.MoveFX, ai.HitFX, ai.DieFX };
        for (int i = 0; i < names.Length; i++)
        {
            animation.AddClip(animation.clip, names[i], 0, 30);
            effects[i].animationClip = animation.GetClip(names[i]);
        }
        ai.FX_Pool = Make<PoolManager>("effects");
        ai.tagDeathFX = "death";
        Child(ai.FX_Pool.gameObject, "death").SetActive(false);
        return ai;
    }

    [Fact]
    public void SimpleAIChasesTheTargetAndStrikesItEveryAttackRate()
    {
        var hero = Hero();
        var enemy = Enemy(hero.gameObject, new Vector3(0, 0, 8));
        enemy.life = 100;
        Run(1);
        Assert.InRange(Vector3.Distance(enemy.transform.position, hero.transform.position), 1, 2);
        Assert.True(enemy.animatedObject.GetComponent<Animation>().IsPlaying("attack"));
        Assert.Equal(45, LifeOf(hero));
        Run(1);
        Assert.Equal(45, LifeOf(hero));
        Run(1);
        Assert.Equal(40, LifeOf(hero));
    }

    [Fact]
    public void SimpleAISleepsAndPatrolsHomeBeyondTwiceActiveDistanceAndWakesWithin()
    {
        var hero = Hero();
        var enemy = Enemy(hero.gameObject, new Vector3(0, 0, 30));
        enemy.patrolRange = 1;
        Run(1);
        Assert.False(enemy.animatedObject.activeSelf);
        Assert.True(enemy.GetComponent<Rigidbody>().IsSleeping());
        Assert.InRange(enemy.transform.forward.z, 0.9f, 1);
        hero.transform.position = new Vector3(0, 0, 12);
        Run(0.1f);
        Assert.True(enemy.animatedObject.activeSelf);
        Assert.False(enemy.GetComponent<Rigidbody>().IsSleeping());
    }

    [Fact]
    public void RangedSimpleAIAttacksFromHalfItsActiveDistance()
    {
        var hero = Hero();
        var enemy = Enemy(hero.gameObject, new Vector3(0, 0, 4.5f), true);
        Run(0.5f);
        Assert.Equal(4.5f, enemy.transform.position.z, 2);
        Assert.True(enemy.weaponTrail.activeSelf);
        enemy.transform.position = new Vector3(0, 0, 6);
        Run(1 / 30f);
        Assert.InRange(enemy.transform.position.z, 5, 5.9f);
        Assert.False(enemy.weaponTrail.activeSelf);
    }

    [Fact]
    public void KilledSimpleAICountsDownThenReturnsWithFullLifeAndLeavesItsDeathEffect()
    {
        var hero = Hero();
        var enemy = Enemy(hero.gameObject, new Vector3(0, 0, 15));
        enemy.enablePatrol = false;
        Run(0.1f);
        Strike(Blade(20), enemy.gameObject);
        Assert.Equal("Untagged", enemy.tag);
        Assert.False(enemy.GetComponent<Collider>().enabled);
        Assert.True(enemy.bloodParticles.activeSelf);
        Assert.True(enemy.animatedObject.GetComponent<Animation>().IsPlaying("die"));
        Vector3 place = enemy.transform.position;
        Run(2.5f);
        Assert.True(enemy.gameObject.activeSelf);
        Run(0.5f);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(10, enemy.life);
        Assert.Equal("enemy", enemy.tag);
        GameObject death = enemy.FX_Pool.transform.Cast<Transform>().Single().gameObject;
        Assert.True(death.activeSelf);
        Assert.Equal(place, death.transform.position);
    }

    static Player_PathFinding Walker(Vector3 goal)
    {
        var walker = Make<Player_PathFinding>("walker");
        walker.speed = 2;
        walker.target = new GameObject("goal");
        walker.target.transform.position = goal;
        return walker;
    }

    [Fact]
    public void PathFindingGetsRoundAWallToAttackDistance()
    {
        var walker = Walker(new Vector3(0, 0, 8));
        var wall = Make<BoxCollider>("wall", new Vector3(0, 0, 4));
        wall.size = new Vector3(4, 2, 0.5f);
        float widest = 0;
        for (int frame = 0; frame < 600 && Vector3.Distance(walker.transform.position, walker.target.transform.position) > 2.1f; frame++)
        {
            Run(1 / 30f);
            Vector3 p = walker.transform.position;
            Assert.False(System.Math.Abs(p.x) < 2 && System.Math.Abs(p.z - 4) < 0.25f, "walked into the wall at " + p);
            widest = System.Math.Max(widest, System.Math.Abs(p.x));
        }
        Assert.InRange(Vector3.Distance(walker.transform.position, walker.target.transform.position), 0, 2.1f);
        Assert.True(widest > 2);
    }

    [Fact]
    public void PathFindingHeadsStraightOnAClearLineAndStopsAtAttackDistance()
    {
        var walker = Walker(new Vector3(6, 0, 0));
        Run(2);
        Assert.Equal(1, walker.transform.forward.x, 1);
        Assert.Equal(0, walker.transform.position.z, 1);
        Assert.InRange(walker.transform.position.x, 3.9f, 4.2f);
    }

    /// <summary>AI_Controller with AIParameters and skeleton_animation; its actions' types and priorities as a scene sets them.</summary>
    static AI_Controller Skeleton(GameObject target)
    {
        var ai = Make<AI_Controller>("skeleton", new Vector3(0, 0, 5));
        ai.tag = "enemy";
        Box(ai.gameObject);
        ai.life = 10;
        ai.target = target;
        ai.attackDistance = 2;
        ai.animatedObject = ai.gameObject;
        ai.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "skeleton", length = 1276 / 30f };
        AI_ActionTypes[] types = { AI_ActionTypes.Idle, AI_ActionTypes.Idle, AI_ActionTypes.Attack, AI_ActionTypes.Idle, AI_ActionTypes.Idle,
            AI_ActionTypes.Idle, AI_ActionTypes.Idle, AI_ActionTypes.Die, AI_ActionTypes.Idle, AI_ActionTypes.Hit };
        ai.actions = types.Select(type => new AI_Action { actionType = type, actionPriority = (int)type, actionDuration = 1 }).ToArray();
        ai.gameObject.AddComponent<skeleton_animation>().ai = ai;
        var parameters = ai.gameObject.AddComponent<AIParameters>();
        parameters.bloodParticles = Child(ai.gameObject, "blood");
        parameters.bloodParticles.SetActive(false);
        parameters.weaponTrail = Child(ai.gameObject, "trail");
        parameters.FX_Pool = Make<PoolManager>("effects");
        parameters.tagDeathFX = "bones";
        Child(parameters.FX_Pool.gameObject, "bones").SetActive(false);
        return ai;
    }

    [Fact]
    public void SkeletonGetsItsClipsAndAttacksATargetWithinReach()
    {
        var target = new GameObject("hero");
        var skeleton = Skeleton(target);
        Run(0.1f);
        Assert.Equal(new[] { "idle", "run", "attack", "run", "dance", "idle", "run", "die", "run", "hit" }, skeleton.actions.Select(a => a.animationClip.name));
        Assert.True(skeleton.GetComponent<Animation>().IsPlaying("idle"));
        Assert.False(skeleton.GetComponent<AIParameters>().weaponTrail.activeSelf);
        target.transform.position = new Vector3(0, 0, 3.5f);
        Run(1.1f);
        Assert.True(skeleton.GetComponent<Animation>().IsPlaying("attack"));
        Assert.True(skeleton.GetComponent<AIParameters>().weaponTrail.activeSelf);
    }

    [Fact]
    public void SkeletonBleedsWhileAliveThenDiesAndLeavesItsDeathEffect()
    {
        var skeleton = Skeleton(new GameObject("hero"));
        GameObject blood = skeleton.GetComponent<AIParameters>().bloodParticles;
        GameObject bones = skeleton.GetComponent<AIParameters>().FX_Pool.transform.Cast<Transform>().Single().gameObject;
        Run(0.1f);
        Strike(Blade(4), skeleton.gameObject);
        Assert.True(blood.activeSelf);
        Assert.True(skeleton.GetComponent<Animation>().IsPlaying("hit"));
        blood.SetActive(false);
        Strike(Blade(6), skeleton.gameObject);
        Assert.False(blood.activeSelf);
        Run(1);
        Assert.True(skeleton.GetComponent<Animation>().IsPlaying("die"));
        Assert.False(bones.activeSelf);
        Vector3 place = skeleton.transform.position;
        Run(1);
        Assert.False(skeleton);
        Assert.True(bones.activeSelf);
        Assert.Equal(place, bones.transform.position);
    }

    [Fact]
    public void WeaponDamagesWhatItHitsButNotItsOwnersTag()
    {
        var owner = new GameObject("hero") { tag = "Player" };
        Box(owner);
        var skeleton = Skeleton(owner);
        var blade = Blade(3);
        blade.ignoreObject = owner;
        Run(0.1f);
        Strike(blade, skeleton.gameObject);
        Assert.Equal(7, skeleton.life);
        skeleton.tag = "Player";
        Strike(blade, skeleton.gameObject);
        Assert.Equal(7, skeleton.life);
    }
}
