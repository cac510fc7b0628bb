/*
 * A draggable block whose title labels it and whose UnityEvent runs when a machine enters the
 * state it sits in. SetSocket(true) pins it: the body becomes kinematic, any current hold is
 * dropped and picking is disabled. SetSocket(false) restores physics and picking.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class StateBlock : MonoBehaviour {
    [SerializeField]
    private UnityEvent OnBlockActive;

    public string title;

    [SerializeField]
    private TextMeshPro stateTitle;

    [SerializeField]
    private Rigidbody2D rb;

    [SerializeField]
    private DragAndDropComponent dragAndDrop;

    private void Start() {
        stateTitle.text = title;
    }
    public void Action() {
        OnBlockActive.Invoke();
    }

    public void SetSocket(bool isEnter) {
        if(rb != null) {
            rb.isKinematic = isEnter;
        }

        if(dragAndDrop != null) {
            if(dragAndDrop.isPicked()) {
                dragAndDrop.interactor.TryDrop();
            }
            dragAndDrop.isPickable = !isEnter;
        }
    }
}
