using UnityEngine;

/// <summary>
/// Sits on a level's root; holds the level's parking spots in order and its time limit.
/// </summary>
public class Objectives : MonoBehaviour
{
    public GameObject[] objectives;
    public float levelTime;
}
