/*
 * Moves a 2D rigidbody horizontally from an externally set input and jumps it with an impulse;
 * TryJump only raises a flag when grounded, and the next physics step applies the jump and then
 * re-checks ground contact.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MovementComponent : MonoBehaviour
{
    [Header("Movement Settings")]
    [SerializeField] private float moveSpeed = 7.5f;
    [SerializeField] private float jumpForce = 25f;

    [Header("Ground Checking")]
    [SerializeField] private LayerMask groundLayer = 5;
    [SerializeField] private float groundCheckDistance = 0.1f;

    Rigidbody2D rb;
    public float movementInput;

    [SerializeField] private Transform groundCheckSpot;

    public bool isGrounded;
    public bool justJumped;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        Move();
        CheckGrounded();
    }

    private void Move()
    {
        // Overwrites horizontal velocity each step but keeps vertical velocity, so gravity and
        // jumps still act; e.g. input 1 with the default speed gives 7.5 units per second.
        rb.velocity = new Vector2(movementInput * moveSpeed, rb.velocity.y);

        if (justJumped) {
            justJumped = false;
            rb.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
        }
        
    }

    public void TryJump()
    {
        // isGrounded reflects the last physics step, since CheckGrounded runs after Move in
        // FixedUpdate.
        if (isGrounded)
        {
            justJumped = true;
        }
    }

    private void CheckGrounded()
    {
        // OverlapCircle checks for a collider, then outputs true or false if there is at least one
        isGrounded = Physics2D.OverlapCircle(groundCheckSpot.position, groundCheckDistance, groundLayer);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(groundCheckSpot.position, groundCheckDistance);
    }

}
