/*
 * Checks the world-scene components in the order a player meets them: code cards on doors, culling
 * rooms, pickup displays, swipe menus, cameras, animators, message zones and timed destruction.
 * Each test starts from a reset scene and builds its objects with the Level helpers or small local
 * builders. It then moves objects or presses keys and steps frames with Run, where 0.1 s is 3
 * frames. The asserts read component state, active flags or the text GUI drew that frame.
 */
using UnityEngine;
using Xunit;
using static Level;

public class WorldTests : SceneTest
{
    /// <summary>
    /// Builds a door at x = 5 with code 7 and a solid box, and a card with a trigger box. Passing 7
    /// gives a matching card, and any other code gives a wrong one.
    /// </summary>
    static (CodeCard card, DoorController door) CardAndDoor(int cardCode)
    {
        var door = Make<DoorController>("door", new Vector3(5, 0, 0));
        door.code = 7;
        Box(door.gameObject);
        var card = Make<CodeCard>("card");
        card.cardCode = cardCode;
        Box(card.gameObject, true);
        return (card, door);
    }

    [Fact]
    public void CodeCardUnlocksTheDoorOnContactAndRelocksOnLeaving()
    {
        var (card, door) = CardAndDoor(7);
        // The card is not touching the door yet, so the door must stay locked.
        Run(0.1f);
        Assert.True(door.locked);
        card.transform.position = door.transform.position;
        Run(0.1f);
        Assert.False(door.locked);
        // Moving the card 5 units away ends the contact, and the door relocks.
        card.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.True(door.locked);
    }

    [Fact]
    public void CodeCardWithAKeyTogglesOnReleaseAndAWrongCodeDoesNothing()
    {
        var (card, door) = CardAndDoor(7);
        // With a key set, contact alone must not unlock, as the next assert checks.
        card.applyByKey = KeyCode.E;
        card.transform.position = door.transform.position;
        Run(0.1f);
        Assert.True(door.locked);
        // Holding E is not enough: the toggle happens on release.
        Input.Press(KeyCode.E);
        Run(0.1f);
        Assert.True(door.locked);
        Input.Release(KeyCode.E);
        Run(0.1f);
        Assert.False(door.locked);
        // A press and release within the same 3 frames still counts, and toggles the door back to
        // locked.
        Input.Press(KeyCode.E);
        Input.Release(KeyCode.E);
        Run(0.1f);
        Assert.True(door.locked);

        // Code 3 differs from the door's 7, so a full press and release leaves the door locked.
        card.cardCode = 3;
        Input.Press(KeyCode.E);
        Input.Release(KeyCode.E);
        Run(0.1f);
        Assert.True(door.locked);
    }

    /// <summary>
    /// The player starts at x = 10, outside the room's trigger. It is tagged Player and handed to
    /// the culling as the transform it watches.
    /// </summary>
    static (Culling culling, GameObject child, GameObject player) CullingZone()
    {
        var culling = Make<Culling>("room");
        Box(culling.gameObject, true, 4);
        var child = new GameObject("furniture");
        child.transform.parent = culling.transform;
        var player = new GameObject("hero") { tag = "Player" };
        player.transform.position = new Vector3(10, 0, 0);
        Box(player);
        culling.player = player.transform;
        return (culling, child, player);
    }

    [Fact]
    public void CullingShowsTheChildrenWhileThePlayerIsInsideTheTrigger()
    {
        var (_, child, player) = CullingZone();
        Run(0.1f);
        Assert.False(child.activeSelf);
        player.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.True(child.activeSelf);
        player.transform.position = new Vector3(10, 0, 0);
        Run(0.1f);
        Assert.False(child.activeSelf);
    }

    [Fact]
    public void CullOnDistanceOverridesTheTrigger()
    {
        var (culling, child, player) = CullingZone();
        // A 40-unit box puts the player at x = 10 inside the trigger, so only the distance rule
        // can keep the child hidden: 10 > 5 hides it, and at x = 3 it shows.
        culling.GetComponent<BoxCollider>().size = Vector3.one * 40;
        culling.cullOnDistance = 5;
        Run(0.1f);
        Assert.False(child.activeSelf);
        player.transform.position = new Vector3(3, 0, 0);
        Run(0.1f);
        Assert.True(child.activeSelf);
    }

    [Fact]
    public void DemonstratePickupShowsOneDisplayUntilAnyKey()
    {
        var demo = Make<DemonstratePickup>("demo");
        demo.pickups = new[] { new GameObject("Sword"), new GameObject("Shield") };
        demo.customCamera = new GameObject("pickup camera");
        Run(0.1f);
        // Two calls before any frame: only the later pickup may be active and named, so one
        // display replaces the other.
        demo.Show(0);
        demo.Show(1);
        Run(0.1f);
        Assert.True(Drawn("You've got:") && Drawn("Shield"));
        Assert.True(demo.customCamera.activeSelf && demo.pickups[1].activeSelf);
        Assert.False(demo.pickups[0].activeSelf);
        Input.Press(KeyCode.Space);
        Run(0.1f);
        Assert.False(Drawn("You've got:"));
        Assert.False(demo.customCamera.activeSelf || demo.pickups[1].activeSelf);
    }

