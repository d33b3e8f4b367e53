/*
 * Per-challenge settings; GameManager.StartTimerNow reads Timer as the challenge time.
 */
using UnityEngine;

public class ChallengeTimer : MonoBehaviour
{
    public float Timer;
    public string Objectives;
}
