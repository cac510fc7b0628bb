/*
 * Holds the text label that SM_StateVisual fills with a transition's name.
 */
using TMPro;
using UnityEngine;

public class SM_TransitionVisual : MonoBehaviour {
    public TextMeshPro titleTMPro;
}
