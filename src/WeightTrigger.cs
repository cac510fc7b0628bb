/*
 * Activates when the total mass of rigidbodies inside its trigger stays at or above needWeight for
 * longer than needTime, and deactivates as soon as the mass drops below it. Bodies are tracked
 * through trigger enter and exit, and the mass is summed again every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class WeightTrigger : MonoBehaviour {
    [SerializeField]
    private float needWeight = 1f, curWeight, needTime = 1f;

    [SerializeField]
    private UnityEvent OnActivate;

    [SerializeField]
    private UnityEvent OnDisactivate;

    private List<Rigidbody2D> rbs = new List<Rigidbody2D>();
    private bool isActivated;
    private float timer;

    /// <summary>
    /// Raises OnDisactivate at start so listeners begin in the inactive state.
    /// </summary>
    void Start() {
        OnDisactivate.Invoke();
    }

    private void Update() {
        curWeight = 0;
        foreach(var rb in rbs) {
            curWeight += rb.mass;
        }
        if(curWeight >= needWeight) {
            timer += Time.deltaTime;
            // For example, two bodies of 0.6 give 1.2 against a needWeight of 1. After just over a
            // second, OnActivate fires once, and the isActivated flag stops it from repeating.
            if(timer > needTime && !isActivated) {
                isActivated = true;
                OnActivate.Invoke();
            }
        } else {
            timer = 0;
            if(isActivated) {
                isActivated = false;
                OnDisactivate.Invoke();
            }
        }
    }

    public void SetNeedWeight(int weight) {
        needWeight = weight;
    }

    public float GetWeight() {
        return curWeight;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.GetComponent<Rigidbody2D>()) {
            rbs.Add(collision.GetComponent<Rigidbody2D>());
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if(collision.GetComponent<Rigidbody2D>()) {
            rbs.Remove(collision.GetComponent<Rigidbody2D>());
        }
    }
}
