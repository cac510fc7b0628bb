/*
 * Exercises a 2D Unity game's world components (doors, carrying, switches, clickers, triggers,
 * platforms, pressure plates, parallax, fades) with xunit facts. Each test builds its objects
 * inside a Load callback using helpers imported from Scene, moves time forward with Run, and
 * asserts on component state. Objects are captured into outer locals from inside the callback; the
 * last test shows that the callback runs again when the level restarts. Set assigns members by
 * name, so each test's setup reads as configuration.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;
using static Scene;

public class WorldTests
{
    [Fact]
    public void DoorsOpenForTheirBodiesAndStayWhileLocked()
    {
        // Locals start as null because they are only assigned inside the Load lambda, and C# needs
        // them definitely assigned before the closure captures them.
        DoorScript anyBody = null, onlyPlayer = null, locked = null;
        GameObject lockIcon = null;
        MovementComponent crate = null;
        Player player = null;
        Load(() =>
        {
            anyBody = Trigger<DoorScript>(Obj("Door", 0, 1)).Set("animator", new GameObject().AddComponent<Animator>());
            onlyPlayer = Trigger<DoorScript>(Obj("PlayerDoor", 10, 1)).Set("animator", new GameObject().AddComponent<Animator>()).Set("isOnlyPlayer", true);
            lockIcon = Obj("Lock", 20, 2);
            locked = Trigger<DoorScript>(Obj("Locked", 20, 1)).Set("animator", new GameObject().AddComponent<Animator>())
                .Set("isLock", true).Set("LockIcon", lockIcon);
            crate = Walker(Obj("Crate", 5, 1));
            player = Player(-5, 1);
        });
        // One short step runs before the first check, and the lock icon is expected to be active
        // only after it.
        Run(0.02f);
        Assert.True(lockIcon.activeSelf);

        // The crate opens the unrestricted door at x 0. Moving it on to x 10 closes that door, yet
        // it cannot open the player-only door there, which opens only when the player arrives.
        Move(crate, 0);
        Assert.True(anyBody.isOpen);
        Move(crate, 10);
        Assert.False(anyBody.isOpen);
        Assert.False(onlyPlayer.isOpen);
        Move(player, 10);
        Assert.True(onlyPlayer.isOpen);

        // The locked door stays shut even with the player inside it. Unlocking must hide the icon
        // right away, with no frame run in between.
        Move(player, 20);
        Assert.False(locked.isOpen);
        locked.SetLock(false);
        Assert.False(lockIcon.activeSelf);
    }

    [Fact]
    public void CarriesOnePickableAtATimeAndTakesItFromAnotherHolder()
    {
        DragAndDropInteractor carrier = null, picky = null, other = null;
        DragAndDropComponent box = null;
        Load(() =>
        {
            carrier = Carrier(Obj("Carrier", 0, 1));
            picky = Carrier(Obj("Picky", 0, 1), needId: 5);
            other = Carrier(Obj("Other", 1, 1));
            box = Box("Box", 1, 1, id: 2);
        });
        Run(0.02f);

        // Picky needs id 5 and the box has id 2, so its attempt must leave the box unpicked.
        picky.TryInteract();
        Assert.False(box.isPicked());
        carrier.TryInteract();
        Assert.Same(carrier.transform, box.transform.parent);
        Assert.True(box.GetComponent<Rigidbody2D>().isKinematic);
        // The box is parented to the carrier, so moving the carrier to x 3 drags the box to x 3
        // without a physics step.
        carrier.transform.position = new Vector3(3, 1);
        Assert.Equal(3, box.transform.position.x);

        carrier.TryInteract();
        Assert.Null(box.transform.parent);
        Assert.False(box.GetComponent<Rigidbody2D>().isKinematic);

        // After the re-pick, a second carrier standing at the same spot takes the box in two
        // calls. The first only strips it from the holder, leaving both carriers empty; the second
        // picks it up.
        carrier.TryInteract();
        other.transform.position = new Vector3(3, 1);
        other.TryInteract();
        Assert.False(carrier.isDragItem());
        Assert.False(other.isDragItem());
        other.TryInteract();
        Assert.Same(other, box.interactor);
    }

    [Fact]
    public void DragAndDrogActivatorConsumesOnlyTheNeededId()
    {
        DragAndDrogActivator activator = null;
        DragAndDropInteractor carrier = null;
        DragAndDropComponent wrong = null, right = null;
        int activated = 0;
        Load(() =>
        {
            activator = Obj("Socket", 0, 1).AddComponent<DragAndDrogActivator>().Set("needId", 3)
                .Set("needLayer", (LayerMask)(1 << ItemLayer)).Set("OnActivate", Event(() => activated++));
            carrier = Carrier(Obj("Carrier", 0, 1));
            wrong = Box("Wrong", 0.5f, 1, id: 4);
            right = Box("Right", 5, 1, id: 3);
        });
        Run(0.02f);
        // The carrier grabs the nearer wrong box (x 0.5, id 4). The socket wants id 3, so
        // TryActivate fires nothing and the box stays held.
        carrier.TryInteract();
        activator.TryActivate();
        Assert.Equal(0, activated);
        Assert.True(wrong.isPicked());

        // Drop, then swap positions so the right box (id 3) becomes the one within reach at x 0.5.
        carrier.TryInteract();
        wrong.transform.position = new Vector3(-5, 1);
        right.transform.position = new Vector3(0.5f, 1);
        carrier.TryInteract();
        activator.TryActivate();
        // A frame must run before the checks, because Unity destroys objects at the end of the
        // frame. The check uses == null, since Unity's overloaded equality treats a destroyed
        // object as null.
        Run(0.02f);
        Assert.Equal(1, activated);
        Assert.True(right == null);
        Assert.False(carrier.isDragItem());
    }

    [Fact]
    public void SwitchesWorkOnlyWhileWorkingAndTheManagerWaitsForAll()
    {
        Activator first = null, second = null;
        ActivatorManager manager = null;
        int on = 0, off = 0, all = 0;
        Load(() =>
        {
            first = Obj("First", 0, 1).AddComponent<Activator>().Set("OnActivate", Event(() => on++)).Set("OnDisactivate", Event(() => off++));
            second = Obj("Second", 1, 1).AddComponent<Activator>();
            second.isWorking = true;
            manager = Obj("Manager", 2, 1).AddComponent<ActivatorManager>().Set("toggleActivators", new[] { first, second })
                .Set("OnAllActive", Event(() => all++));
        });

        // First is not working yet, so Toggle leaves it inactive and raises no OnActivate.
        first.Toggle();
        Assert.Equal((false, 0), (first.isActive, on));
        first.SetWorking(true);
        first.Toggle();
        // With only first active, Check must not raise OnAllActive. It fires once, after second is
        // also toggled on.
        manager.Check();
        Assert.Equal((true, 1, 0), (first.isActive, on, all));
        second.Toggle();
        manager.Check();
        Assert.Equal(1, all);
        // Toggling an active switch turns it off and raises OnDisactivate once.
        first.Toggle();
        Assert.Equal((false, 1), (first.isActive, off));
    }

    [Fact]
    public void ClickerBarDrainsAndWinsPastMaxFill()
    {
        Clicker clicker = null;
        Image bar = null;
        int wins = 0;
        Load(() =>
        {
            bar = Obj("Bar", 0, 0).AddComponent<Image>();
            clicker = Obj("Clicker", 0, 0).AddComponent<Clicker>().Set("fillImage", bar).Set("maxFill", 10f)
                .Set("fillDownSpeed", 2f).Set("OnWin", Event(() => wins++));
        });

        // Fill 6 drains at 2 per second for 1 s, down to 4, which is 4 of maxFill 10, a fill
        // amount of 0.4.
        clicker.Click(6);
        Run(1);
        Assert.Equal(0.4f, bar.fillAmount, 2);
        // Adding 5 gives 9, still under 10, so no win. Adding 2 more gives 11, past the maximum,
        // so the win fires once.
        clicker.Click(5);
        Assert.Equal(0, wins);
        clicker.Click(2);
        Assert.Equal(1, wins);
        // Ten seconds at 2 per second drains any remaining fill to 0.
        Run(10);
        Assert.Equal(0, bar.fillAmount);
    }

    [Fact]
    public void TriggerFiresForThePlayerOnceUnlessInfinite()
    {
        Player player = null;
        int enters = 0, leaves = 0, infiniteEnters = 0, infiniteLeaves = 0;
        Load(() =>
        {
            player = Player(-5, 1);
            Walker(Obj("Crate", 0, 1));
            Trigger<Trigger>(Obj("Once", 0, 1)).Set("OnEnter", Event(() => enters++)).Set("OnLeave", Event(() => leaves++));
            Trigger<Trigger>(Obj("Always", 10, 1)).Set("isInfinite", true)
                .Set("OnEnter", Event(() => infiniteEnters++)).Set("OnLeave", Event(() => infiniteLeaves++));
        });

        // The player visits 0, -5, 0, 10, -5, 10. The one-shot trigger at 0 counts only the first
        // entry and no leave. The infinite one at 10 counts entries at steps four and six and the
        // leave at step five, giving (2, 1).
        foreach (float x in new[] { 0f, -5f, 0f, 10f, -5f, 10f }) Move(player, x);
        Assert.Equal((1, 0), (enters, leaves));
        Assert.Equal((2, 1), (infiniteEnters, infiniteLeaves));
    }

    [Fact]
    public void LocalMoveCarriesThePlayerWhileInside()
    {
        Player player = null;
        GameObject platform = null;
        Load(() =>
        {
            platform = Obj("Platform", 0, 1);
            Trigger<LocalMove>(platform, 1f);
            player = Player(0.5f, 1);
        });
        // The player starts inside the platform's trigger, so after one step it becomes the
        // platform's child.
        Run(0.02f);
        Assert.Same(platform.transform, player.transform.parent);
        // Moving the parent by 2 shifts the child from 0.5 to 2.5 without a physics step. Leaving
        // the trigger area unparents it.
        platform.transform.position = new Vector3(2, 1);
        Assert.Equal(2.5f, player.transform.position.x);

        Move(player, 8);
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void MovingPlatformCyclesWithPausesAndMoveToWaitsItsTurn()
    {
        MovingPlatform cycling = null, still = null;
        Transform cyclingPlatform = null, stillPlatform = null;
        Load(() =>
        {
            cyclingPlatform = Obj("Platform", 0, 0).transform;
            cycling = Obj("Mover", 0, 0).AddComponent<MovingPlatform>().Set("platformT", cyclingPlatform).Set("isStartActive", true)
                .Set("timeForSpot", 1f).Set("delayBtwSpot", 0.5f).Set("moveSpots", new[] { new Vector2(0, 0), new Vector2(4, 0) });
            stillPlatform = Obj("StillPlatform", 0, 3).transform;
            still = Obj("StillMover", 0, 3).AddComponent<MovingPlatform>().Set("platformT", stillPlatform)
                .Set("timeForSpot", 1f).Set("moveSpots", new[] { new Vector2(0, 3), new Vector2(4, 3), new Vector2(8, 3) });
        });

        // With a 1 s move time and a 0.5 s pause, the cycling platform is between spots after 1 s,
        // at x 4 by 1.6 s, still paused there at 2.0 s, and back at 0 by 3.2 s.
        Run(1);
        Assert.InRange(cyclingPlatform.position.x, 1, 3);
        Run(0.6f);
        Assert.Equal(4, cyclingPlatform.position.x, 3);
        Run(0.4f);
        Assert.Equal(4, cyclingPlatform.position.x, 3);
        Run(1.2f);
        Assert.Equal(0, cyclingPlatform.position.x, 3);

        // A MoveTo issued mid-cycle does not jump ahead: 0.2 s later the platform is still at spot
        // 0. The idle platform, given the same order, reaches x 4 within 1.1 s.
        cycling.MoveTo(1);
        Run(0.2f);
        Assert.InRange(cyclingPlatform.position.x, 0, 0.01f);
        still.MoveTo(1);
        Run(1.1f);
        Assert.Equal(4, stillPlatform.position.x, 3);

        // A second StartMoving restarts the cycle instead of running two.
        still.StartMoving();
        still.StartMoving();
        Run(1.5f);
        Assert.InRange(stillPlatform.position.x, 1, 3);
    }

    [Fact]
    public void PressurePlateActivatesAfterNeedTimeAndShowsTheWeight()
    {
        GameObject light = null, heavy = null;
        TextMeshPro text = null;
        int on = 0, off = 0;
        Load(() =>
        {
            var plate = Obj("Plate", 0, 0);
            plate.AddComponent<BoxCollider2D>().Set("size", new Vector2(4, 1)).isTrigger = true;
            var trigger = plate.AddComponent<WeightTrigger>().Set("needWeight", 3f).Set("needTime", 0.5f)
                .Set("OnActivate", Event(() => on++)).Set("OnDisactivate", Event(() => off++));
            text = plate.AddComponent<TextMeshPro>();
            plate.AddComponent<WeightWriter>().Set("weightTrigger", trigger).Set("text", text);
            light = Box("Light", 0, 5).gameObject;
            heavy = Box("Heavy", 1, 5).gameObject;
            heavy.GetComponent<Rigidbody2D>().mass = 2;
        });

        // The light box alone is under the needed weight of 3: it activates nothing, and the
        // expected single OnDisactivate shows one fires anyway.
        Move(light.transform, 0, 0.5f);
        Run(1);
        Assert.Equal((0, 1), (on, off));
        // The heavy box stays 0.4 s, leaves, and returns. A further 0.4 s is still short of the
        // 0.5 s need time, so the timer restarted; 0.2 s more crosses it.
        Move(heavy.transform, 1, 0.5f);
        Run(0.4f);
        Move(heavy.transform, 1, 5);
        Move(heavy.transform, 1, 0.5f);
        Run(0.4f);
        Assert.Equal(0, on);
        Run(0.2f);
        Assert.Equal(1, on);
        // The shown weight of 3 matches the light box's default Rigidbody2D mass of 1 plus the
        // heavy box's 2.
        Assert.Equal("Вес на плите:3 кг", text.text);
        // Lifting the heavy box drops the weight below the need, so OnDisactivate fires a second
        // time with no frame run.
        Move(heavy.transform, 1, 5);
        Assert.Equal(2, off);
    }

    [Fact]
    public void BackgroundFollowsTheCameraByParallaxAndWraps()
    {
        Transform camera = null, background = null;
        Load(() =>
        {
            camera = Obj("Camera", 0, 0).transform;
            background = Obj("Background", 0, 0).AddComponent<InfiniteBackground>().Set("cameraTransform", camera)
                .Set("parallaxFactor", 0.5f).Set("backgroundWidth", 10f).transform;
        });
        Run(0.02f);

        // With parallax 0.5, a camera at x 4 puts the background at 2. At 24 the product is 12,
        // and the expected -8 lies two widths of 10 below it.
        Move(camera, 4, 0);
        Assert.Equal(2, background.position.x);
        Move(camera, 24, 0);
        Assert.Equal(-8, background.position.x);
        Move(camera, 0, 0);
        Assert.Equal(0, background.position.x);
    }

    [Fact]
    public void DarkScreenFadesInAndTheLevelRestarts()
    {
        Player player = null;
        Image screen = null;
        int builds = 0;
        Load(() =>
        {
            // The counter sits inside the Load callback, so it counts how many times the level was
            // built.
            builds++;
            player = Player(5, 1);
            screen = Obj("DarkScreen", 0, 0).AddComponent<Image>();
            var dark = screen.gameObject.AddComponent<DarkScreen>().Set("image", screen).Set("fadeTime", 0.5f);
            Obj("GameManager", 0, 0).AddComponent<GameManager>().Set("darkScreen", dark);
            Trigger<Trigger>(Obj("Pit", 0, 1)).Set("OnEnter", Event(dark.FadeIn));
        });
        Run(0.02f);

        // Teleporting the player into the pit starts a 0.5 s fade. At 0.3 s alpha is mid-way and
        // no rebuild has happened yet.
        player.transform.position = new Vector3(0, 1);
        Run(0.3f);
        Assert.InRange(screen.color.a, 0.3f, 0.8f);
        Assert.Equal(1, builds);
        // By 0.6 s the fade has finished and the level has been rebuilt. The callback has
        // reassigned player to the new instance, which is back at its start x of 5.
        Run(0.3f);
        Assert.Equal(2, builds);
        Assert.Equal(5, player.transform.position.x);
    }
}
