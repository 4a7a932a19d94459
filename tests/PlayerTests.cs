/*
 * Scene tests for the hero. They cover steering by arrow keys, by pointer direction, by FPS
 * quarters and by point-and-click with path finding. They also cover the director that chooses
 * which action runs, attacks and pickups, the game cursor and its highlight, the parameters for
 * life, experience and equipment, and the clip each action gets. Each test makes a hero with the
 * Level helpers, drives Input, the cursor or the parameter methods, and runs the scene for some
 * seconds. It then checks clips, positions, life and what GUI drew.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// A box collider whose object is named and tagged with tag, at the given point.
    /// </summary>
    static GameObject Tagged(string tag, Vector3 at) => Make<BoxCollider>(tag, at, tag).gameObject;

    /// <summary>Two more shields and an axe, their pickup displays and a potion's, and an axe free in the equipment pool.</summary>
    static PlayerParameters Equipped(PlayerController hero)
    {
        var parameters = hero.GetComponent<PlayerParameters>();
        parameters.weapons = new[] { parameters.weapons[0], Level.Blade("Axe", hero.gameObject, 3) };
        parameters.shields = new[] { parameters.shields[0], new GameObject("Round shield"), new GameObject("Tower shield") };
        // Pickup displays are indexed Sword 0, Axe 1, Potion 2, then the three shields.
        // lifePickupDemoID 2 therefore names the potion, which the heal test expects to be drawn.
        parameters.pickupDemonstration.pickups = new[] { "Sword", "Axe", "Potion", "Buckler", "Round shield", "Tower shield" }.Select(name => new GameObject(name)).ToArray();
        parameters.lifePickupDemoID = 2;
        Child(parameters.equipmentPool.gameObject, "Axe", default, false);
        return parameters;
    }

    static bool Plays(PlayerController hero, string clip) => hero.GetComponent<Animation>().IsPlaying(clip);

    [Fact]
    public void ArrowKeysTurnAndWalkTheHeroWithTheMoveClip()
    {
        var hero = Hero(false);
        // The cursor rides one unit in front of the hero.
        hero.gameCursor.transform.parent = hero.transform;
        hero.gameCursor.transform.localPosition = Vector3.forward;
        Input.Press(KeyCode.UpArrow);
        Run(1);
        Assert.True(Plays(hero, "run"));
        // One second on the up arrow carries the hero 14 to 16 along z with run playing; then 0.3
        // s on the right arrow turns it to face +x.
        Assert.InRange(hero.transform.position.z, 14, 16);
        Input.Release(KeyCode.UpArrow);
        Input.Press(KeyCode.RightArrow);
        Run(0.3f);
        Assert.Equal(1, hero.transform.forward.x, 2);
    }

    [Fact]
    public void DirectionModeWalksTowardThePointerAndButton0ActsOnTheTaggedObject()
    {
        var hero = Hero();
        // With the pointer over (5, 0) and button 1 held, the hero runs 2.5 along x in 0.5 s with
        // no drift in z, and goes back to idle within 0.1 s of release.
        PointAt(5, 0);
        Input.Press(KeyCode.Mouse1);
        Run(0.5f);
        Assert.True(Plays(hero, "run"));
        Assert.Equal(2.5f, hero.transform.position.x, 1);
        Assert.Equal(0, hero.transform.position.z, 1);
        Input.Release(KeyCode.Mouse1);
        Run(0.1f);
        Assert.True(Plays(hero, "idle"));

        // The npc is 3 units behind the hero at x 2.5, so acting on it with button 0 plays talk
        // and turns the hero to face -z.
        Tagged("npc", new Vector3(2.5f, 0, -3));
        PointAt(2.5f, -3);
        Input.Press(KeyCode.Mouse0);
        Run(0.2f);
        Assert.True(Plays(hero, "talk"));
        Assert.Equal(-1, hero.transform.forward.z, 1);
    }

    [Fact]
    public void FPSModeWalksAlongTheWorldAxesOfThePointersQuarterWithTheCursorOneAxisAhead()
    {
        var hero = Hero();
        hero.FPSInput = true;
        // With the pointer at (1500, 800), after 1 s both x and z lie between 3 and 4: a diagonal
        // walk along +x and +z.
        Input.mousePosition = new Vector3(1500, 800, 0);
        Input.Press(KeyCode.Mouse1);
        Run(1);
        Assert.InRange(hero.transform.position.x, 3, 4);
        Assert.InRange(hero.transform.position.z, 3, 4);
        // With the pointer at x 960 and the button released, the cursor settles one unit along +z
        // from the hero, on the same x.
        Input.mousePosition = new Vector3(960, 800, 0);
        Run(0.1f);
        Input.Release(KeyCode.Mouse1);
        Run(0.1f);
        Assert.Equal(hero.transform.position.z + 1, hero.gameCursor.transform.position.z, 2);
        Assert.Equal(hero.transform.position.x, hero.gameCursor.transform.position.x, 2);
    }

    [Fact]
    public void PointAndClickWalksRoundAWallToTheClickedObjectAndActsOnIt()
    {
        var hero = Hero();
        hero.pointAndClickInput = true;
        hero.actions[1].callDirectorFunction = false;
        hero.pathFinding = hero.gameObject.AddComponent<Player_PathFinding>();
        // The path finder chases the game cursor, so the clicked point becomes its goal.
        hero.pathFinding.target = hero.gameCursor.gameObject;
        hero.pathFinding.speed = 2;
        // attackDistance 4 is why the hero ends 3.5 to 4 units from the npc instead of beside it.
        hero.pathFinding.attackDistance = 4;
        var wall = Make<BoxCollider>("wall", new Vector3(0, 0, 4));
        wall.size = new Vector3(4, 2, 0.5f);
        var npc = Tagged("npc", new Vector3(0, 0, 8));
        Run(0.1f);
        PointAt(0, 8);
        Input.Press(KeyCode.Mouse0);
        Run(0.1f);
        Input.Release(KeyCode.Mouse0);
        bool walked = false;
        // The loop runs up to 300 frames of 1/30 s (10 s) until talk plays. walked records that
        // run played on the way.
        for (int frame = 0; frame < 300 && !Plays(hero, "talk"); frame++)
        {
            Run(1 / 30f);
            walked |= Plays(hero, "run");
            Vector3 p = hero.transform.position;
            Assert.False(System.Math.Abs(p.x) < 2 && System.Math.Abs(p.z - 4) < 0.25f, "walked into the wall at " + p);
        }
        Assert.True(walked);
        Assert.True(Plays(hero, "talk"));
        Assert.InRange(Vector3.Distance(hero.transform.position, npc.transform.position), 3.5f, 4);
    }

    [Fact]
    public void DirectorLetsAHigherPriorityInterruptAndALowerOneWaitForTheTimerOrTheClipsEnd()
    {
        var hero = Hero(false);
        var audio = hero.gameObject.AddComponent<AudioSource>();
        // actions[3] is talk and actions[6] is hit, as the clip order in the warrior test shows.
        // The greeting lasts 2 s and the ouch 1 s, and hit gets a 5 s duration.
        hero.actions[3].sound = new AudioClip { name = "greeting", length = 2 };
        hero.actions[6].sound = new AudioClip { name = "ouch", length = 1 };
        hero.actions[6].actionDuration = 5;
        Run(0.1f);
        // Talk and idle are asked for in the same frame; talk plays, with its greeting sound.
        hero.RequestActionByID(ActionTypes.Talk);
        hero.RequestActionByID(ActionTypes.Idle);
        Run(0.5f);
        Assert.True(Plays(hero, "talk"));
        Assert.True(audio.isPlaying);
        // Hit interrupts talk at once, yet the audio source still holds the greeting clip.
        hero.RequestActionByID(ActionTypes.Hit);
        Run(0.1f);
        Assert.True(Plays(hero, "hit"));
        Assert.Equal("greeting", audio.clip.name);
        hero.RequestActionByID(ActionTypes.Idle);
        Run(0.1f);
        Assert.True(Plays(hero, "hit"));
        Run(1.1f);
        // Idle was refused 0.1 s into the hit. Some 1.3 s in, well short of the 5 s duration, idle
        // is accepted.
        hero.RequestActionByID(ActionTypes.Idle);
        Run(0.1f);
        Assert.True(Plays(hero, "idle"));
    }

    [Fact]
    public void AttackNeedsTheCursorObjectWithinReachAndIdleAfterItPlaysTheAlternativeClip()
    {
        var hero = Hero(false);
        // The enemy and the cursor at z 3 are beyond the hero's default reach, so the attack
        // request is turned down; at z 1.5 it is accepted.
        var enemy = Tagged("enemy", new Vector3(0, 0, 3));
        hero.gameCursor.transform.position = enemy.transform.position;
        Run(0.1f);
        hero.RequestActionByTag("enemy");
        Run(0.1f);
        Assert.False(Plays(hero, "attack"));
        enemy.transform.position = hero.gameCursor.transform.position = new Vector3(0, 0, 1.5f);
        Run(0.1f);
        hero.RequestActionByTag("enemy");
        Run(0.1f);
        Assert.True(Plays(hero, "attack"));
        Run(1);
        // Idle asked for after the attack plays its alternative clip, wait_battle.
        hero.RequestActionByID(ActionTypes.Idle);
        Run(0.1f);
        Assert.True(Plays(hero, "wait_battle"));
    }

    /// <summary>
    /// Its private Open and GatherPickup are reached only by message name; they record the opening
    /// and who gathered the chest.
    /// </summary>
    class Chest : MonoBehaviour
    {
        public bool opened;
        public GameObject gatherer;

        void Open() => opened = true;
        void GatherPickup(GameObject by) => gatherer = by;
    }

    [Fact]
    public void PickUpOpensAndGathersTheObjectUnderTheCursor()
    {
        var hero = Hero(false);
        var chest = Tagged("pickup", new Vector3(0, 0, 2)).AddComponent<Chest>();
        hero.gameCursor.transform.position = chest.transform.position;
        Run(0.1f);
        // The action takes effect within this call, with no Run: the chest is opened, it is
        // gathered by the hero, and the hero turns to face it along +z.
        hero.RequestActionByTag("pickup");
        Assert.True(chest.opened);
        Assert.Equal(hero.gameObject, chest.gatherer);
        Assert.Equal(1, hero.transform.forward.z, 2);
    }

    [Fact]
    public void CursorKeepsTheTaggedObjectItOverlapsAndHighlightMarksIt()
    {
        var hero = Hero(false);
        var highlight = hero.gameCursor.GetComponent<Highlight>();
        var npc = Tagged("npc", new Vector3(5, 0, 0));
        Tagged("Untagged", new Vector3(-5, 0, 0));
        // Neither an untagged box at x -5 nor empty ground at x 0 gives the cursor a triggered
        // object or shows the highlight.
        foreach (var x in new[] { -5f, 0f })
        {
            hero.gameCursor.transform.position = new Vector3(x, 0, 0);
            Run(0.1f);
            Assert.False(hero.gameCursor.triggeredObject);
            Assert.False(highlight.highlightObject.activeSelf);
        }
        // Over the npc, the cursor keeps it and the highlight moves onto it; at (0, 0, 5) both
        // clear.
        hero.gameCursor.transform.position = npc.transform.position;
        Run(0.1f);
        Assert.Equal(npc, hero.gameCursor.triggeredObject);
        Assert.True(highlight.highlightObject.activeSelf);
        Assert.Equal(npc.transform.position, highlight.highlightObject.transform.position);
        hero.gameCursor.transform.position = new Vector3(0, 0, 5);
        Run(0.1f);
        Assert.False(hero.gameCursor.triggeredObject);
        Assert.False(highlight.highlightObject.activeSelf);
    }

    [Fact]
    public void ParametersDrawTheBarsAndTakeDamageLessHalfTheShieldIndex()
    {
        var hero = Hero();
        var parameters = Equipped(hero);
        Run(0.1f);
        // Seven experience points draw the experience bar 7 wide, while life stays at 50.
        parameters.IncEXP(7);
        Run(0.1f);
        Assert.Equal(50, LifeOf(hero));
        Assert.Equal(7, GUI.drawn.Find(d => d.image == parameters.expBarTexture).rect.width);
        // With shield 2, a 10-point blow loses 10 − 2/2 = 9, taking life from 50 to 41, and it
        // plays hit and shows blood.
        parameters.ChangeShield(2);
        Strike(Blade(10), hero.gameObject);
        Assert.Equal(41, LifeOf(hero));
        Assert.True(Plays(hero, "hit"));
        Assert.True(parameters.bloodParticles.activeSelf);
    }

    [Fact]
    public void DamageAtOrAboveLifeKillsAndButton2Revives()
    {
        var hero = Hero();
        Run(0.1f);
        // A 50-point blow equals the full 50 life. Life goes to 0, the tag becomes Untagged, die
        // plays and the controller is turned off; button 2 restores all four.
        Strike(Blade(50), hero.gameObject);
        Assert.Equal(0, LifeOf(hero));
        Assert.Equal("Untagged", hero.tag);
        Assert.True(Plays(hero, "die"));
        Assert.False(hero.enabled);
        Input.Press(KeyCode.Mouse2);
        Run(0.1f);
        Assert.Equal(50, LifeOf(hero));
        Assert.Equal("Player", hero.tag);
        Assert.True(hero.enabled);
    }

    [Fact]
    public void HealShowsItsPickupAndAnEquipmentChangeShowsTheNewOneAndDropsTheOld()
    {
        var hero = Hero();
        var parameters = Equipped(hero);
        Run(0.1f);
        // Shield 0 takes nothing off, so life goes from 50 to 40, and healing 5 gives 45 and draws
        // the potion display.
        Strike(Blade(10), hero.gameObject);
        parameters.Heal(5);
        Run(0.1f);
        Assert.Equal(45, LifeOf(hero));
        Assert.True(Drawn("Potion"));
        // Switching to the axe draws its display, shows the axe, hides the old weapon and sets the
        // attack action's activation distance to 3.
        parameters.ChangeWeapon(1);
        Run(0.1f);
        Assert.True(Drawn("Axe"));
        Assert.True(parameters.weapons[1].gameObject.activeSelf);
        Assert.False(parameters.weapons[0].gameObject.activeSelf);
        Assert.Equal(3, hero.actions[2].activationDistance);
        // The hero is moved off the origin first, so the drop position below can be told apart
        // from the origin.
        hero.transform.position = new Vector3(4, 0, 0);
        parameters.ChangeWeapon(0);
        // The pool, which held one free axe, still has a single child, now active, tagged pickup
        // and standing at the hero.
        GameObject dropped = parameters.equipmentPool.transform.Cast<Transform>().Single().gameObject;
        Assert.True(dropped.activeSelf);
        Assert.Equal("pickup", dropped.tag);
        Assert.Equal(hero.transform.position, dropped.transform.position);
    }

    [Fact]
    public void DustFollowsMoveAndTheWeaponTrailFollowsAttack()
    {
        var hero = Hero();
        var parameters = hero.GetComponent<PlayerParameters>();
        parameters.dust = Child(hero.gameObject, "dust").AddComponent<ParticleSystem>();
        Run(0.1f);
        // Dust is off at rest, on while the hero runs toward the pointer and off again after
        // release.
        Assert.False(parameters.dust.enableEmission);
        PointAt(5, 0);
        Input.Press(KeyCode.Mouse1);
        Run(0.2f);
        Assert.True(parameters.dust.enableEmission);
        Input.Release(KeyCode.Mouse1);
        Run(0.1f);
        Assert.False(parameters.dust.enableEmission);
        Assert.False(parameters.weapons[0].weaponTrail.activeSelf);
        // With activation distance 0, the attack starts here and the first weapon's trail comes
        // on.
        hero.actions[2].activationDistance = 0;
        hero.RequestActionByID(ActionTypes.Attack);
        Run(0.1f);
        Assert.True(parameters.weapons[0].weaponTrail.activeSelf);
    }

    [Fact]
    public void WarriorAnimationGivesEachActionItsClip()
    {
        var hero = Hero();
        Run(0.1f);
        // Seven actions in order; talk serves two of them.
        Assert.Equal(new[] { "idle", "run", "attack", "talk", "talk", "die", "hit" }, System.Array.ConvertAll(hero.actions, a => a.animationClip.name));
        Assert.Equal("wait_battle", hero.actions[0].alternativeAnimationClip.name);
        // Lengths are in frames at 30 per second: idle is 101 frames (about 3.367 s) and run is 22
        // (about 0.733 s), checked to three decimals.
        Assert.Equal(101 / 30f, hero.actions[0].animationClip.length, 3);
        Assert.Equal(22 / 30f, hero.actions[1].animationClip.length, 3);
    }
}
