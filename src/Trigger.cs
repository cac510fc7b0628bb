/*
 * Fires events when a Player enters or leaves its trigger. Unless isInfinite is set, only the
 * first such event fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class Trigger : MonoBehaviour
{
    public bool isInZone;
    [SerializeField] private bool isInfinite;
    [SerializeField] private UnityEvent OnEnter;
    [SerializeField] private UnityEvent OnLeave;

    bool isEnd;

    private void EnterZone()
    {
        if (!isEnd) 
        {
            isInZone = true;
            // After a one-shot enter, the matching leave is ignored, so isInZone stays true and
            // OnLeave never fires.
            isEnd = !isInfinite;
            OnEnter?.Invoke();
        }
    }

    private void LeaveZone()
    {
        if (!isEnd)
        {
            isInZone = false;
            isEnd = !isInfinite;
            OnLeave?.Invoke();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            EnterZone();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            LeaveZone();
        }
    }
}
