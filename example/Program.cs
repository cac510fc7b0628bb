// The start: plays Unity's part for one small level. It builds the level in code with the game's
// own scripts, wired as its scene would be, loads it as build index 0, and takes each line of
// standard input as the player's keys, running half a second of frames after each.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Layer indices; the masks below are built as 1 &lt;&lt; layer, so GroundLayer gives 8,
    /// InteractableLayer gives 64 and EnemyLayer gives 128.
    /// </summary>
    private const int GroundLayer = 3, InteractableLayer = 6, EnemyLayer = 7;
    /// <summary>
    /// Printed once at start and again whenever Command rejects a line, in which case no frames run
    /// for that line.
    /// </summary>
    private const string Commands = "commands: left, right, stop, jump, use, inventory, drag, attack, select N, wait, quit";

    /// <summary>
    /// BuildLevel fills these statics while Engine.Load runs it, and Command and Status read them,
    /// so Main has to load the level before it reads any input.
    /// </summary>
    private static Player player;
    private static InventoryManager inventory;
    private static GameObject inventoryPanel, lockIcon;
    private static Transform itemList;
    private static TextMeshProUGUI infoTitle;
    private static DoorScript door;

    public static void Main()
    {
        Engine.Scenes.Add(BuildLevel);
        Engine.Load(0);
        Console.WriteLine(Commands);
        string line;
        // Stops at end of input or at a line that is exactly quit once trimmed; a line such as
        // quit now reaches Command and is rejected.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Splitting drops empty entries, so extra spaces do no harm, and a blank line gives no
            // words, which Command rejects.
            if (!Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Console.WriteLine(Commands);
                continue;
            }
            // 25 frames of 0.02 seconds make the half second. Jump, use and the other actions are
            // single calls, while left and right leave movementInput set, and nothing here resets
            // it between lines.
            for (int i = 0; i < 25; i++) Engine.Step(0.02f);
            Console.WriteLine(Status());
        }
    }

    private static bool Command(string[] words)
    {
        var movement = player.GetComponent<MovementComponent>();
        // One word is matched as it stands, and two words become the first word plus " N", so
        // select 2 matches select N and left 3 matches nothing. Three or more words give an empty
        // key and fall to default.
        switch (words.Length == 1 ? words[0] : words.Length == 2 ? words[0] + " N" : "")
        {
            case "left": movement.movementInput = -1; break;
            case "right": movement.movementInput = 1; break;
            case "stop": movement.movementInput = 0; break;
            case "jump": movement.TryJump(); break;
            case "use": player.TryAction(); break;
            case "inventory": player.TryInventory(); break;
            case "drag": player.TryDragAndDrop(); break;
            case "attack": player.TryAttack(); break;
            case "wait": break;
            // Slots are numbered from 1 in itemList's child order, so select 1 picks GetChild(0).
            // A non-number, or a value outside 1 to childCount, fails the guard and the line is
            // rejected.
            case "select N" when int.TryParse(words[1], out int n) && n >= 1 && n <= itemList.childCount:
                itemList.GetChild(n - 1).GetComponent<ItemInterface>().Select();
                break;
            default: return false;
        }
        return true;
    }

    private static string Status()
    {
        string items = string.Join(", ", inventory.items.Select(item => item.title));
        // The selected item is reported only while the panel is shown and the info title has text.
        string info = inventoryPanel.activeSelf && !string.IsNullOrEmpty(infoTitle.text) ? $", selected {infoTitle.text}" : "";
        string enemies = string.Join("; ", UnityEngine.Object.FindObjectsOfType<EnemyController>().Select(enemy =>
            $"{enemy.name} {(Vector2)enemy.transform.position} {(enemy.GetComponent<SpriteRenderer>().color.Equals(Color.gray) ? "grey" : "white")}"));
        return $"player {(Vector2)player.transform.position} | inventory [{items}] {(inventoryPanel.activeSelf ? "shown" : "hidden")}{info}" +
            $" | door {(door.isOpen ? "open" : "closed")}, {(lockIcon.activeSelf ? "locked" : "unlocked")} | {enemies}";
    }

    /// <summary>
    /// Runs inside Engine.Load while building is set, so every Set call fills its field before any
    /// Awake or OnEnable. Along x: the ground is 60 wide and centred on 10, the player is at 0, the
    /// key at 4, the door lock at 7.5 and the door at 9. The enemies are at 14 and patrol from 12
    /// to 16, the battery is at 18 and the spawner at 20.
    /// </summary>
    private static void BuildLevel()
    {
        var ground = Place(new GameObject("Ground"), 10, 0, GroundLayer);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(60, 1);

        var playerObject = Place(new GameObject("Player"), 0, 1, 0);
        var movement = Walker(playerObject, 7.5f);
        playerObject.AddComponent<MovementAnimator>().Set("movementComponent", movement);
        playerObject.AddComponent<Animator>();
        var itemInteractor = playerObject.AddComponent<ItemInteractor>();
        itemInteractor.interactableLayer = 1 << InteractableLayer;
        // The key item has id 0, which is the id that the key's OnInteract adds and that the door
        // lock's needItemId asks for.
        inventory = playerObject.AddComponent<InventoryManager>()
            .Set("itemList", new[] { new Item { id = 0, icon = new Sprite(), title = "Key", description = "Opens the door." } });
        // BuildInventoryPanel reads the static inventory, so inventory has to be assigned on the
        // line above first.
        inventory.Set("inventoryInterface", BuildInventoryPanel());
        // The attack zone sits on the player's own object and reaches colliders on layer 7 within
        // 1.5 units.
        player = playerObject.AddComponent<Player>().Set("inventoryManager", inventory).Set("itemInteractor", itemInteractor)
            .Set("dragAndDropInteractor", Dragger(playerObject))
            .Set("attackZones", new[] { playerObject.AddComponent<AttackZone>().Set("radius", 1.5f).Set("enemyLayer", (LayerMask)(1 << EnemyLayer)) });

        var key = Place(new GameObject("Key"), 4, 1, InteractableLayer);
        key.AddComponent<CircleCollider2D>().isTrigger = true;
        // Child keeps the new object's world position at the origin, so Place then moves the icon
        // one unit above the key; the icon starts inactive.
        var keyIcon = Place(Child(key, "ActiveIcon"), 4, 2, 0);
        keyIcon.AddComponent<SpriteRenderer>();
        keyIcon.SetActive(false);
        key.AddComponent<ActionInteractable>().Set("ActiveIcon", keyIcon).Set("OnInteract", Event(() => inventory.AddItemById(0)));

        var doorObject = Place(new GameObject("Door"), 9, 1, 0);
        doorObject.AddComponent<BoxCollider2D>().isTrigger = true;
        // The lock icon starts active, and Status reports its activeSelf as locked or unlocked.
        lockIcon = Place(Child(doorObject, "LockIcon"), 9, 2.5f, 0);
        lockIcon.AddComponent<SpriteRenderer>();
        door = doorObject.AddComponent<DoorScript>().Set("animator", doorObject.AddComponent<Animator>()).Set("isLock", true).Set("LockIcon", lockIcon);
        // The lock the player uses sits at 7.5 on the interactable layer, apart from the door
        // itself, which is on layer 0.
        var doorLock = Place(new GameObject("DoorLock"), 7.5f, 1, InteractableLayer);
        doorLock.AddComponent<CircleCollider2D>().isTrigger = true;
        doorLock.AddComponent<NeedItemInteractable>().Set("inventoryManager", inventory).Set("needItemId", 0)
            .Set("OnHasNeedItem", Event(() => { door.SetLock(false); door.SetOpen(true); }));

        // A solid half-unit box rather than a trigger; the zone and the spawner below are given
        // the same interactable mask, 64.
        var battery = Place(new GameObject("Battery"), 18, 1, InteractableLayer);
        battery.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        battery.AddComponent<DragAndDropComponent>();
        battery.AddComponent<EnergyBattery>();

        var zone = Place(new GameObject("EnemyZone"), 14, 1, 0).AddComponent<LocationZone>().Set("InteractionsLayer", (LayerMask)(1 << InteractableLayer));
        zone.zoneSize = new Vector2(10, 4);
        // Prefab objects are outside the scene, and Instantiate gives live copies whose names end
        // in (Clone).
        var signal = Engine.Prefab("FoundSignal");
        signal.AddComponent<SpriteRenderer>();
        var spawner = Place(new GameObject("Spawner"), 20, 1, 0).AddComponent<EnemySpawner>();
        // The same Enemy setup is applied to the prefab and to the scene enemy, so spawned copies
        // are wired like the first enemy, but their names in Status carry (Clone).
        var enemyPrefab = Engine.Prefab("Enemy");
        Enemy(enemyPrefab, spawner, zone, signal);
        spawner.Set("EnemyPrefab", enemyPrefab).Set("BatteryLayer", (LayerMask)(1 << InteractableLayer))
            .Set("EnemyCreatingTime", 2f).Set("locationZone", zone);
        Enemy(new GameObject("Enemy"), spawner, zone, signal);
    }

    private static InventoryInterface BuildInventoryPanel()
    {
        // Adding the RectTransform replaces the slot's Transform, and the Name child is made
        // afterwards, so it hangs under the RectTransform.
        var slot = Engine.Prefab("ItemSlot");
        slot.AddComponent<RectTransform>();
        slot.AddComponent<ItemInterface>().Set("iconImage", slot.AddComponent<Image>())
            .Set("nameText", Child(slot, "Name").AddComponent<TextMeshProUGUI>());

        inventoryPanel = new GameObject("InventoryPanel");
        inventoryPanel.AddComponent<RectTransform>();
        itemList = Child(inventoryPanel, "ItemList").AddComponent<RectTransform>();
        infoTitle = Child(inventoryPanel, "Title").AddComponent<TextMeshProUGUI>();
        var panel = inventoryPanel.AddComponent<InventoryInterface>().Set("inventoryManager", inventory)
            .Set("itemInterfacePrefab", slot).Set("itemListTransform", itemList).Set("itemsOffset", new Vector2(0, -100))
            .Set("IconImage", Child(inventoryPanel, "Icon").AddComponent<Image>()).Set("TitleText", infoTitle)
            .Set("DescriptionText", Child(inventoryPanel, "Description").AddComponent<TextMeshProUGUI>());
        // The panel starts hidden. While building, SetActive sends nothing, and the refresh after
        // the build skips inactive objects, so the panel's scripts get no Awake or OnEnable until
        // it is shown.
        inventoryPanel.SetActive(false);
        return panel;
    }

    /// <summary>The enemy, once in the scene and once as the spawner's prefab.</summary>
    private static void Enemy(GameObject enemy, EnemySpawner spawner, LocationZone zone, GameObject signal)
    {
        // Place is evaluated before the Walker argument, so the ground-check child takes the
        // enemy's x.
        Place(enemy, 14, 1, EnemyLayer).AddComponent<EnemyController>().Set("movementComponent", Walker(enemy, 3f))
            .Set("spriteRenderer", enemy.AddComponent<SpriteRenderer>()).Set("interactor", Dragger(enemy))
            .Set("locationZone", zone).Set("spawner", spawner).Set("isActivateSpawner", true)
            .Set("PatrolPath", new[] { new Vector3(12, 1), new Vector3(16, 1) }).Set("FoundSignalEffectPrefab", signal);
    }

    /// <summary>
    /// The ground-check child goes at the body's current x and at y 0.5, so the body has to be
    /// placed first; with the body at y 1, that is half a unit below it.
    /// </summary>
    private static MovementComponent Walker(GameObject body, float speed)
    {
        body.AddComponent<BoxCollider2D>();
        return body.AddComponent<MovementComponent>().Set("moveSpeed", speed).Set("groundLayer", (LayerMask)(1 << GroundLayer))
            .Set("groundCheckSpot", Place(Child(body, "GroundCheck"), body.transform.position.x, 0.5f, 0).transform);
    }

    private static DragAndDropInteractor Dragger(GameObject body) =>
        body.AddComponent<DragAndDropInteractor>().Set("interactableLayer", (LayerMask)(1 << InteractableLayer));

    private static GameObject Place(GameObject obj, float x, float y, int layer)
    {
        obj.transform.position = new Vector3(x, y);
        obj.layer = layer;
        return obj;
    }

    /// <summary>
    /// The parent setter keeps world position, so the new child stays at the origin until Place
    /// moves it.
    /// </summary>
    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static UnityEvent Event(UnityAction action)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(action);
        return unityEvent;
    }
}