    [Fact]
    public void ExamplePrevNextFindsTheSwipeControlAndUsesItsMatrix()
    {
        var swipe = Make<SwipeControl>("menu");
        // m00 = 2 marks this swipe's matrix. Seeing 2 in GUI.matrix shows that ExamplePrevNext
        // found the swipe on its own object.
        swipe.matrix.m00 = 2;
        swipe.gameObject.AddComponent<ExamplePrevNext>();
        Run(0.1f);
        Assert.Equal(2, GUI.matrix.m00);
    }

    [Fact]
    public void FollowingCameraKeepsItsOffsetAndEasesAfterTheTarget()
    {
        var target = new GameObject("hero");
        var camera = Make<FollowingCamera>("camera", new Vector3(0, 5, -10));
        camera.target = target.transform;
        // The camera starts at (0, 5, -10) with the target at the origin, so that is the offset it
        // must keep.
        Run(0.1f);
        target.transform.position = new Vector3(10, 0, 0);
        Run(1 / 30f);
        // After one frame the camera has moved but is well short of 10, so it eased rather than
        // snapped.
        Assert.InRange(camera.transform.position.x, 0.1f, 5);
        Run(2);
        Assert.Equal(10, camera.transform.position.x, 1);
        Assert.Equal(5, camera.transform.position.y, 1);
        Assert.Equal(-10, camera.transform.position.z, 1);
    }

    [Fact]
    public void SimpleAnimatorRepeatsEachMovementByItsOwnCyclesAndLoops()
    {
        var animator = Make<SimpleAnimator>("lift");
        animator.cycled = true;
        animator.movements = new[]
        {
            new Movement { isRotation = true, direction = Vector3.up, speed = 90, cycles = 1, cycleTime = 1 },
            new Movement { direction = Vector3.forward, speed = 1, cycles = 2, cycleTime = 0.5f },
        };
        // 84 frames here and 96 more below make 6 s in total. The ranges and one-decimal precision
        // allow for the frame stepping.
        Run(2.8f);
        Assert.InRange(animator.transform.position.z, 0.6f, 0.8f);
        Assert.Equal(-1, animator.transform.forward.z, 1);
        Run(3.2f);
        Assert.InRange(animator.transform.position.z, 1.6f, 2);
        Assert.Equal(1, animator.transform.forward.z, 1);
    }

    /// <summary>
    /// Element 0 holds a fixed caption and element 1 is the slot the manager writes phrases into.
    /// Phrase 0 is Hello and phrase 1 is Beware.
    /// </summary>
    static SimpleMessage_Manager Messages()
    {
        var window = Make<MenuWindow>("window");
        window.Elements = new[] { new MenuElement { caption = "Title" }, new MenuElement() };
        var manager = window.gameObject.AddComponent<SimpleMessage_Manager>();
        manager.textElementID = 1;
        manager.phrases = new[] { "Hello", "Beware" };
        return manager;
    }

    [Fact]
    public void MessageZoneShowsItsPhraseForShowingTimeAndGoes()
    {
        var manager = Messages();
        var zone = Make<SimpleMessage_Trigger>("zone", new Vector3(5, 0, 0));
        zone.messageManager = manager;
        zone.phraseID = 1;
        Box(zone.gameObject, true, 2);
        var player = new GameObject("hero") { tag = "Player" };
        Box(player);
        Run(0.1f);
        Assert.False(Drawn("Beware"));
        player.transform.position = zone.transform.position;
        Run(0.1f);
        Assert.True(Drawn("Beware"));
        // The zone destroys itself after firing, so its object compares as false.
        Assert.False(zone.gameObject);
        Run(1);
        Assert.False(Drawn("Beware"));
    }

    [Fact]
    public void MessageTimerRepeatsUnlessShowOnceAndAnUnknownPhraseShowsNothing()
    {
        var manager = Messages();
        var timer = manager.gameObject.AddComponent<SimpleMessage_Timer>();
        timer.messageManager = manager;
        timer.timeDelay = 2;
        timer.showOnce = false;
        // With a delay of 2, the phrase is up at 2.1 s, gone by 3.6 s and back by 4.2 s.
        Run(2.1f);
        Assert.True(Drawn("Hello"));
        Run(1.5f);
        Assert.False(Drawn("Hello"));
        Run(0.6f);
        Assert.True(Drawn("Hello"));

        // After the next firing, a show-once timer disables itself.
        timer.showOnce = true;
        Run(2);
        Assert.False(timer.enabled);
        Run(1.1f);
        // Index 5 is past the two phrases. The window must not open, so even its Title caption
        // stays undrawn.
        manager.ShowPhrase(5);
        Run(0.1f);
        Assert.False(Drawn("Title"));
    }

    [Fact]
    public void TimedDestructionRemovesTheObjectAfterLifeTime()
    {
        var timed = Make<TimedDestruction>("shell");
        timed.lifeTime = 1;
        Run(0.9f);
        // At 27 frames the lifetime of 1 s has not run out. By 33 frames it has.
        Assert.True(timed.gameObject);
        Run(0.2f);
        Assert.False(timed.gameObject);
    }

    [Fact]
    public void TimedDestructionOnlyIfNotVisibleWaitsUntilInvisible()
    {
        var timed = Make<TimedDestruction>("shell");
        timed.onlyIfNotVisible = true;
        timed.lifeTime = 1;
        Run(1.5f);
        Assert.True(timed.gameObject);
        // RequireReceiver makes this call fail unless a component handles OnBecameInvisible.
        timed.SendMessage("OnBecameInvisible", SendMessageOptions.RequireReceiver);
        Run(0.1f);
        Assert.False(timed.gameObject);
    }
}
