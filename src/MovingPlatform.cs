/*
 * Moves a platform Transform through a list of local positions using coroutines. It can loop
 * through every spot in turn with a pause between them, or, while the loop is stopped, glide once
 * to one chosen spot. StartMoving and EndMoving start and stop the loop, and MoveTo is ignored
 * while looping. Every path stops the other coroutines first, so only one coroutine drives the
 * platform.
 */
using System.Collections;
using UnityEngine;

public class MovingPlatform : MonoBehaviour {
    [SerializeField]
    private bool isStartActive;

    [SerializeField]
    private float timeForSpot = 3f;

    [SerializeField]
    private Vector2[] moveSpots = new Vector2[1];

    [SerializeField]
    private Transform platformT;

    [SerializeField]
    private float delayBtwSpot;

    private int curPointI;

    private bool isActive;

    public void Start() {
        if(isStartActive) {
            StartMoving();
        }
    }

    public void StartMoving() {
        isActive = true;
        StopAllCoroutines();
        StartCoroutine(Moving());
    }

    public void EndMoving() {
        isActive = false;
        StopAllCoroutines();
    }


    public void MoveTo(int spotId) {
        if(!isActive) {
            StopAllCoroutines();
            StartCoroutine(MovingTo(spotId));
        }
    }

    private IEnumerator MovingTo(int spotId) {
        float time = 0f;
        Vector2 origSpot = platformT.localPosition;
        Vector2 endSpot = moveSpots[spotId];

        // Lerp clamps its factor to 1, so each leg lasts about timeForSpot seconds from wherever
        // the platform stood; with timeForSpot 3, the platform is halfway after 1.5 s.
        while(Vector2.Distance(platformT.localPosition, endSpot) > 0.01f) {
            platformT.localPosition = Vector2.Lerp(origSpot, endSpot, time / timeForSpot);
            time += Time.deltaTime;
            yield return null;
        }
    }

    private IEnumerator Moving() {
        while(true) {
            float time = 0f;
            Vector2 origSpot = platformT.localPosition;
            Vector2 endSpot = moveSpots[curPointI];

            while(Vector2.Distance(platformT.localPosition, endSpot) > 0.01f) {
                platformT.localPosition = Vector2.Lerp(origSpot, endSpot, time / timeForSpot);
                time += Time.deltaTime;
                yield return null;
            }

            // Wraps the index back to 0 after the last spot, so with three spots the targets go 0,
            // 1, 2, 0.
            curPointI = curPointI + 1 < moveSpots.Length ? curPointI + 1 : 0;

            yield return new WaitForSeconds(delayBtwSpot);
        }
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.green;
        // Spots are drawn relative to this object's position, and consecutive spots are linked
        // without closing the loop.
        for(int i = 0; i < moveSpots.Length - 1; i++) {
            Gizmos.DrawLine((Vector2)transform.position + moveSpots[i],
            (Vector2)transform.position + moveSpots[i + 1]);
        }
    }
}
