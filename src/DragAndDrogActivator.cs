/*
 * Consumes a carried item with a matching id placed near this object, then fires OnActivate.
 */
using UnityEngine;
using UnityEngine.Events;

public class DragAndDrogActivator : MonoBehaviour
{
    [SerializeField] private int needId;
    [SerializeField] private LayerMask needLayer;

    [SerializeField] private UnityEvent OnActivate;

    [SerializeField] private bool isDestroy = true;
    [SerializeField] private float radius = 2f;

    public void TryActivate()
    {
        // OverlapCircle returns a single collider, so only that collider is tested against needId.
        var target = 
            Physics2D.OverlapCircle(transform.position, radius, needLayer)?.gameObject
                .GetComponent<DragAndDropComponent>();
        if (target != null && target.id == needId)
        {
            // Asks the holder to drop the item before it may be destroyed.
            if (target.isPicked()) target.interactor.TryDrop();
            if (isDestroy) Destroy(target.gameObject);
            OnActivate?.Invoke();
        }
    }
}
