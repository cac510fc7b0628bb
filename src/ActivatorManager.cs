/*
 * Fires OnAllActive when every listed Activator reports isActive. Nothing here polls; the check
 * runs only when Check is invoked.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActivatorManager : MonoBehaviour
{
    [SerializeField] Activator[] toggleActivators;
    [SerializeField] UnityEvent OnAllActive;

    public void Check()
    {
        // An empty array leaves this true, so the event fires.
        bool allActive = true;
        foreach (Activator activator in toggleActivators)
        {
            if (!activator.isActive)
            {
                allActive = false;
                break;
            }
        }
        if (allActive) OnAllActive.Invoke();
    }
}
