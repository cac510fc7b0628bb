using UnityEngine;

/// <summary>
/// The player's attack: hits every EnemyController whose collider lies within radius of this point.
/// </summary>
public class AttackZone : MonoBehaviour
{
    [SerializeField] private float radius = 1f;
    [SerializeField] private LayerMask enemyLayer;
    [SerializeField] private int damage = 1;

    public void Attack()
    {
        foreach (var collider in Physics2D.OverlapCircleAll(transform.position, radius, enemyLayer))
        {
            var enemy = collider.GetComponent<EnemyController>();
            if (enemy != null)
            {
                enemy.TakeDamage(damage);
            }
        }
    }
}
