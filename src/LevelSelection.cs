/*
 * Runs the level selection menu. Start unlocks the buttons up to the saved UnlockedLevels. Update
 * refreshes the donut count and the load progress, and OpenSelectedLevel saves the choice before
 * loading GamePlay asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class LevelSelection : MonoBehaviour
{
    public GameObject[] levelBtns;
    int unlockedlevels;
    AsyncOperation sceneTo;
    public Slider loadingSlider;
    public Text CurrentDonutsText;
    AudioSource _audioSource;
    public GameObject loadingDialog;
    void Awake()
    {

        sceneTo = null;
    }
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
        unlockedlevels = PlayerPrefs.GetInt("UnlockedLevels");
        // The loop is inclusive: UnlockedLevels 2 enables buttons 0, 1 and 2. A save without the
        // key reads 0, which still opens the first level.
        for (int i = 0; i <= unlockedlevels; i++)
        {
            levelBtns[i].GetComponent<Button>().interactable = true;
        }
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level Selection");
    }

    // Update is called once per frame
    void Update()
    {
        if (sceneTo != null)
        {
            loadingSlider.value = sceneTo.progress;
        }
        // Read every frame, so donuts earned in GamePlay appear without a refresh.
        ShowCurrentDonuts();
    }
    public void PlayClip()
    {
        _audioSource.Play();
    }
    public void OpenSelectedLevel(int levelNo)
    {
        PlayClip();
        // GameManager.Start reads this as the level index, and ChallengeMode 0 sends it down the
        // normal level path.
        PlayerPrefs.SetInt("OpenSelectedLevel", levelNo);
        PlayerPrefs.SetInt("ChallengeMode", 0);
        if (Application.platform == RuntimePlatform.Android|| Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(1);
            }
        }
        StartCoroutine(Loading("GamePlay"));
    }

    public void GoBackToMainMenu()
    {
        PlayClip();
        StartCoroutine(Loading("MainMenu"));
    }
    void ShowCurrentDonuts()
    {
        CurrentDonutsText.text = PlayerPrefs.GetInt("Donuts").ToString();
    }
    IEnumerator Loading(string sceneName)
    {
        loadingDialog.SetActive(true);
        sceneTo = SceneManager.LoadSceneAsync(sceneName);
        // Yielding the operation keeps the coroutine alive until the scene load finishes, while
        // Update copies its progress to the slider.
        yield return sceneTo;
    }
}
