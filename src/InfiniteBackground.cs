/*
 * Scrolls a background by a fraction of the camera's horizontal motion and wraps it so it stays
 * within plus or minus backgroundWidth of its parent.
 */
using UnityEngine;

public class InfiniteBackground : MonoBehaviour
{
    [SerializeField] private Transform cameraTransform;
    [SerializeField] private float parallaxFactor;
    [SerializeField] private float backgroundWidth;

    private Vector3 lastCameraPosition;

    private void Start()
    {
        lastCameraPosition = cameraTransform.position;
    }

    private void Update()
    {
        float deltaX = cameraTransform.position.x - lastCameraPosition.x;

        transform.position += new Vector3(deltaX * parallaxFactor, 0, 0);

        // Each wrap jumps two full widths; with a width of 20, a local x of -21 becomes 19.
        if (transform.localPosition.x < -backgroundWidth)
        {
            transform.localPosition += new Vector3(backgroundWidth * 2, 0, 0);
        }
        else if (transform.localPosition.x > backgroundWidth)
        {
            transform.localPosition -= new Vector3(backgroundWidth * 2, 0, 0);
        }

        // The camera position is stored after moving, so the next frame sees only the new motion.
        lastCameraPosition = cameraTransform.position;
    }
}
