/*
 * Switches gameplay screens on by activating their objects and fills the shared dialog with text
 * found by index. WriteInDialog reads the Dialogs of child number level under GameManager's
 * mainLevels, and ShowChallengeDialog reads the ChallengeTimer of child challengeNo under
 * challenges, so both need those children kept in level and challenge order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the gameplay screens and dialogs that GameManager asks for.
/// </summary>
public class UIManager : MonoBehaviour
{
    public GameObject dialog, firstLevelDialog, levelClearedScreen, levelFailedScreen, shipControls;
    public Text dialogText;

    public void ActivateShipControls()
    {
        shipControls.SetActive(true);
    }
    public void ShowLevelClearedScreen()
    {
        levelClearedScreen.SetActive(true);
    }
    public void ShowLevelFailedScreen()
    {
        levelFailedScreen.SetActive(true);
    }
    public void FirstLevelDialog()
    {
        firstLevelDialog.SetActive(true);
    }
    public void WriteInDialog(int level)
    {
        dialogText.text = GameManager.instance.mainLevels.transform.GetChild(level).GetComponent<Dialogs>().dialog;
        dialog.SetActive(true);
    }
    public void ShowChallengeDialog()
    {
        dialogText.text = GameManager.instance.challenges.transform.GetChild(GameManager.instance.challengeNo).GetComponent<ChallengeTimer>().Objectives;
        dialog.SetActive(true);
    }
    public void PlayVehicleSound()
    {
        GetComponent<AudioSource>().Play();
    }
}
