using UnityEngine;

/// <summary>
/// Sits on a level's vehicle group; holds the vehicles to park, in order.
/// </summary>
public class ObjVehicles : MonoBehaviour
{
    public GameObject[] objectivesVehicles;
}
