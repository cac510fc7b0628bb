/*
 * Shows the WeightTrigger's current weight as a kilogram label, refreshed every frame.
 */
using UnityEngine;

using TMPro;

public class WeightWriter : MonoBehaviour
{
    [SerializeField] private WeightTrigger weightTrigger;
    [SerializeField] private TextMeshPro text;
    
    private void Update()
    {
        text.text = $"Вес на плите:{weightTrigger.GetWeight()} кг";
    }
}
