/*
 * Checks the player's scripts in small scenes built by Scene: walking, facing and jumping,
 * interactables in trigger range, the inventory panel, an item-gated interactable, health changes
 * and an attack on enemies. Tests call the scripts' input methods such as TryJump, TryAction,
 * TryInventory and TryAttack directly. Between calls they step 0.02 s frames with Run or Move, so
 * physics and trigger messages have caught up before each assertion.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class PlayerTests
{
    [Fact]
    public void WalksJumpsOnceFromTheGroundAndFacesTheInput()
    {
        MovementComponent movement = null;
        Load(() =>
        {
            // The ground's 40 × 1 box spans y -0.5 to 0.5. The player's 1 × 1 box at y 1 rests on
            // it, and Walker puts the ground check at y 0.5, on the ground's top edge.
            Obj("Ground", 0, 0, GroundLayer).AddComponent<BoxCollider2D>().size = new Vector2(40, 1);
            movement = Walker(Obj("Player", 0, 1));
            movement.gameObject.AddComponent<Animator>();
            movement.gameObject.AddComponent<MovementAnimator>().Set("movementComponent", movement);
        });
        var animator = movement.GetComponent<Animator>();
        var body = movement.GetComponent<Rigidbody2D>();

        // With Walker's moveSpeed of 7.5, one second of input 1 (50 frames) should give x 7.5,
        // checked to two decimals.
        movement.movementInput = 1;
        Run(1);
        Assert.Equal(7.5f, movement.transform.position.x, 2);
        Assert.True(animator.GetBool("isMove"));
        Assert.Equal(180, movement.transform.rotation.eulerAngles.y);
        movement.movementInput = -1;
        // A single frame of input -1 is expected to turn the facing back to y 0.
        Run(0.02f);
        Assert.Equal(0, movement.transform.rotation.eulerAngles.y);

        movement.movementInput = 0;
        movement.TryJump();
        Run(0.1f);
        Assert.Equal(25, body.velocity.y);
        Assert.True(animator.GetBool("isJump"));
        Assert.False(animator.GetBool("isMove"));
        movement.TryJump();
        Run(0.1f);
        Assert.Equal(25, body.velocity.y);
    }

    [Fact]
    public void UsesEveryInteractableInRangeAndShowsTheIconOnlyWhileInside()
    {
        Player player = null;
        GameObject once = null, far = null, farIcon = null;
        int onceCount = 0, infiniteCount = 0, farCount = 0;
        Load(() =>
        {
            player = Player(0, 1);
            // The player's box reaches 0.5 from x 0. A radius 0.5 trigger at x 1 is therefore 1 -
            // 0.5 = 0.5 from the box, exactly its radius, which Physics2D counts as touching. The
            // same holds at x -1, while x 6 is out of reach.
            once = Obj("Once", 1, 1, ItemLayer);
            Trigger<ActionInteractable>(once).Set("OnInteract", Event(() => onceCount++));
            Trigger<ActionInteractable>(Obj("Infinite", -1, 1, ItemLayer)).Set("isInfinity", true).Set("OnInteract", Event(() => infiniteCount++));
            far = Obj("Far", 6, 1, ItemLayer);
            // The icon is a child of Far and is built inactive, so its becoming active shows that
            // the player reached Far's trigger.
            farIcon = Obj("Icon", 6, 2, 0, far);
            farIcon.SetActive(false);
            Trigger<ActionInteractable>(far).Set("ActiveIcon", farIcon).Set("OnInteract", Event(() => farCount++));
        });
        // One frame runs, as Move does, so the triggers see the player before any action.
        Run(0.02f);

        player.TryAction();
        player.TryAction();
        // After two actions the one-shot interactable has fired once and been deactivated. The
        // isInfinity one has fired on both actions, and the far one on neither.
        Assert.Equal((1, 2, 0), (onceCount, infiniteCount, farCount));
        Assert.False(once.activeSelf);

        Move(player, 6);
        Assert.True(farIcon.activeSelf);
        // At x 10 the box is 10 - 0.5 - 6 = 3.5 from Far, past the 0.5 radius, so the contact ends
        // and the icon is expected hidden.
        Move(player, 10);
        Assert.False(farIcon.activeSelf);
    }

    [Fact]
    public void InventoryListsItemsAndShowsTheSelectedOne()
    {
        Player player = null;
        InventoryManager inventory = null;
        // Only the Gem has an icon and a description, and its Sprite instance is compared by
        // reference below.
        var gem = new Item { id = 1, icon = new Sprite(), title = "Gem", description = "Shiny." };
        Load(() => inventory = Inventory(player = Player(0, 1), new Item { id = 0, title = "Key" }, gem));
        Run(0.02f);
        inventory.AddItemById(0);
        inventory.AddItemById(1);

        // Scene.Inventory builds the panel inactive. This call is expected to show it, and the
        // second call at the end to hide it.
        player.TryInventory();
        // The panel's children in order: ItemList, Icon, Title, Description.
        var panel = Object.FindObjectsOfType<InventoryInterface>().Single().transform;
        var list = panel.GetChild(0);
        Assert.Equal(2, list.childCount);
        // The second slot is expected at (0, -150) with the itemsOffset of (0, -100) that
        // Scene.Inventory sets.
        Assert.Equal(new Vector2(0, -150), ((RectTransform)list.GetChild(1)).anchoredPosition);
        // A slot's first child is the Name object that holds the item's title text.
        Assert.Equal("Gem", list.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text);
        var title = panel.GetChild(2).GetComponent<TextMeshProUGUI>();
        // Nothing is selected yet, so the title is expected to be empty.
        Assert.Equal("", title.text);

        list.GetChild(1).GetComponent<ItemInterface>().Select();
        Assert.Equal(("Gem", "Shiny."), (title.text, panel.GetChild(3).GetComponent<TextMeshProUGUI>().text));
        Assert.Same(gem.icon, panel.GetChild(1).GetComponent<Image>().sprite);

        player.TryInventory();
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void NeedItemInteractableTakesTheItemThenFires()
    {
        Player player = null;
        InventoryManager inventory = null;
        int opened = 0;
        Load(() =>
        {
            inventory = Inventory(player = Player(0, 1), new Item { id = 0, title = "Key" });
            Trigger<NeedItemInteractable>(Obj("Door", 1, 1, ItemLayer)).Set("inventoryManager", inventory)
                .Set("OnHasNeedItem", Event(() => opened++));
        });
        Run(0.02f);

        // With the inventory still empty, the action must not fire OnHasNeedItem. Once item 0 is
        // added, the next action fires it once and the item leaves items.
        player.TryAction();
        Assert.Equal(0, opened);
        inventory.AddItemById(0);
        player.TryAction();
        Assert.Equal(1, opened);
        Assert.Empty(inventory.items);
    }

    [Fact]
    public void HealthChangesBySignedAmount()
    {
        Player player = null;
        Load(() => player = Player(0, 1));
        // The expected 4 after -2 and then +1 implies a starting health of 5.
        player.OnHealthChanged(-2);
        player.OnHealthChanged(1);
        Assert.Equal(4, player.health);
    }

    [Fact]
    public void AttackGreysTheEnemyInRangeUntilItRevives()
    {
        Player player = null;
        EnemyController near = null, far = null;
        int patrols = 0;
        Load(() =>
        {
            player = Player(0, 1);
            // The one AttackZone has radius 1.5 and is masked to enemy layer 7 (mask 128). Near,
            // at x 1, is 1 away, and Far, at x 6, is 6 away.
            player.Set("attackZones", new[] { player.gameObject.AddComponent<AttackZone>().Set("radius", 1.5f).Set("enemyLayer", (LayerMask)(1 << EnemyLayer)) });
            var zone = Zone(10, 1, 4);
            near = Enemy(Obj("Near", 1, 1), zone, null).Set("OnFinding", Event(() => patrols++));
            far = Enemy(Obj("Far", 6, 1), zone, null);
        });
        Run(0.1f);

        // Counted from the first hit, its revive is due at 1 s. The second hit lands at 0.5 s, so
        // a second revive would fall at 1.5 s, which lies between the checks at 1.1 s and 1.7 s.
        player.TryAttack();
        Run(0.5f);
        var nearColor = near.GetComponent<SpriteRenderer>();
        Assert.Equal(Color.gray, nearColor.color);
        Assert.Equal(0, near.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(Color.white, far.GetComponent<SpriteRenderer>().color);
        Assert.NotEqual(0, far.GetComponent<Rigidbody2D>().velocity.x);
        // A hit while grey schedules no second revive.
        player.TryAttack();
        Run(0.6f);
        Assert.Equal(Color.white, nearColor.color);
        int revived = patrols;
        Run(0.6f);
        Assert.Equal(revived, patrols);
    }
}
