/*
 * Checks challenge play by typing commands into the running game and reading the scene afterwards.
 * It covers how a challenge starts, how collecting every ring wins it, and how its timer running
 * out loses it. Each test resets saved progress through the base class Start, then issues
 * "challenge N", "ok", "ring" and "wait S" in order. Every assertion depends on the commands that
 * ran before it.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests : PlayTest
{
    [Fact]
    public void ChallengeStartsItsVehicleCamerasAndDialog()
    {
        Start();
        Run("challenge 1");
        Assert.Equal("Jeep", Game.activeVehicle.name);
        Assert.True(Game.activeVehicle.activeSelf);
        Assert.True(Game.activeVehicle.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(Game.rcc_cam.gameObject.activeSelf && Game.rcc_cam.enabled);
        Assert.True(Game.CityMapCamera.activeSelf);
        Assert.Same(Game.CityMapSprite, Game.ChallengeMapImage.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("Challenge 1: drive the Jeep through all 3 rings in 45 seconds.", Game.uiManager.dialogText.text);
        Assert.True(Game.uiManager.dialog.activeSelf);
        // Calling Program.Start directly restarts the game without deleting the prefs file, unlike
        // the base Start, so the second challenge begins from a new session.
        Program.Start();
        Run("challenge 2");
        Assert.Equal("Ship", Game.activeVehicle.name);
        // GetChild is zero-based, so child 1 of challenges belongs to "challenge 2", and its child
        // 1 is where the ship is expected to be placed.
        Assert.Equal(Game.challenges.transform.GetChild(1).GetChild(1).position, Game.activeVehicle.transform.position);
        Assert.False(Game.rcc_cam.gameObject.activeSelf);
        Assert.True(Game.shipCam.gameObject.activeSelf);
        Assert.Equal(Game.shipCamtarget.transform.position, Game.shipCam.transform.position);
        Assert.True(Game.SeaMapCamera.activeSelf);
        Assert.Same(Game.SeaMapSprite, Game.ChallengeMapImage.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Game.uiManager.shipControls.activeSelf);
    }

    [Fact]
    public void DrivingThroughEveryRingWinsTheChallenge()
    {
        Start();
        Run("challenge 3", "ok", "ring", "ring");
        // After two of the three rings, one child is left under the third challenge's first child,
        // so each collected ring is expected to leave that group.
        Assert.Equal(1, Game.challenges.transform.GetChild(2).GetChild(0).childCount);
        Assert.False(Game.uiManager.levelClearedScreen.activeSelf);
        Run("ring");
        Assert.True(Game.uiManager.levelClearedScreen.activeSelf);
        Assert.Contains("\"Challenge 3 Win\"", output.ToString());
    }

    [Fact]
    public void ChallengesOwnTimeRunsOutToALoss()
    {
        Start();
        Run("challenge 1", "ok");
        // The timer runs only once the dialog is closed with "ok", and it starts from the 45
        // seconds named in the dialog.
        Assert.False(Game.GetComponent<LevelTimer>().stop);
        Assert.Equal("45", Game.GetComponent<LevelTimer>().timerText.text);
        // Waiting exactly the full 45 seconds is enough to reach the failed screen.
        Run("wait 45");
        Assert.True(Game.uiManager.levelFailedScreen.activeSelf);
        Assert.Contains("\"Challenge 1 Lose\"", output.ToString());
    }
}
