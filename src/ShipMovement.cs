using UnityEngine;

/// <summary>
/// Steers the ship from the input axes while enabled.
/// </summary>
public class ShipMovement : MonoBehaviour
{
    public float speed = 10, turnSpeed = 40;

    void Update()
    {
        transform.Rotate(0, Input.GetAxis("Horizontal") * turnSpeed * Time.deltaTime, 0);
        transform.Translate(Vector3.forward * (Input.GetAxis("Vertical") * speed * Time.deltaTime));
    }
}
