/*
 * Opens and closes an animated door as qualifying bodies enter and leave its trigger, unless the
 * door is locked. The lock also drives an optional icon. isOnlyPlayer decides whether only a
 * Player counts or any MovementComponent does.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    [SerializeField] Animator animator;
    public bool isOpen { get; private set; }

    [Header("Setting")]
    [SerializeField] bool isLock;
    [SerializeField] bool isOnlyPlayer;
    [SerializeField] GameObject LockIcon;

    private void Start()
    {
        if (LockIcon != null) 
        {
            LockIcon.SetActive(isLock);
        }
    }

    public void SetOpen(bool isOpened)
    {
        // A locked door ignores both open and close requests, so it keeps whatever state it had
        // when it was locked.
        if (isLock) return;
        isOpen = isOpened;
        animator.SetBool("isOpen", isOpen);
    }

    public void SetLock(bool isLocked)
    {
        isLock = isLocked;
        if (LockIcon != null)
        {
            LockIcon.SetActive(isLock);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if ((isOnlyPlayer && collision.GetComponent<Player>() != null) ||
            (!isOnlyPlayer && collision.GetComponent<MovementComponent>() != null))
        {
            SetOpen(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if ((isOnlyPlayer && collision.GetComponent<Player>() != null) ||
            (!isOnlyPlayer && collision.GetComponent<MovementComponent>() != null))
        {
            // Any qualifying exit closes the door, even while another qualifying body is still
            // inside.
            SetOpen(false);
        }
    }
}
