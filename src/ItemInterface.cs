/*
 * One inventory row: it shows an item's icon and title and, when selected, passes its list index
 * to InventoryManager.SelectItem.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemInterface : MonoBehaviour
{
    [SerializeField] private Image iconImage;
    [SerializeField] private TextMeshProUGUI nameText;

    private InventoryManager inventoryManager;
    private int id;

    public void SetProperties(int id, Item item, InventoryManager manager)
    {
        // This index is the row's position in the list, not Item.id.
        this.id = id;
        iconImage.sprite = item.icon;
        nameText.text = item.title;
        this.inventoryManager = manager;
    }

    public void Select()
    {
        inventoryManager.SelectItem(id);
    }
}
