/*
 * Lets a StateBlock be slotted into a State: TrySetBlock either grabs the first StateBlock found
 * near the slot point or releases the current one. A slotted block gives the socket's State its
 * title and entry action. State machines hold this same State object, so slotting a block changes
 * a running machine's behaviour directly.
 */
using UnityEngine;

public class StateSocket : MonoBehaviour {
    [SerializeField]
    private float TrySetRadius = 2f;

    public State state = new State();

    [SerializeField]
    private Vector2 BlockOffset;

    [HideInInspector]
    public StateBlock curBlock;

    private void SetBlock(StateBlock block) {
        curBlock = block;
        state.stateName = curBlock.title;
        state.onEnter = () => curBlock.Action();
        curBlock.SetSocket(true);
        curBlock.transform.position = (Vector2)transform.position + BlockOffset;
        curBlock.transform.parent = transform;
    }

    private void UnsetBlock() {
        curBlock.transform.parent = null;
        curBlock.SetSocket(false);
        state.Reset();
        curBlock = null;
    }

    public void TrySetBlock() {
        if(curBlock == null) {
            // Searches a circle of TrySetRadius around the offset slot point, which is the same
            // circle the gizmo draws.
            foreach(var block in Physics2D.OverlapCircleAll((Vector2)transform.position + BlockOffset, TrySetRadius)) {
                if(block.gameObject.GetComponent<StateBlock>() != null) {
                    SetBlock(block.gameObject.GetComponent<StateBlock>());
                    break;
                }
            }
        } else {
            UnsetBlock();
        }
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere((Vector2)transform.position + BlockOffset, TrySetRadius);
    }
}
