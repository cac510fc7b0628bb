using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class DragAndDropComponent : MonoBehaviour
{
    public bool isPickable = true;
    public int id;
    public DragAndDropInteractor interactor;
    Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();        
    }

    public void PickUp(DragAndDropInteractor interactor)
    {
        // check if it can be picked up
        if (isPickable)
        {
            // Kinematic so physics stops moving it while it rides along as a child of the
            // interactor.
            rb.isKinematic = true;
            
            this.interactor = interactor;
            
            transform.position = interactor.transform.position;
            transform.parent = interactor.transform;
        }
    }
    public void Drop()
    {
        // check if object is being picked up
        if (interactor != null)
        {
            // Physics is restored only after unparenting, so the object falls from where it was
            // released.
            transform.parent = null;
            interactor = null;

            rb.isKinematic = false;
        }
    }

    public bool isPicked()
    {
        // Holding is tracked only through the interactor reference.
        return interactor != null;
    }
}
