/*
 * Runs a configured event when something interacts with it, either once or repeatedly, and shows
 * an icon while a Player is inside its trigger. ItemInteractor calls Interact through
 * IInteractable. After a single use the whole object is deactivated.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActionInteractable : MonoBehaviour, IInteractable
{
    [SerializeField] private UnityEvent OnInteract;
    [SerializeField] GameObject ActiveIcon;
    public bool isActive;
    public bool isUsed;

    [SerializeField] private bool isInfinity;

    public void Interact()
    {
        if (!isUsed)
        {
            OnInteract?.Invoke();
            // With isInfinity set, isUsed stays false, so the object stays active and can fire
            // again.
            isUsed = !isInfinity;
            gameObject.SetActive(!isUsed);
        }
    }

    public void SetActivityItem(bool activity)
    {
        isActive = activity;
        if (ActiveIcon)
        {
            ActiveIcon.SetActive(isActive);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.GetComponent<Player>())
        {
            SetActivityItem(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Player>())
        {
            SetActivityItem(false);
        }
    }
}
