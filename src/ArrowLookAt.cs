using UnityEngine;

/// <summary>
/// A vehicle's guide arrow; keeps it turned to the parking spot to reach.
/// </summary>
public class ArrowLookAt : MonoBehaviour
{
    void Update()
    {
        transform.LookAt(GameManager.instance.activeParkingSpot.transform);
    }
}
