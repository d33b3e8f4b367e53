/*
 * Checks the two selection menus that come before play. It covers which level buttons saved
 * progress unlocks, what a chosen level or challenge writes to prefs and which scene it loads, the
 * back buttons, and the donut count. The base Start begins in MainMenu, and "level N" and
 * "challenge N" go through these menus. A locked choice therefore leaves the scene and prefs
 * untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : PlayTest
{
    [Fact]
    public void LevelMenuOpensAnUnlockedLevelInLevelMode()
    {
        // ChallengeMode is saved as 1 beforehand, so the check that mode is 0 shows that choosing
        // a level resets it.
        Start(("UnlockedLevels", 2), ("Donuts", 7), ("ChallengeMode", 1));
        LevelSelection menu = Scenes.levelMenu;
        Assert.True(menu.levelBtns[2].GetComponent<Button>().interactable);
        // With UnlockedLevels at 2, buttons 0 to 2 are usable and button 3 is not.
        Assert.False(menu.levelBtns[3].GetComponent<Button>().interactable);
        Assert.Equal("7", menu.CurrentDonutsText.text);

        Run("level 2");

        Assert.Equal(2, PlayerPrefs.GetInt("OpenSelectedLevel"));
        Assert.True(menu.GetComponent<AudioSource>().isPlaying);
        Assert.True(menu.loadingDialog.activeSelf);
        // After the scene load, the loading slider is expected to read 0.9.
        Assert.Equal(0.9f, menu.loadingSlider.value);
        Assert.Equal("GamePlay", SceneManager.sceneName);
        Assert.Equal(0, Game.mode);
        Assert.True(Shown(Game.mainLevels, 2));
    }

    [Fact]
    public void LockedLevelButtonChangesNothing()
    {
        Start(("UnlockedLevels", 1));
        Run("level 2");
        Assert.Contains("Level 2 is locked.", output.ToString());
        Assert.Equal("MainMenu", SceneManager.sceneName);
        Assert.False(Scenes.levelMenu.loadingDialog.activeSelf);
        // OpenSelectedLevel keeps its unset value of 0 because the locked button wrote nothing.
        Assert.Equal(0, PlayerPrefs.GetInt("OpenSelectedLevel"));
    }

    [Fact]
    public void ChallengeMenuOpensTheChallenge()
    {
        Start();
        ChallengeSelection menu = Scenes.challengeMenu;
        Run("challenge 3");
        // "challenge 3" is stored as ChallengeNo 2, which is zero-based, alongside ChallengeMode
        // 1.
        Assert.Equal(2, PlayerPrefs.GetInt("ChallengeNo"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChallengeMode"));
        Assert.True(menu.loadingDialog.activeSelf);
        Assert.Equal(0.9f, menu.loadingSlider.value);
        Assert.Equal("ChallengeGamePlay", SceneManager.sceneName);
        Assert.True(Shown(Game.challenges, 2));
    }

    [Fact]
    public void BothBackButtonsLoadMainMenu()
    {
        Start();
        LevelSelection levels = Scenes.levelMenu;
        Run("back");
        Assert.True(levels.GetComponent<AudioSource>().isPlaying);
        // Going back reloads MainMenu, so Scenes holds a new level menu, while the old one's click
        // sound is still playing.
        Assert.NotSame(levels, Scenes.levelMenu);
        ChallengeSelection challenges = Scenes.challengeMenu;
        Run("back challenge");
        Assert.True(challenges.GetComponent<AudioSource>().isPlaying);
        Assert.NotSame(challenges, Scenes.challengeMenu);
        Assert.Equal("MainMenu", SceneManager.sceneName);
    }

    [Fact]
    public void MenuAndPlayShowTheSavedDonutsEveryFrame()
    {
        Start(("Donuts", 4), ("FirstTimeLevel1", 1));
        // The saved count is changed to 5 after the menu has loaded. Seeing 5 shown 0.1 seconds
        // later proves the text is reread from prefs every frame.
        PlayerPrefs.SetInt("Donuts", 5);
        Run("wait 0.1");
        Assert.Equal("5", Scenes.levelMenu.CurrentDonutsText.text);
        Run("level 0");
        PlayerPrefs.SetInt("Donuts", 6);
        Run("wait 0.1");
        // The same every-frame reread holds during play: writing 6 directly is shown within 0.1
        // seconds.
        Assert.Equal("6", Game.CurrentDonutsText.text);
    }
}
