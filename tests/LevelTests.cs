/*
 * Plays parking levels through commands and checks each stage: the level waiting on its dialog,
 * the timer starting on "ok", the hand-off to the next vehicle and spot, and a win or a loss with
 * the progress saved. Park is the shared step, and a test calls it once for each vehicle its level
 * holds. A restart through Program.Start keeps the prefs written so far, and several assertions
 * depend on that.
 */
using UnityEngine;
using Xunit;

public class LevelTests : PlayTest
{
    /// <summary>
    /// One call finishes one park. The car is held and the screen fully faded by 2.2 seconds, and
    /// the next vehicle is ready by 3.
    /// </summary>
    static void Park()
    {
        Run("enter", "wait 3");
    }

    [Fact]
    public void LevelStartsWaitingOnItsDialog()
    {
        Start();
        // "level 0" opens the level whose shown names are "Car 0.0" and "Level 1 Started", so the
        // command is zero-based while the analytics and dialog text are one-based.
        Run("level 0");
        Assert.True(Shown(Game.mainLevels, 0));
        Assert.True(Shown(Game.Environment, 0));
        Assert.False(Shown(Game.Environment, 1));
        Assert.Equal("Car 0.0", Game.activeVehicle.name);
        Assert.True(Game.activeVehicle.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(Shown(Game.activeVehicle, 0));
        Assert.True(Game.activeParkingSpot.activeInHierarchy);
        Assert.True(Game.rcc_cam.gameObject.activeSelf && Game.rcc_cam.enabled);
        // Before the dialog is closed, the timer is stopped at its full 60 seconds.
        Assert.True(Game.GetComponent<LevelTimer>().stop);
        Assert.Equal("60", Game.GetComponent<LevelTimer>().timerText.text);
        Assert.True(Game.uiManager.firstLevelDialog.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("Donuts"));
        Assert.Contains("\"Level 1 Started\"", output.ToString());
        Assert.Equal(RCC_Settings.ControllerType.Mobile, RCC_Settings.Instance.controllerType);
    }

    [Fact]
    public void FirstTimeBonusAndRankTitleComeOnlyOnce()
    {
        // With nine levels unlocked, "level 1" can be opened. Its first visit shows a rank title
        // that is hidden again after 6 seconds.
        Start(("UnlockedLevels", 9));
        Run("level 1");
        Assert.Equal("Station Sergeant", Game.AchievementText.text);
        Assert.True(Game.AchievementText.transform.parent.gameObject.activeSelf);
        Run("wait 6");
        Assert.False(Game.AchievementText.transform.parent.gameObject.activeSelf);
        Program.Start();
        Run("level 1");
        // The second visit shows no title because the first visit was saved in prefs.
        Assert.False(Game.AchievementText.transform.parent.gameObject.activeSelf);
        Program.Start();
        Run("level 0");
        Program.Start();
        Run("level 0");
        // Level 0 is opened twice, yet the 3 donuts granted on first start stay 3 rather than 6,
        // so the bonus comes only once.
        Assert.Equal(3, PlayerPrefs.GetInt("Donuts"));
    }

    [Fact]
    public void LevelStartBranches()
    {
        // Setting FirstTimeLevel1 skips the first-level dialog, so each restart below checks only
        // its level's own start branch.
        Start(("UnlockedLevels", 9), ("FirstTimeLevel1", 1));
        Run("level 5");
        Assert.False(Game.rcc_cam.enabled);
        Assert.Equal(new Vector3(-24.8f, 14.9f, 411.6f), Game.rcc_cam.transform.position);
        Program.Start();
        Run("level 6");
        Assert.Equal("Ship", Game.activeVehicle.name);
        Assert.False(Game.rcc_cam.gameObject.activeSelf);
        Assert.True(Game.uiManager.shipControls.activeSelf);
        // The ship level's dialog is built from the one-based level number and its vehicle count:
        // "level 6" shows "Level 7" with one vehicle.
        Assert.Equal("Level 7: park 1 vehicle(s) in 60 seconds.", Game.uiManager.dialogText.text);
        Program.Start();
        Run("level 8");
        Assert.True(Shown(Game.Environment, 1));
        // Level 8 shows stage 0 of the first loading truck and hides stage 1 until parking
        // advances it.
        Assert.True(Shown(Game.DummyLoadingTruck[0], 0));
        Assert.False(Shown(Game.DummyLoadingTruck[0], 1));
        Program.Start();
        Run("level 9");
        Assert.False(Shown(Game.activeLevel, 0));
    }

    [Fact]
    public void OkStartsTheLevelsTime()
    {
        Start(("UnlockedLevels", 1));
        Run("level 1", "ok");
        Assert.False(Game.uiManager.dialog.activeSelf);
        Assert.True(Game.uiManager.GetComponent<AudioSource>().isPlaying);
        Run("wait 1");
        Assert.Equal("59", Game.GetComponent<LevelTimer>().timerText.text);
    }

    [Fact]
    public void ParkingFadesSnapsAndHandsOnToTheNextVehicle()
    {
        Start(("FirstTimeLevel1", 1));
        Run("level 0", "ok");
        GameObject car = Game.activeVehicle, spot = Game.activeParkingSpot;
        // By 2.2 seconds the car is frozen by a drag of 3000 with control taken away, and the
        // fader is fully opaque.
        Run("enter", "wait 2.2");
        Assert.Equal(3000, car.GetComponent<Rigidbody>().drag);
        Assert.False(car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(1, Fader.Instance.GetComponent<CanvasGroup>().alpha);
        // At 3 seconds in total, the car has been snapped to the spot's rotation. The ".0" pair is
        // also replaced by the ".1" pair, and the fade has cleared.
        Run("wait 0.8");
        Assert.Equal(spot.transform.rotation, car.transform.rotation);
        Assert.False(spot.activeSelf);
        Assert.Equal("Spot 0.1", Game.activeParkingSpot.name);
        Assert.True(Game.activeParkingSpot.activeSelf);
        Assert.Equal("Car 0.1", Game.activeVehicle.name);
        Assert.True(Game.activeVehicle.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(Shown(Game.activeVehicle, 0));
        Assert.False(Shown(car, 0));
        Assert.Equal(0, Fader.Instance.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void LeavingTheSpotBefore2SecondsCountsNothing()
    {
        Start(("FirstTimeLevel1", 1));
        // Exiting after 1 second, before the 2 second stay completes, means the same car and spot
        // are still active 3 seconds later.
        Run("level 0", "ok", "enter", "wait 1", "exit", "wait 3");
        Assert.Equal("Car 0.0", Game.activeVehicle.name);
        Assert.Equal("Spot 0.0", Game.activeParkingSpot.name);
        Assert.True(Game.activeVehicle.GetComponent<RCC_CarControllerV3>().canControl);
    }

    [Fact]
    public void ParkingBranchesOfLevels4To9()
    {
        Start(("UnlockedLevels", 9), ("FirstTimeLevel1", 1));
        Run("level 4", "ok");
        Park();
        Assert.Equal(new Vector3(58.7f, 2.64f, 444.05f), Game.rcc_cam.transform.position);
        Program.Start();
        Run("level 6", "ok");
        // The ship is kept so the test can check afterwards that parking disabled its
        // ShipMovement.
        GameObject ship = Game.activeVehicle;
        Park();
        Assert.False(ship.GetComponent<ShipMovement>().enabled);
        Program.Start();
        Run("level 8", "ok");
        Park();
        Assert.True(Shown(Game.DummyLoadingTruck[0], 0));
        // In level 8 the first park leaves truck stage 0 showing, and the second park switches it
        // to stage 1.
        Park();
        Assert.False(Shown(Game.DummyLoadingTruck[0], 0));
        Assert.True(Shown(Game.DummyLoadingTruck[0], 1));
        Program.Start();
        Run("level 9", "ok");
        // In level 9 the first park hides the first vehicle. It then shows Land_Cruiser(1), which
        // is child 3 of vehicles child 9, and moves the disabled camera to a fixed point.
        GameObject first = Game.activeVehicle;
        Park();
        Assert.False(first.activeSelf);
        Assert.True(Shown(Game.activeLevel, 0));
        Assert.True(Game.activeVehicle.activeSelf && Game.vehicles.transform.GetChild(9).GetChild(3).gameObject.activeSelf);
        Assert.Equal("Land_Cruiser(1)", Game.activeVehicle.name);
        Assert.False(Game.rcc_cam.enabled);
        Assert.Equal(new Vector3(-7.97f, 2.43f, -697.98f), Game.rcc_cam.transform.position);
        Assert.True(Shown(Game.DummyLoadingTruck[1], 0));
        Park();
        // Two more parks switch the second loading truck from stage 0 to stage 1.
        Park();
        Assert.False(Shown(Game.DummyLoadingTruck[1], 0));
        Assert.True(Shown(Game.DummyLoadingTruck[1], 1));
    }

    [Fact]
    public void WinningAddsDonutsUnlocksAndClears()
    {
        Start(("FirstTimeLevel1", 1));
        Run("level 0", "ok");
        Park();
        // Level 0 holds two vehicles, so the second park wins it.
        Park();
        Assert.True(Game.GetComponent<LevelTimer>().stop);
        // With FirstTimeLevel1 set, no start bonus is given, since the loss test ends at 0. These
        // 3 donuts therefore come from the win.
        Assert.Equal(3, PlayerPrefs.GetInt("Donuts"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.True(Game.uiManager.levelClearedScreen.activeSelf);
        Assert.Contains("\"Level 1 Win\"", output.ToString());
        // The base Start sets a Linux platform, where no interstitial is asked for.
        Assert.DoesNotContain("interstitial", output.ToString());
    }

    [Fact]
    public void OnlyTheNewestUnlockedLevelUnlocksTheNextAndNeverPast9()
    {
        Start(("UnlockedLevels", 2), ("FirstTimeLevel1", 1));
        Run("level 0", "ok");
        Park();
        Park();
        // With two levels unlocked, winning level 0 leaves the count at 2, because only winning
        // the newest unlocked level raises it.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        PlayerPrefs.SetInt("UnlockedLevels", 9);
        Program.Start();
        Run("level 9", "ok");
        Park();
        // Level 9 needs four parks. Winning it leaves UnlockedLevels at 9, so the count never goes
        // past 9.
        Park();
        Park();
        Park();
        Assert.True(Game.uiManager.levelClearedScreen.activeSelf);
        Assert.Equal(9, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void InterstitialOnlyOnPhonesWithAds()
    {
        Start(("FirstTimeLevel1", 1));
        // On iPhone with no RemoveAds pref, a win is expected to ask for interstitials numbered 1
        // and 3.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Run("level 0", "ok");
        Park();
        Park();
        Assert.Contains("interstitial 1 asked for", output.ToString());
        Assert.Contains("interstitial 3 asked for", output.ToString());
        PlayerPrefs.SetInt("RemoveAds", 1);
        // The output is cleared so that lines from the first run cannot satisfy the DoesNotContain
        // check.
        output.GetStringBuilder().Clear();
        Program.Start();
        Application.platform = RuntimePlatform.Android;
        // RemoveAds is set and the 60 second wait ends in a loss, so no interstitial is asked for
        // even on Android.
        Run("level 0", "ok", "wait 60");
        Assert.DoesNotContain("interstitial", output.ToString());
    }

    [Fact]
    public void TimeRunningOutLosesTheLevel()
    {
        Start(("FirstTimeLevel1", 1));
        Run("level 0", "ok", "wait 60");
        Assert.True(Game.uiManager.levelFailedScreen.activeSelf);
        Assert.Contains("\"Level 1 Lose\"", output.ToString());
        // A loss adds no donuts, and FirstTimeLevel1 skips the start bonus, so the count stays at
        // 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Donuts"));
    }

    [Fact]
    public void CrashShowsTheDamageTextInALevelOnly()
    {
        Start();
        Run("level 0", "crash");
        Assert.True(Game.DamageTxt.activeSelf);
        // The damage text shows after a crash and is hidden again within 1.6 seconds.
        Run("wait 1.6");
        Assert.False(Game.DamageTxt.activeSelf);
        Program.Start();
        Run("challenge 1", "crash");
        // The same crash in a challenge never shows the damage text.
        Assert.False(Game.DamageTxt.activeSelf);
    }
}
