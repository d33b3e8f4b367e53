/*
 * Parks a vehicle that stays in this trigger for two seconds. Park freezes the active vehicle with
 * heavy drag and schedules GameManager.UpdateObjective at 0.6 s. For cars it also fades the screen
 * and snaps the parked vehicle onto its spot at 0.9 s.
 */
using UnityEngine;

public class CheckParkingSpot : MonoBehaviour
{
    private bool OnSpot, once = true;

    void OnTriggerEnter(Collider other)
    {
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Ship")
            {
            OnSpot = true;
            // Park runs later; leaving the trigger in the meantime cancels it.
            Invoke("Park", 2);
            }
    }
    void OnTriggerExit(Collider other)
	{
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Ship")
        {
            OnSpot = false;
            CancelInvoke("Park");
        }
    }

    void Park()
    {
        if (OnSpot)
        {
            OnSpot = false;
            if (GameManager.instance.activeVehicle.name != "Ship")
            {
                GameManager.instance.activeVehicle.GetComponent<Rigidbody>().drag = 3000;
                GameManager.instance.activeVehicle.GetComponent<RCC_CarControllerV3>().canControl = false;
                // DelayParking runs 0.3 s after NewObjective, so by then UpdateObjective has moved
                // previousVehicle and previousParkingSpot on to the vehicle and spot just used.
                Invoke("DelayParking", 0.9f);
                Fader.Instance.FadeIn(0.3f);
            }
            else
            {
                GameManager.instance.activeVehicle.GetComponent<Rigidbody>().drag = 3000;
                GameManager.instance.activeVehicle.GetComponent<ShipMovement>().enabled = false;
            }
            Invoke("NewObjective", 0.6f);
       }
    }

    void DelayParking()
    {
        // Keeps the vehicle's own height and takes only x and z from the spot.
        Vector3 parkPosition = new Vector3(GameManager.instance.previousParkingSpot.transform.position.x,
                                           GameManager.instance.previousVehicle.transform.position.y,
                                           GameManager.instance.previousParkingSpot.transform.position.z);
        GameManager.instance.previousVehicle.transform.position = parkPosition;
        GameManager.instance.previousVehicle.transform.rotation = GameManager.instance.previousParkingSpot.transform.rotation;
    }
    void NewObjective()
    {
        // This spot reports its objective a single time, even if the vehicle leaves and parks
        // again.
        if (once)
        {
            once = false;
            GameManager.instance.UpdateObjective();
        }
    }
}
