using UnityEngine;

/// <summary>
/// The flying enemy's base: holds the target that the enemy fetches.
/// </summary>
public class EnemyBase : MonoBehaviour
{
    [SerializeField] private Transform target;

    public Transform GetTargetT()
    {
        return target;
    }
}
