/*
 * Displays one State. Its transition labels are filled once from the state's transitions, and
 * every frame the state name is copied and the active or inactive sprite is chosen. Reading every
 * frame keeps the display current when a socketed block renames the shared State object.
 */
using TMPro;
using UnityEngine;

public class SM_StateVisual : MonoBehaviour {
    public State state;

    [SerializeField]
    private TextMeshPro titleTMPro;

    [SerializeField]
    private SM_TransitionVisual[] transitionVisuals;

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private Sprite activeSprite, disactiveSprite;

    public void SetState(State state) {
        this.state = state;

        // Labels are matched by index, so a count mismatch logs an error and leaves every label
        // untouched.
        if(transitionVisuals.Length != this.state.transitions.Count) {
            Debug.LogError("SM_Visual: Состояние " + this.state.stateName + " имеет разное количество переходов с SM_Visual");
            return;
        }

        for(int i = 0; i < transitionVisuals.Length; i++) {
            transitionVisuals[i].titleTMPro.text = this.state.transitions[i].transitionName;
        }
    }

    private void Update() {
        if(state != null) {
            titleTMPro.text = state.stateName;
            spriteRenderer.sprite = (state.isActive)? activeSprite : disactiveSprite;
        }
    }
}
