/*
 * Drives a flying enemy. While it carries an item it patrols a loop of spots; otherwise it waits
 * briefly, then flies to a target to grab it. The target is fetched once from EnemyBase in Start.
 * The agent's destination also sets which way the sprite faces.
 */
using UnityEngine;

public class FlyingEnemy : MonoBehaviour
{
    [SerializeField] private NavMeshAgent2D m_Agent;

    [SerializeField] private EnemyBase m_EnemyBase;

    [SerializeField] private DragAndDropInteractor m_Interactor;

    [SerializeField] private SpriteRenderer m_SpriteRenderer;

    [SerializeField] private float spotTime;
    private Transform target;

    [SerializeField] Vector2[] spots;
    private int targetSpotId;
    private float timer;
    private float stopTimer;

    private void Start()
    {
        target = m_EnemyBase.GetTargetT();
    }

    private void Update()
    {
        if (target != null)
        {
            if (m_Interactor.isDragItem())
            {
                // Resetting this timer makes the enemy pause again for half of spotTime after it
                // stops carrying.
                stopTimer = 0;
                m_Agent.destination = spots[targetSpotId];
                // Within 1 unit of a spot it lingers for spotTime, then moves on; with 3 spots the
                // index runs 0, 1, 2, 0.
                if (Vector2.Distance(spots[targetSpotId], transform.position) < 1f)
                {
                    if (timer > spotTime)
                    {
                        targetSpotId = targetSpotId + 1 >= spots.Length ? 0 : targetSpotId + 1;
                        timer = 0;
                    }
                    else timer += Time.deltaTime;
                }
            }
            else
            {
                if (stopTimer > spotTime / 2)
                {
                    m_Agent.destination = target.position;
                    if (Vector2.Distance(transform.position, target.position) < 1)
                    {
                        // TryDrag grabs whatever suitable item lies in the interactor's own
                        // circle, which is not necessarily the target.
                        m_Interactor.TryDrag();
                    }
                }
                else
                {
                    stopTimer += Time.deltaTime;
                }

            }
        }
        m_SpriteRenderer.transform.rotation =
            Quaternion.Euler(0,
                m_Agent.destination.x > transform.position.x ? 180 : 0, 0);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        foreach (Vector2 t in spots)
        {
            Gizmos.DrawWireSphere(t, 0.2f);
        }
    }
}
