// Stand-in for a 2D navigation agent, outside code that can't be had here: it moves its transform
// straight toward destination at speed each frame. No nav mesh, no obstacles.
using UnityEngine;

public class NavMeshAgent2D : MonoBehaviour
{
    public Vector2 destination;
    [SerializeField] private float speed = 3.5f;

    private void Update()
    {
        Vector2 position = transform.position;
        Vector2 toDestination = destination - position;
        float step = speed * Time.deltaTime;
        transform.position = toDestination.magnitude <= step ? destination : position + toDestination.normalized * step;
    }
}
