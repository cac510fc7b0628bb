/*
 * Lets an object pick up and carry one DragAndDropComponent at a time, searching a circle offset
 * from its own position. TryInteract switches between TryDrag and TryDrop. The held reference is
 * the only state, and a drop clears it. While an item is carried, its rotation is reset every
 * frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class DragAndDropInteractor : MonoBehaviour
{
    [Header("Interaction Settings")]
    [SerializeField] int needId;
    [SerializeField] private LayerMask interactableLayer;
    [SerializeField] private float interactionRange = 1.5f;
    [SerializeField] private Vector2 SetPointOffset = Vector2.zero;

    [SerializeField] private UnityEvent OnDrag;
    [SerializeField] private UnityEvent OnDrop;

    [SerializeField] private MovementAnimator movementAnimator;

    private DragAndDropComponent draggedInteractable;

    public bool isDragItem()
    {
        return draggedInteractable != null;
    }

    public void TryInteract()
    {
        if (!isDragItem()) TryDrag();
        else TryDrop();
    }

    public Vector2 GetZoneOffset()
    {
        return new Vector2(transform.position.x, transform.position.y) + SetPointOffset;
    }
    public void TryDrag()
    {
        var interactables = Physics2D.OverlapCircleAll(GetZoneOffset(), interactionRange, interactableLayer);

        foreach (var collider in interactables)
        {
            var interactable = collider.GetComponent<DragAndDropComponent>();
            
            if(interactable != null)
            {
                // A needId of 0 accepts any id; any other value allows only the matching id to be
                // picked.
                if (needId != 0 && needId != interactable.id) continue;
                
                if (interactable.isPickable)
                {
                    // If another holder already has the item, that holder is asked to drop it and
                    // the loop stops without picking it up, so a second TryDrag is needed to grab
                    // it.
                    if (interactable.isPicked())
                    {
                        interactable.interactor.TryDrop();
                        break;
                    }
                    Debug.Log("Drag");
                    // The reference is stored before OnDrag and PickUp run, so isDragItem already
                    // returns true while they execute.
                    draggedInteractable = interactable;
                    OnDrag.Invoke();
                    draggedInteractable.PickUp(this);

                    break;
                }
            }
        }
    }

    private void Update()
    {
        if (draggedInteractable != null)
        {
           
            // Forces zero rotation on the held item each frame.
            draggedInteractable.transform.rotation = Quaternion.identity;

        }
    }
    public void TryDrop()
    {
        if (draggedInteractable != null)
        {
            draggedInteractable.Drop();
            OnDrop.Invoke();
            draggedInteractable = null;
        }
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(GetZoneOffset(), interactionRange);
    }
}
