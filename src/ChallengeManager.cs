/*
 * Sets up challenge mode from the saved ChallengeNo. It activates that challenge and the vehicle
 * at the same index, and places the vehicle on the challenge's spawn transform. It enables the car
 * camera unless the vehicle is named Ship. isCheckPointEmpty checks whether the challenge's ring
 * container is empty and, while rings remain, rearms the player's DestroyRingsChallenge flag.
 */
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach whichever instance woke last.
    /// </summary>
    public static ChallengeManager instance;
    public GameObject vehicles;
    public GameObject challenges;
    public RCC_Camera rcc_cam;
    GameObject player;
    private int challengeNo;


    void Awake()
    {
        instance = this;    
    }

    // Start is called before the first frame update
    void Start()
    {
        challengeNo = PlayerPrefs.GetInt("ChallengeNo");
        enableChallengeLevel();
    }

    void enableChallengeLevel()
    {
        challenges.transform.GetChild(challengeNo).gameObject.SetActive(true);
        player = vehicles.transform.GetChild(challengeNo).gameObject;
        player.SetActive(true);
        // Child 1 of each challenge is the spawn pose; child 0 holds the rings that
        // isCheckPointEmpty counts.
        player.transform.position = challenges.transform.GetChild(challengeNo).GetChild(1).position;
        player.transform.rotation = challenges.transform.GetChild(challengeNo).GetChild(1).rotation;
        if (player.name != "Ship")
        {
            player.GetComponent<RCC_CarControllerV3>().canControl = true;
            rcc_cam.gameObject.SetActive(true);
            rcc_cam.enabled = true;
        }
        else { rcc_cam.gameObject.SetActive(false); }
    }
    public void isCheckPointEmpty()
    {
        if (challenges.transform.GetChild(challengeNo).GetChild(0).childCount == 0)
        {
            GameOver("win");
        }
        else
        {
            player.GetComponent<DestroyRingsChallenge>().once = true;
            print(challenges.transform.GetChild(challengeNo).GetChild(0).childCount);
        }
    }
    private void GameOver(string result)
    {
        if (result == "win")
        {

        }
        else if (result == "lose")
        {

        }
    }
}
