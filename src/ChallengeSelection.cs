/*
 * Drives the challenge selection menu. Each button handler plays a click, stores its choice in
 * PlayerPrefs and loads a scene asynchronously, while Update copies the load progress onto the
 * slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class ChallengeSelection : MonoBehaviour
{

    int unlockedlevels;
    AsyncOperation sceneTo;
    public Slider loadingSlider;
    AudioSource _audioSource;
    public GameObject loadingDialog;

    void Awake()
    {

        sceneTo = null;
    }
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Challenge Selection");
    }

    // Update is called once per frame
    void Update()
    {
        if (sceneTo != null)
        {
            // sceneTo stays null until Loading runs, so the slider is left alone before a load
            // starts.
            loadingSlider.value = sceneTo.progress;
        }
    }
    public void PlayClip()
    {
        _audioSource.Play();
    }
    public void GoBackToMainMenu()
    {
        PlayClip();
        StartCoroutine(Loading("MainMenu"));
    }
    public void GotoChallengeGamePlay(int challengeNo)
    {
        // Buttons pass 1-based numbers, and storing challengeNo - 1 gives the child index that
        // GameManager uses: button 3 selects challenges child 2. ChallengeMode 1 makes
        // GameManager.Start take the challenge path.
        PlayerPrefs.SetInt("ChallengeNo", challengeNo - 1);
        PlayerPrefs.SetInt("ChallengeMode", 1);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(1);
            }
        }
        StartCoroutine(Loading("ChallengeGamePlay"));
    }

    IEnumerator Loading(string sceneName)
    {
        loadingDialog.SetActive(true);
        sceneTo = SceneManager.LoadSceneAsync(sceneName);
        yield return sceneTo;
    }
}
