/*
 * Turns an energy battery lying near it into a new enemy. StartEnemyCreating finds a battery
 * within BatteryDragZoneRadius, destroys it and schedules SpawnEnemy after EnemyCreatingTime.
 * isEnemySpawning stays true for that delay, which blocks a second request and lets enemies wait
 * on it. SpawnEnemy hands the new enemy this spawner, the zone and the target type, so it brings
 * batteries back here.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private GameObject EnemyPrefab;
    [SerializeField] private Vector2 SpawnOffset;
    [SerializeField] private LayerMask BatteryLayer;

    [SerializeField] private float BatteryDragZoneRadius = 2f;
    [SerializeField] private float EnemyCreatingTime = 5f;

    [SerializeField] private LocationZone locationZone;
    [SerializeField] private EnemyController.TargetType needTargetType;

    public bool isEnemySpawning { get; private set; }
    public bool isWorking { get; private set; } = true;
    

   public void StartEnemyCreating()
    {
        if (isWorking && !isEnemySpawning && needTargetType == EnemyController.TargetType.EnergyBattery)
        {
            // OverlapCircle returns at most one collider, so only one battery is used per request.
            Collider2D batteryCollider = Physics2D.OverlapCircle(transform.position, BatteryDragZoneRadius, BatteryLayer);
            EnergyBattery battery = batteryCollider != null ? batteryCollider.gameObject.GetComponent<EnergyBattery>() : null;
            if (battery != null)
            {
                Destroy(battery.gameObject);
                isEnemySpawning = true;
                // The battery is gone at once, but the enemy appears only after the delay.
                Invoke(nameof(SpawnEnemy), EnemyCreatingTime);
            }
            else
                Debug.Log("Can't create enemy, No battery");
        }
    }

    private void SpawnEnemy()
    {
            var enemy = Instantiate(EnemyPrefab, (Vector2)transform.position + SpawnOffset, Quaternion.identity);
            // hp is left at its default of 1, so spawned enemies fall to a single point of damage.
            enemy.GetComponent<EnemyController>().SetParams(this, locationZone, needTargetType);
            isEnemySpawning = false;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, BatteryDragZoneRadius);
        
        Gizmos.color = Color.red;
        Gizmos.DrawSphere((Vector2)transform.position + SpawnOffset, 0.2f);

    }
    
    
}
