/*
 * Parents a Player to this object while the player is inside its trigger, so the player is carried
 * along as the object moves.
 */
using UnityEngine;

public class LocalMove : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.GetComponent<Player>()!= null)
        {
            collision.transform.parent = transform;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            // On exit the player is detached to the scene root, not returned to any previous
            // parent.
            collision.transform.parent = null;
        }
    }
}
