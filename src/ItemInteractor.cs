/*
 * Calls Interact on every IInteractable whose collider lies within a circle on the chosen layers,
 * not only on the nearest one.
 */
using UnityEngine;

public class ItemInteractor : MonoBehaviour
{
    [Header("Interaction Settings")]
    public float interactionRange = 1.5f;
    public LayerMask interactableLayer;

    public void TryInteract()
    {
        var interactables = Physics2D.OverlapCircleAll(transform.position, interactionRange, interactableLayer);

        foreach (var collider in interactables)
        {
            // An object with several colliders in range is interacted with once for each of those
            // colliders.
            var interactable = collider.GetComponent<IInteractable>();
            if (interactable != null)
            {
                interactable.Interact();
            }
        }

        Debug.Log($"Interactables count: {interactables.Length}");
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, interactionRange);
    }
}
