/*
 * Keeps a list of held items and drives an inventory interface from it: ids index a serialized
 * item catalog for adding and removing, and toggling the panel refreshes the interface and
 * notifies listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    [SerializeField] private Item[] itemList;

    [SerializeField] private InventoryInterface inventoryInterface;

    public List<Item> items = new List<Item>();

    private int selectedItemId;

    public static Action<bool> OnHidePanel;

    void Start()
    {
        
        foreach (Item item in items){
            inventoryInterface.AddItemInterface(item);
        }

        inventoryInterface.UpdateItems();

    }



    /// <summary>
    /// The id here indexes the held items list by position, not the catalog, so it must be below
    /// items.Count.
    /// </summary>
    public void SelectItem(int id){
        selectedItemId = id;
        inventoryInterface.SetDescriptionPanel(items[selectedItemId]);
    }

    public void AddItem(Item item)
    {
        items.Add(item);
    }

    public void AddItemById(int id)
    {
        AddItem(itemList[id]);
    }

    public void RemoveItem(Item item)
    {
        items.Remove(item);
    }

    public void RemoveItemById(int id)
    {
        RemoveItem(itemList[id]);
    }

    /// <summary>
    /// Matches on each item's own id field rather than its position in either list.
    /// </summary>
    public bool CheckItem(int id)
    {
        foreach (Item item in items)
        {
            if (item.id == id) return true;
        }
        return false;
    }

    public void ToggleInventory()
    {
        // Sends the visibility before it flips, so listeners get true when the panel is about to
        // close.
        OnHidePanel?.Invoke(inventoryInterface.gameObject.activeSelf);
        inventoryInterface.ClearDescriptionPanel();
        inventoryInterface.UpdateItems();
        inventoryInterface.gameObject.SetActive(!inventoryInterface.gameObject.activeSelf);
    }
}
