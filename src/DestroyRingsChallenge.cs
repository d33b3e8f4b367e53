/*
 * Destroys the touched ring once, then waits 0.1 s, so the deferred Destroy completes, before
 * asking GameManager whether rings remain.
 */
using UnityEngine;

public class DestroyRingsChallenge : MonoBehaviour
{
    public bool once = true;


    void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.tag == "Rings" && once)
        {
            once = false;
            Destroy(other.gameObject);
            Invoke("CheckRingsLeft", 0.1f);
        }
    }

    void CheckRingsLeft()
    {
        GameManager.instance.isCheckPointEmpty();
    }
}
