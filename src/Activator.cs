/*
 * Holds an on/off state that changes only while isWorking is true, and fires the matching event on
 * each accepted request.
 */
using UnityEngine;
using UnityEngine.Events;

public class Activator : MonoBehaviour
{
    public bool isWorking;
    public bool isActive { get; private set; }

    [SerializeField] private UnityEvent OnActivate;
    [SerializeField] private UnityEvent OnDisactivate;

    public void SetWorking(bool working)
    {
        isWorking = working;
    }

    public void SetActive(bool active)
    {
        if (isWorking)
        {
            isActive = active;
            // The events fire even when the new value equals the old one, for example
            // SetActive(true) twice in a row.
            if (isActive) OnActivate.Invoke();
            else OnDisactivate.Invoke();
        }
    }
    public void Toggle() => SetActive(!isActive);
}
