/*
 * On interact, fires OnHasNeedItem if the inventory holds the required id, optionally removing
 * that item first.
 */
using UnityEngine;
using UnityEngine.Events;

public class NeedItemInteractable : MonoBehaviour, IInteractable
{
    [SerializeField] private InventoryManager inventoryManager;
    [SerializeField] private int needItemId;
    [SerializeField] private bool isRemoveItem = true;
    [SerializeField] private UnityEvent OnHasNeedItem;
    public void Interact()
    {
        if (inventoryManager.CheckItem(needItemId))
        {
            // Removal runs before the event, so listeners find the item already gone.
            if(isRemoveItem) inventoryManager.RemoveItemById(needItemId);
            OnHasNeedItem.Invoke();
        }
    }
}
