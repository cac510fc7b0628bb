/*
 * Builds the inventory list UI from InventoryManager's items and fills an info panel for a chosen
 * item. UpdateItems clears all rows, resizes the list container to fit, and adds one prefab row
 * per item. Each row receives its list index and the manager, so a selection is passed back to the
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Item
{
    public int id;              // Уникальный идентификатор
    public Sprite icon;         // Иконка предмета
    public string title = "Item";      // Название предмета
    [TextArea] public string description = "About item";// Описание предмета
}


public class InventoryInterface : MonoBehaviour
{
    [SerializeField] private InventoryManager inventoryManager;
    private List<ItemInterface> itemInterfaces = new List<ItemInterface>();

    [Header("Settings")]
    [SerializeField] private GameObject itemInterfacePrefab;
    [SerializeField] private Transform itemListTransform;
    [SerializeField] private Vector2 itemsOffset;

    [Header("Info Panel")]
    [SerializeField] private Image IconImage;
    [SerializeField] private TextMeshProUGUI TitleText;
    [SerializeField] private TextMeshProUGUI DescriptionText;
    public void AddItemInterface(Item item)
    {
        ItemInterface itemInterface = Instantiate(itemInterfacePrefab, itemListTransform).GetComponent<ItemInterface>();
        if (itemInterface != null)
        {
            itemInterfaces.Add(itemInterface);
            // Rows start half an offset in and then step one offset per row; an offset of (0,-100)
            // places row 0 at (0,-50) and row 1 at (0,-150).
            itemInterface.GetComponent<RectTransform>().anchoredPosition = itemsOffset / 2 + 
                new Vector2(itemsOffset.x * (itemInterfaces.Count - 1), itemsOffset.y * (itemInterfaces.Count - 1));

            itemInterface.SetProperties(itemInterfaces.Count-1, item, inventoryManager);
        }
    }

    public void UpdateItems()
    {
        while (itemListTransform.childCount > 0)
        {
            // DestroyImmediate is required here. Destroy is deferred to the end of the frame, so
            // childCount would never drop and the loop would not end.
            DestroyImmediate(itemListTransform.GetChild(0).gameObject);
        }
        itemInterfaces.Clear();
        // The height is one offset step per item, so 3 items with an offset of -100 give a height
        // of 300.
        itemListTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, Mathf.Abs(itemsOffset.y) * inventoryManager.items.Count);
        for (int i = 0; i < inventoryManager.items.Count; i++)
        {
            AddItemInterface(inventoryManager.items[i]);
        }
    }

    #region InfoPanel

    public void SetDescriptionPanel(Item item)
    {
        IconImage.sprite = item.icon;
        IconImage.color = Color.white;
        TitleText.text = item.title;
        DescriptionText.text = item.description;
    }
    public void ClearDescriptionPanel()
    {
        IconImage.sprite = null;
        // A clear color hides the empty Image, and the white set in SetDescriptionPanel restores
        // the sprite's own colors.
        IconImage.color = Color.clear;
        TitleText.text = "";
        DescriptionText.text = "";
    }

    #endregion
}
