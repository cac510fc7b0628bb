/*
 * Holds the helpers the test classes share. Load installs one build action as scene 0 and loads
 * it, and Run and RunUntil advance Engine in 0.02 s frames. The factory methods put players,
 * enemies, spawners, zones, inventories, state-machine displays and blocks together from smaller
 * helpers (Obj, Walker, Box, Carrier), assigning private fields by name through Set. Objects from
 * Engine.Prefab are handed over as prefab fields: the item slot, the found signal and the
 * spawner's enemy.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The engine's state is one scene at a time, as in Unity.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds each test's scene through the stand-in, as a level's scene would wire it, and runs frames.
/// </summary>
static class Scene
{
    /// <summary>
    /// Masks are 1 shifted by the layer: ItemLayer 6 gives 64 and EnemyLayer 7 gives 128. This
    /// matches Physics2D's test of mask &amp; (1 &lt;&lt; layer).
    /// </summary>
    public const int GroundLayer = 3, ItemLayer = 6, EnemyLayer = 7;
    /// <summary>
    /// These are shared instances, so tests can tell which sprite a state shows by comparing
    /// references.
    /// </summary>
    public static readonly Sprite ActiveSprite = new Sprite(), InactiveSprite = new Sprite();

    /// <summary>
    /// Replaces the whole scene list with this single action, so index 0 is the calling test's
    /// build.
    /// </summary>
    public static void Load(Action build)
    {
        Engine.Scenes.Clear();
        Engine.Scenes.Add(build);
        Engine.Load(0);
    }

    public static void Run(float seconds)
    {
        // Math.Round turns float quotients that may miss a whole number into frame counts:
        // Run(0.1f) steps 5 frames and Run(4.9f) steps 245.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Engine.Step(0.02f);
    }

    /// <summary>Runs frames until the condition holds, for at most seconds; says whether it held.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 10f)
    {
        // The condition is checked before each step, so one that already holds returns true with
        // no frame run. With the default 10 s, about 500 frames run at most, and the condition is
        // checked once more after the last.
        for (int i = 0; i < seconds / 0.02f; i++)
        {
            if (condition()) return true;
            Engine.Step(0.02f);
        }
        return condition();
    }

    public static GameObject Obj(string name, float x, float y, int layer = 0, GameObject parent = null)
    {
        var obj = new GameObject(name) { layer = layer };
        obj.transform.parent = parent?.transform;
        obj.transform.position = new Vector3(x, y);
        return obj;
    }

    public static T Trigger<T>(GameObject obj, float radius = 0.5f) where T : Component
    {
        // Marking it a trigger makes Physics2D.Step report overlaps with it, since a pair is only
        // reported when at least one side is a trigger.
        obj.AddComponent<CircleCollider2D>().Set("radius", radius).isTrigger = true;
        return obj.AddComponent<T>();
    }

    public static UnityEvent Event(UnityAction action)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(action);
        return unityEvent;
    }

    /// <summary>A body with a collider and a MovementComponent that checks for ground under it.</summary>
    public static MovementComponent Walker(GameObject body, float speed = 7.5f)
    {
        // This is a default 1 × 1 box, so the ground check 0.5 below the center lies on the body's
        // bottom edge.
        body.AddComponent<BoxCollider2D>();
        var groundCheck = Obj("GroundCheck", body.transform.position.x, body.transform.position.y - 0.5f, 0, body);
        // The ground mask is GroundLayer alone: 1 << 3 = 8.
        return body.AddComponent<MovementComponent>().Set("moveSpeed", speed)
            .Set("groundLayer", (LayerMask)(1 << GroundLayer)).Set("groundCheckSpot", groundCheck.transform);
    }

    /// <summary>Sets the position and runs a frame, so that triggers see the move.</summary>
    public static void Move(Component body, float x, float y = 1)
    {
        body.transform.position = new Vector3(x, y);
        Run(0.02f);
    }

    /// <summary>A walking player that uses what lies on the item layer.</summary>
    public static Player Player(float x, float y)
    {
        var body = Walker(Obj("Player", x, y)).gameObject;
        var interactor = body.AddComponent<ItemInteractor>();
        // Interactions are limited to the item layer: 1 << 6 = 64.
        interactor.interactableLayer = 1 << ItemLayer;
        return body.AddComponent<Player>().Set("itemInteractor", interactor);
    }

    public static InventoryManager Inventory(Player player, params Item[] itemList)
    {
        var owner = player.gameObject;
        // The slot template has a RectTransform, an Image for the icon, and a child Name carrying
        // the title text.
        var slot = Engine.Prefab("ItemSlot");
        slot.AddComponent<RectTransform>();
        slot.AddComponent<ItemInterface>().Set("iconImage", slot.AddComponent<Image>())
            .Set("nameText", Obj("Name", 0, 0, 0, slot).AddComponent<TextMeshProUGUI>());

        var inventory = owner.AddComponent<InventoryManager>().Set("itemList", itemList);
        var panel = Obj("InventoryPanel", 0, 0);
        // Children in order: ItemList, Icon, Title, Description.
        var list = Obj("ItemList", 0, 0, 0, panel).AddComponent<RectTransform>();
        inventory.Set("inventoryInterface", panel.AddComponent<InventoryInterface>().Set("inventoryManager", inventory)
            .Set("itemInterfacePrefab", slot).Set("itemListTransform", list).Set("itemsOffset", new Vector2(0, -100))
            .Set("IconImage", Obj("Icon", 0, 0, 0, panel).AddComponent<Image>())
            .Set("TitleText", Obj("Title", 0, 0, 0, panel).AddComponent<TextMeshProUGUI>())
            .Set("DescriptionText", Obj("Description", 0, 0, 0, panel).AddComponent<TextMeshProUGUI>()));
        // The panel starts hidden, and PlayerTests expects TryInventory to show it.
        panel.SetActive(false);
        // The player and the returned value refer to the same InventoryManager.
        player.Set("inventoryManager", inventory);
        return inventory;
    }

    /// <summary>
    /// needId 0 equals the id that Battery leaves on its box.
    /// </summary>
    public static DragAndDropInteractor Carrier(GameObject body, int needId = 0) =>
        body.AddComponent<DragAndDropInteractor>().Set("interactableLayer", (LayerMask)(1 << ItemLayer)).Set("needId", needId);

    public static DragAndDropComponent Box(string name, float x, float y, int id = 0)
    {
        var box = Obj(name, x, y, ItemLayer);
        // This is a 0.5 × 0.5 box on the item layer, the layer that Carrier, Zone and Spawner are
        // masked to.
        box.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        var component = box.AddComponent<DragAndDropComponent>();
        component.id = id;
        return component;
    }

    public static GameObject Battery(float x, float y)
    {
        var battery = Box("Battery", x, y).gameObject;
        battery.AddComponent<EnergyBattery>();
        return battery;
    }

    public static LocationZone Zone(float x, float y, float width)
    {
        // zoneSize is the given width by 4, so Zone(14, 1, 10) gives a 10 × 4 size at (14, 1).
        var zone = Obj("Zone", x, y).AddComponent<LocationZone>().Set("InteractionsLayer", (LayerMask)(1 << ItemLayer));
        zone.zoneSize = new Vector2(width, 4);
        return zone;
    }

    /// <summary>An enemy that patrols between x - 2 and x + 2; also the spawner's prefab.</summary>
    public static EnemyController Enemy(GameObject enemy, LocationZone zone, EnemySpawner spawner)
    {
        enemy.layer = EnemyLayer;
        var signal = Engine.Prefab("FoundSignal");
        signal.AddComponent<SpriteRenderer>();
        // For example, an enemy at x 14 gets patrol points at 12 and 16.
        float x = enemy.transform.position.x, y = enemy.transform.position.y;
        // The enemy walks at 3 units per second and carries on the item layer with a 1 s
        // reactivateTime. spawner may be null for enemies tied to none.
        return enemy.AddComponent<EnemyController>().Set("movementComponent", Walker(enemy, 3f))
            .Set("spriteRenderer", enemy.AddComponent<SpriteRenderer>()).Set("interactor", Carrier(enemy))
            .Set("locationZone", zone).Set("spawner", spawner).Set("reactivateTime", 1f)
            .Set("PatrolPath", new[] { new Vector3(x - 2, y), new Vector3(x + 2, y) }).Set("FoundSignalEffectPrefab", signal);
    }

    public static EnemySpawner Spawner(float x, float y, LocationZone zone)
    {
        var spawner = Obj("Spawner", x, y).AddComponent<EnemySpawner>();
        // The prefab is a full enemy made by Enemy that refers back to this spawner and zone.
        var prefab = Engine.Prefab("Enemy");
        Enemy(prefab, zone, spawner);
        // EnemyCreatingTime of 1 s is the delay that EnemyTests brackets with runs of 0.9 s and
        // 1.1 s.
        return spawner.Set("EnemyPrefab", prefab).Set("BatteryLayer", (LayerMask)(1 << ItemLayer))
            .Set("EnemyCreatingTime", 1f).Set("locationZone", zone);
    }

    /// <summary>A machine display with one state visual, each with one transition label, per state.</summary>
    public static SM_Visual Visual(int stateCount)
    {
        // State i sits at (i, 5) under Visual, with its label at (i, 4) under the state. So
        // visual.transform.GetChild(i) is state i, and its GetChild(0) is the label.
        var visual = Obj("Visual", 0, 5);
        var states = new SM_StateVisual[stateCount];
        for (int i = 0; i < stateCount; i++)
        {
            var state = Obj("State" + i, i, 5, 0, visual);
            var label = Obj("Transition", i, 4, 0, state).AddComponent<SM_TransitionVisual>();
            label.titleTMPro = label.gameObject.AddComponent<TextMeshPro>();
            states[i] = state.AddComponent<SM_StateVisual>().Set("titleTMPro", state.AddComponent<TextMeshPro>())
                .Set("spriteRenderer", state.AddComponent<SpriteRenderer>()).Set("transitionVisuals", new[] { label })
                .Set("activeSprite", ActiveSprite).Set("disactiveSprite", InactiveSprite);
        }
        return visual.AddComponent<SM_Visual>().Set("stateBlockVisuals", states);
    }

    public static StateBlock Block(string title, float x, float y, UnityAction action = null)
    {
        // A block is a Box named after its title, on the item layer where a Carrier reaches it.
        // When no action is passed, ?? supplies an empty one, so the event always has a listener.
        var box = Box(title, x, y);
        var block = box.gameObject.AddComponent<StateBlock>().Set("stateTitle", box.gameObject.AddComponent<TextMeshPro>())
            .Set("rb", box.GetComponent<Rigidbody2D>()).Set("dragAndDrop", box).Set("OnBlockActive", Event(action ?? (() => { })));
        block.title = title;
        return block;
    }
}
