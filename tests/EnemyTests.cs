/*
 * Scene tests for the enemy scripts: the guard that chases, sleeps and respawns, its ranged
 * attack, the path-finding walker, the skeleton and the weapon. Each test builds its objects
 * through the Level helpers and advances the scene with Run for a given number of seconds. It then
 * checks positions, active flags, playing clips and life totals against bounds that the timing
 * allows. Walker builds a bare Player_PathFinding with a goal object for the two path-finding
 * tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;

public class EnemyTests : SceneTest
{
    [Fact]
    public void SimpleAIChasesTheTargetAndStrikesItEveryAttackRate()
    {
        var hero = Hero();
        // The guard starts at z 8. Within 2.5 s it must close to between 1 and 2 units of the hero
        // and be playing attack.
        var enemy = Guard(hero.gameObject, new Vector3(0, 0, 8));
        enemy.life = 100;
        Run(2.5f);
        Assert.InRange(Vector3.Distance(enemy.transform.position, hero.transform.position), 1, 2);
        Assert.True(enemy.animatedObject.GetComponent<Animation>().IsPlaying("attack"));
        // From the hero's full 50, life falls to 48 within 2.5 s, stays there through 3.5 s and
        // reaches 46 by 4.5 s, so more than a second passes between the first loss and the next.
        Assert.Equal(48, LifeOf(hero));
        Run(1);
        Assert.Equal(48, LifeOf(hero));
        Run(1);
        Assert.Equal(46, LifeOf(hero));
    }

    [Fact]
    public void SimpleAISleepsAndPatrolsHomeBeyondTwiceActiveDistanceAndWakesWithin()
    {
        var hero = Hero();
        var enemy = Guard(hero.gameObject, new Vector3(0, 0, 30));
        // With patrolRange 1, the sleeping guard must stay within 1.2 units of its home at z 30.
        enemy.patrolRange = 1;
        Run(3);
        Assert.False(enemy.animatedObject.activeSelf);
        Assert.True(enemy.GetComponent<Rigidbody>().IsSleeping());
        Assert.InRange(Vector3.Distance(enemy.transform.position, new Vector3(0, 0, 30)), 0, 1.2f);
        // The hero at z 12 is 18 from the guard's home. One 0.1 s step must re-activate
        // animatedObject and wake the Rigidbody.
        hero.transform.position = new Vector3(0, 0, 12);
        Run(0.1f);
        Assert.True(enemy.animatedObject.activeSelf);
        Assert.False(enemy.GetComponent<Rigidbody>().IsSleeping());
    }

    [Fact]
    public void RangedSimpleAIAttacksFromHalfItsActiveDistance()
    {
        var hero = Hero();
        // At 4.5 the guard attacks from where it stands: its z holds to two decimals and its
        // weapon trail shows.
        var enemy = Guard(hero.gameObject, new Vector3(0, 0, 4.5f));
        enemy.enableRangedAttack = true;
        Run(0.5f);
        Assert.Equal(4.5f, enemy.transform.position.z, 2);
        Assert.True(enemy.weaponTrail.activeSelf);
        // At 6 it steps toward the hero within one 1/30 s frame, ending between 5 and 5.95, and
        // the trail goes off. The two places bracket half the active distance between 4.5 and 6.
        enemy.transform.position = new Vector3(0, 0, 6);
        Run(1 / 30f);
        Assert.InRange(enemy.transform.position.z, 5, 5.95f);
        Assert.False(enemy.weaponTrail.activeSelf);
        // A target that ray casts hit is no obstacle to itself.
        hero.gameObject.layer = 0;
        enemy.transform.position = new Vector3(0, 0, 4.5f);
        Run(0.5f);
        Assert.Equal(4.5f, enemy.transform.position.z, 2);
        Assert.True(enemy.weaponTrail.activeSelf);
    }

    [Fact]
    public void KilledSimpleAICountsDownThenReturnsWithFullLifeAndLeavesItsDeathEffect()
    {
        var hero = Hero();
        var enemy = Guard(hero.gameObject, new Vector3(0, 0, 15));
        enemy.enablePatrol = false;
        Run(0.1f);
        // A 20-point blade exceeds the guard's full life of 10, so one strike kills it: it drops
        // its tag, its collider goes off, it bleeds and it plays die.
        Strike(Blade(20), enemy.gameObject);
        Assert.Equal("Untagged", enemy.tag);
        Assert.False(enemy.GetComponent<Collider>().enabled);
        Assert.True(enemy.bloodParticles.activeSelf);
        Assert.True(enemy.animatedObject.GetComponent<Animation>().IsPlaying("die"));
        Vector3 place = enemy.transform.position;
        // The guard stays active through 2.5 s of countdown and is inactive by 3 s, back at life
        // 10 and tagged enemy.
        Run(2.5f);
        Assert.True(enemy.gameObject.activeSelf);
        Run(0.5f);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(10, enemy.life);
        Assert.Equal("enemy", enemy.tag);
        // The death effect is the single child of FX_Pool, active at the spot where the guard
        // fell.
        GameObject death = enemy.FX_Pool.transform.Cast<Transform>().Single().gameObject;
        Assert.True(death.activeSelf);
        Assert.Equal(place, death.transform.position);
    }

    static Player_PathFinding Walker(Vector3 goal)
    {
        // Make is given no position, so the walker starts at the origin; the unreached walker in
        // the straight-line test is still there after 2.5 s.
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
        // The wall spans x -2 to 2 and z 3.75 to 4.25, across the straight line to the goal at z
        // 8. The loop checks every frame that the walker never stands inside that footprint.
        wall.size = new Vector3(4, 2, 0.5f);
        float widest = 0;
        // The loop runs at most 600 frames of 1/30 s, which is 20 s, and stops once the walker is
        // within 2.1 of the goal.
        for (int frame = 0; frame < 600 && Vector3.Distance(walker.transform.position, walker.target.transform.position) > 2.1f; frame++)
        {
            Run(1 / 30f);
            Vector3 p = walker.transform.position;
            Assert.False(System.Math.Abs(p.x) < 2 && System.Math.Abs(p.z - 4) < 0.25f, "walked into the wall at " + p);
            widest = System.Math.Max(widest, System.Math.Abs(p.x));
        }
        Assert.InRange(Vector3.Distance(walker.transform.position, walker.target.transform.position), 0, 2.1f);
        // A widest |x| above 2 shows that the walker went out past an end of the wall.
        Assert.True(widest > 2);
    }

    [Fact]
    public void PathFindingHeadsStraightAtItsSpeedOnAClearLineStopsAtAttackDistanceAndStandsBeyondActiveDistance()
    {
        var walker = Walker(new Vector3(6, 0, 0));
        Box(walker.target);
        var unreached = Walker(new Vector3(0, 0, 20));
        Run(1);
        // At speed 2, one second carries the walker about 2 units toward x 6.
        Assert.InRange(walker.transform.position.x, 1.8f, 2.2f);
        Run(1.5f);
        Assert.Equal(1, walker.transform.forward.x, 1);
        Assert.Equal(0, walker.transform.position.z, 1);
        // By 2.5 s it has halted near x 4, 2 short of the goal, facing +x on the z 0 line.
        Assert.InRange(walker.transform.position.x, 3.9f, 4.2f);
        Assert.Equal(Vector3.zero, unreached.transform.position);
    }

    [Fact]
    public void SkeletonGetsItsClipsAndAttacksATargetWithinReach()
    {
        var target = new GameObject("hero");
        var skeleton = Skeleton(target, new Vector3(0, 0, 5));
        Run(0.1f);
        // Ten actions in order; run is the clip of four of them and idle of two.
        Assert.Equal(new[] { "idle", "run", "attack", "run", "dance", "idle", "run", "die", "run", "hit" }, skeleton.actions.Select(a => a.animationClip.name));
        Assert.True(skeleton.GetComponent<Animation>().IsPlaying("idle"));
        Assert.False(skeleton.GetComponent<AIParameters>().weaponTrail.activeSelf);
        // The target moves from 5 units away to 1.5, which brings it within reach; 1.1 s later the
        // skeleton attacks with its trail on.
        target.transform.position = new Vector3(0, 0, 3.5f);
        Run(1.1f);
        Assert.True(skeleton.GetComponent<Animation>().IsPlaying("attack"));
        Assert.True(skeleton.GetComponent<AIParameters>().weaponTrail.activeSelf);
    }

    [Fact]
    public void SkeletonBleedsWhileAliveThenDiesAndLeavesItsDeathEffect()
    {
        var skeleton = Skeleton(new GameObject("hero"), new Vector3(0, 0, 5));
        GameObject blood = skeleton.GetComponent<AIParameters>().bloodParticles;
        GameObject bones = skeleton.GetComponent<AIParameters>().FX_Pool.transform.Cast<Transform>().Single().gameObject;
        Run(0.1f);
        Strike(Blade(4), skeleton.gameObject);
        Assert.True(blood.activeSelf);
        Assert.True(skeleton.GetComponent<Animation>().IsPlaying("hit"));
        blood.SetActive(false);
        // 4 + 16 = 20, the skeleton's full life (the weapon test takes it from 20 to 17), so this
        // blow kills it, and the blood that was turned off stays off.
        Strike(Blade(16), skeleton.gameObject);
        Assert.False(blood.activeSelf);
        Run(1);
        Assert.True(skeleton.GetComponent<Animation>().IsPlaying("die"));
        Assert.False(bones.activeSelf);
        Vector3 place = skeleton.transform.position;
        // A second later the skeleton is destroyed, so it converts to false, and the bones show at
        // the place where it died.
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
        var skeleton = Skeleton(owner, new Vector3(0, 0, 5));
        var blade = Blade(3);
        blade.ignoreObject = owner;
        Run(0.1f);
        Strike(blade, skeleton.gameObject);
        // A 3-point blade takes the skeleton from 20 to 17.
        Assert.Equal(17, skeleton.life);
        skeleton.tag = "Player";
        // Once the skeleton carries the owner's tag Player, the same blade leaves its life
        // unchanged.
        Strike(blade, skeleton.gameObject);
        Assert.Equal(17, skeleton.life);
    }
}
