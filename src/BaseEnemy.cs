using UnityEngine;

/// <summary>
/// The body that BaseEnemyStateMachine drives: each frame it acts out its state, walking the patrol
/// points, fetching a battery found in its zone, or carrying it to its base.
/// </summary>
public class BaseEnemy : MonoBehaviour
{
    public enum State { Patrul, GoToTarget, GoToBase, Sleep }

    public State state;

    [SerializeField] private MovementComponent movementComponent;
    [SerializeField] private LocationZone locationZone;
    [SerializeField] private DragAndDropInteractor interactor;

    [Header("PatrolSetting")]
    [SerializeField] private Vector3[] patrolPath = new Vector3[2];
    private int patrolPointId;

    [Header("BaseSetting")]
    [SerializeField] private Transform enemyBase;
    [SerializeField] private float baseRadius = 1f;

    private Transform target;

    public bool isPickUpTarget => interactor.isDragItem();

    public bool isTargetOnBase => target != null && Vector2.Distance(target.position, enemyBase.position) < baseRadius;

    public bool isNeedToGoToTarget()
    {
        return target != null;
    }

    #region methodState

    /// <summary>
    /// Forgets the last target, so a battery left at the base is not fetched again unless it is
    /// still in the zone.
    /// </summary>
    public void StatePatrul()
    {
        state = State.Patrul;
        target = null;
    }

    public void StateGoToTarget()
    {
        state = State.GoToTarget;
    }

    public void StateGoToBase()
    {
        state = State.GoToBase;
    }

    public void StateSleep()
    {
        state = State.Sleep;
    }

    #endregion

    private void Update()
    {
        switch (state)
        {
            case State.Patrul:
                target = locationZone.GetEnergyBattery();
                if (WalkTo(patrolPath[patrolPointId]))
                {
                    patrolPointId = patrolPointId + 1 >= patrolPath.Length ? 0 : patrolPointId + 1;
                }
                break;
            case State.GoToTarget:
                WalkTo(target.position);
                interactor.TryDrag();
                break;
            case State.GoToBase:
                if (WalkTo(enemyBase.position))
                {
                    interactor.TryDrop();
                }
                break;
            case State.Sleep:
                movementComponent.movementInput = 0f;
                break;
        }
    }

    /// <summary>
    /// Horizontal input toward point, as EnemyController walks; true once within 0.1 units on x.
    /// </summary>
    private bool WalkTo(Vector3 point)
    {
        bool isReached = Mathf.Abs(point.x - transform.position.x) < 0.1f;
        movementComponent.movementInput = isReached ? 0f : (point - transform.position).normalized.x;
        return isReached;
    }
}
