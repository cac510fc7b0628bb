/*
 * Runs one enemy's life cycle. Start calls Activate, which restores health and starts a single
 * Patroling coroutine. That coroutine walks between patrol points and looks for a target in the
 * location zone at each stop. Once it finds one, it chases the target, drags it to the spawner,
 * drops it there and may ask the spawner to build another enemy. TakeDamage, Deactivate and the
 * coroutine share health, isActive and isFoundTarget. Deactivate stops all coroutines and may
 * schedule Activate again, which restarts the whole cycle.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyController : MonoBehaviour
{
        /// <summary>
        /// Each Activate copies this into health, so a revived enemy starts at full health.
        /// </summary>
        [SerializeField] private int maxHealth = 1;
        /// <summary>
        /// Cleared whenever the location zone is found inactive, so the next Deactivate schedules
        /// no revive and stays permanent.
        /// </summary>
        [SerializeField] private bool isReactivatable = true;
        [SerializeField] private float reactivateTime = 5f;

        [Header("PatrolSetting")] [SerializeField]
        private Vector3[] PatrolPath = new Vector3[2];

        [SerializeField] private float patrolPointWait = 1.5f;
        
        [SerializeField] private bool isActivateSpawner;
        [SerializeField] private EnemySpawner spawner;
        [SerializeField] private MovementComponent movementComponent;
        [SerializeField] private LocationZone locationZone;
        [SerializeField] private DragAndDropInteractor interactor;
        [SerializeField] private SpriteRenderer spriteRenderer;

        /// <summary>
        /// Activate does not reset this, so a revived enemy carries on from the patrol point it
        /// last reached.
        /// </summary>
        private int patrolPointId = 0;
        


        private bool isActive = true;

        [Header("Signaling")] [SerializeField] private Vector2 signalOffset;
        [SerializeField] private GameObject FoundSignalEffectPrefab;

        [Header("TargetSetting")] [SerializeField]
        private AstarPathfinder pathfinder;

        [SerializeField] private TargetType targetType;
        [SerializeField] private bool isFoundTarget;
        private Transform target;
        private Vector2[] targetPath;
        private int health;
        

        [Header("Events")] [SerializeField] private UnityEvent OnFinding;
        [SerializeField] private UnityEvent OnTook;
        [SerializeField] private UnityEvent OnPut;

        /// <summary>
        /// EnemySpawner calls this right after Instantiate, before Start runs, so the hp passed
        /// here reaches health through Activate.
        /// </summary>
        public void SetParams(EnemySpawner enemySpawner, LocationZone locationZone,
            TargetType needTargetType, int hp = 1)
        {
                maxHealth = hp;
                spawner = enemySpawner;
                this.locationZone = locationZone;
                targetType = needTargetType;
        }

        public void TakeDamage(int damage)
        {
                // Damage is ignored while inactive, so a grey enemy is not deactivated again and
                // only one revive is pending.
                if (!isActive) return;
                health -= damage;
                if (health <= 0)
                {
                        Deactivate();
                }
        }

        private void Deactivate()
        {
            isActive = false;
            // Zeroing the input halts the body, because the coroutine that would steer it is
            // stopped next.
            movementComponent.movementInput = 0f;
            spriteRenderer.color = Color.gray;
            // This ends Patroling as well as any Signaling burst still running.
            StopAllCoroutines();
            if (isReactivatable)
            {
                // Invoke is not cancelled by StopAllCoroutines; TakeDamage ignores a grey enemy, so
                // no second revive is scheduled.
                Invoke(nameof(Activate), reactivateTime);
            }
        }
        


        private void Activate()
        {
                isActive = true;
                health = maxHealth;
                spriteRenderer.color = Color.white;
                StartLifeCycle();
        }

        private void Start()
        {
                Activate();
        }
        private void StartLifeCycle()
        {
                // Activate only runs from Start or after Deactivate has stopped coroutines, so one
                // Patroling runs at a time.
                StartCoroutine(Patroling());
        }

        private System.Collections.IEnumerator Patroling()
        {
            while (isActive)
            {
                while (!isFoundTarget)
                {
                    // An inactive zone shuts the enemy down for good instead of letting it patrol.
                    if (!locationZone.gameObject.activeSelf)
                    {
                        isReactivatable = false;
                        Deactivate();
                        yield break;
                    }
                    OnFinding.Invoke();
                    // The input is the x part of the unit direction and is set once per leg. For a
                    // point 3 right and 4 up it is 0.6, not 1.
                    movementComponent.movementInput = (PatrolPath[patrolPointId] - transform.position).normalized.x;
                    while (Vector2.Distance(transform.position, PatrolPath[patrolPointId]) > 0.1f)
                    {
                        if (!locationZone.gameObject.activeSelf)
                        {
                            isReactivatable = false;
                            Deactivate();
                        }
                        yield return null;
                    }
                    movementComponent.movementInput = 0f;
                    
                    // Three effects spaced 0.75 s apart run alongside the default 1.5 s wait at
                    // the point.
                    StartCoroutine(Signaling(3));

                    yield return new WaitForSeconds(patrolPointWait);
                    
                    // A target is only searched for after each stop's wait. The index below still
                    // advances when one is found.
                    TryFoundTarget();
                    // With two points, index 1 gives 2, which is at least Length, so it wraps to
                    // 0.
                    patrolPointId = patrolPointId + 1 >= PatrolPath.Length ? 0 : patrolPointId + 1;
                }

                Debug.Log("Found target!");
                OnTook.Invoke();
                while (isFoundTarget)
                {
                    while (target != null && !interactor.isDragItem())
                    {
                        if (!locationZone.gameObject.activeSelf)
                        {
                            isReactivatable = false;
                            Deactivate();
                            yield break;
                        }
                        // The direction is recomputed every frame, so the enemy follows a moving
                        // target.
                        movementComponent.movementInput =
                            (target.position - transform.position).normalized.x;
                        // TryDrag is retried each frame. The loop ends once the interactor reports
                        // that it holds an item.
                        interactor.TryDrag();
                        // A target that is null or back inside the zone clears isFoundTarget, but
                        // this inner loop only ends once something is dragged or the target is gone.
                        if (target == null || locationZone.IsInZone(target))
                        {
                            isFoundTarget = false;
                        }

                        yield return null;
                    }

                    // A target destroyed on the way sends the enemy back to patrolling.
                    if (!interactor.isDragItem())
                    {
                        isFoundTarget = false;
                        break;
                    }

                    Debug.Log("Drag target!");
                    // The heading is set once, aimed at the spawner's position at this moment.
                    movementComponent.movementInput =
                        (spawner.transform.position - transform.position).normalized.x;
                    while (Vector2.Distance(transform.position, spawner.transform.position) > 0.1f)
                    {
                        if (!locationZone.gameObject.activeSelf)
                        {
                            isReactivatable = false;
                            Deactivate();
                        }
                        yield return null;
                    }
                    movementComponent.movementInput = 0f;
                    // The item is dropped at the spawner before any spawn request, so
                    // StartEnemyCreating can find it within its radius.
                    interactor.TryDrop();
                    // Waits out a spawn that is already running, since StartEnemyCreating refuses
                    // a new one during it.
                    while (spawner.isEnemySpawning)
                    {
                        if (!locationZone.gameObject.activeSelf)
                        {
                            StopAllCoroutines();
                        }
                        yield return null;
                    }
                    Debug.Log("Enemy Activate Spawner");
                    yield return new WaitForSeconds(0.75f);
                    OnPut.Invoke();
                    // Only enemies with isActivateSpawner ask for a new enemy. Others just deliver
                    // the item.
                    if (isActivateSpawner)
                    {
                            spawner.StartEnemyCreating();
                    }

                    yield return new WaitForSeconds(0.75f);
                    // Clearing this ends the carry loop, and the outer loop returns to patrolling
                    // while the enemy is still active.
                    isFoundTarget = false;
                }
            }
            
        }

        private System.Collections.IEnumerator Signaling(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Each effect is parented to the enemy, so it follows it, and is placed at
                // signalOffset from it.
                Instantiate(FoundSignalEffectPrefab, transform.position + (Vector3)signalOffset, Quaternion.identity, transform);
                yield return new WaitForSeconds(0.75f);
            }
        }
        

        /// <summary>
        /// Only EnergyBattery is handled. For any other target type, target and isFoundTarget stay
        /// as they were.
        /// </summary>
        private void TryFoundTarget()
        {
            switch (targetType)
            {
                case TargetType.EnergyBattery:
                    target = locationZone.GetEnergyBattery();
                    isFoundTarget = target != null;
                    break;
            }
        }
        

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            // DrawLineList joins points in pairs (0–1, 2–3, …), so the default two points show a
            // single segment.
            Gizmos.DrawLineList(PatrolPath);
        }

        public enum TargetType
        {
            EnergyBattery
        }

}
