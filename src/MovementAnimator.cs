/*
 * Copies a MovementComponent's input and grounded state into Animator bools and turns the moving
 * object to face its input direction.
 */
using UnityEngine;

public class MovementAnimator : MonoBehaviour
{
    Animator animator;

    [SerializeField] private MovementComponent movementComponent;
    [SerializeField] private bool isRotate = true;
    private void Start()
    {
        // The Animator must be on this same object.
        animator = GetComponent<Animator>();
    }

    #region isMethods

    public bool isLookRight()
    {
        return movementComponent.movementInput > 0;
    }

    public bool isLookLeft()
    {
        return movementComponent.movementInput < 0;
    }
    #endregion
    private void Update()
    {
        if (movementComponent != null)
        {
            animator.SetBool("isMove",movementComponent.movementInput != 0);
            // Right input turns the object 180 degrees on Y and left input resets its rotation;
            // zero input keeps the last facing.
            if (isLookRight())
            {
                movementComponent.transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else if (isLookLeft())
            {
                movementComponent.transform.rotation = Quaternion.identity;
                
            }
            animator.SetBool("isJump", !movementComponent.isGrounded);
        }
    }
}
