/*
 * Describes a rectangular area around this object. It searches that area for EnergyBattery
 * components and tests whether a given transform lies inside it.
 */
using UnityEngine;

public class LocationZone : MonoBehaviour
{
    [SerializeField] LayerMask InteractionsLayer;
    public Vector2 zoneSize = new Vector2(5, 5);

    public Transform GetEnergyBattery()
    {
        Collider2D[] interactions = GetInteractions();

        // Because the search starts at 0, it picks the battery farthest from the center, and a
        // battery exactly at the center is never chosen. It returns null when no battery is found.
        float maxDistance = 0;
        Transform returnTarget = null;
        foreach (var item in interactions)
        {
            if (item.GetComponent<EnergyBattery>() != null)
            {
                if (Vector2.Distance(transform.position, item.transform.position) > maxDistance)
                {
                    maxDistance = Vector2.Distance(transform.position, item.transform.position);
                    returnTarget = item.transform;
                }
            }
        }

        return returnTarget;
    }

    public bool IsInZone(Transform target)
    {
        // Here zoneSize acts as half-extents, so a size of (5,5) accepts an x within 5 of the
        // center on either side; the box query below takes zoneSize as the full size.
        var minX = transform.position.x - zoneSize.x;
        var maxX = transform.position.x + zoneSize.x;
        var maxY = transform.position.y + zoneSize.y;
        var minY = transform.position.y - zoneSize.y;

        return minX < target.transform.position.x && (target.transform.position.x) < maxX && 
            minY < target.transform.position.y && target.transform.position.y < maxY;
    }

    private Collider2D[] GetInteractions()
    {
        // An angle of 0 keeps the box axis-aligned.
        return Physics2D.OverlapBoxAll(transform.position, zoneSize, 0, InteractionsLayer);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, zoneSize);
    }
}
