/*
 * Forwards the player's actions to the interactor, inventory and attack components set in the
 * inspector, skipping any that are unassigned, and keeps a health counter.
 */
using UnityEngine;
public class Player : MonoBehaviour {
    [SerializeField]
    private InventoryManager inventoryManager;

    [SerializeField]
    private ItemInteractor itemInteractor;

    [SerializeField]
    private DragAndDropInteractor dragAndDropInteractor;

    [SerializeField]
    private AttackZone[] attackZones;

    public int health = 5;

    public void TryAction() {
        if(itemInteractor != null) {
            itemInteractor.TryInteract();
        }
    }

    public void TryInventory() {
        if(inventoryManager != null) {
            inventoryManager.ToggleInventory();
        }
    }

    public void TryDragAndDrop() {
        if(dragAndDropInteractor != null) {
            dragAndDropInteractor.TryInteract();
        }
    }

    public void TryAttack() {
        if(attackZones != null) {
            foreach(var attackZone in attackZones) {
                attackZone.Attack();
            }
        }
    }

    /// <summary>
    /// Adds the signed change to health, so damage is passed as a negative number; health has no
    /// lower or upper bound here.
    /// </summary>
    public void OnHealthChanged(int healthChange) {
        health += healthChange;
        Debug.Log("Здоровье игрока изменилось: " + healthChange.ToString());
    }
}
