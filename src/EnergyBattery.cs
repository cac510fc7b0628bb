using UnityEngine;

/// <summary>
/// Acts only as a marker that LocationZone looks for.
/// </summary>
public class EnergyBattery : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
