/*
 * Runs at startup: caps the frame rate, lowers large screens to a 720-pixel-high resolution, and
 * on first launch seeds PlayerPrefs with default progress, settings and inventory before logging a
 * level-1 event to three analytics controllers. Start then loads scene index 1 in the background,
 * mirrors progress on a fill image, and holds activation until loading reaches its 0.9 stage.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    public Image loadingImg;

    void Awake()
    {
        Application.targetFrameRate = 60;
        if (Screen.currentResolution.width > 1280)
        {
            // Keeps the current aspect ratio, e.g. a 1920x1080 screen gives 1.777…, so 720 *
            // 1.777… rounds to a 1280x720 fullscreen.
            float ratio = (float)Screen.width / Screen.height;
            Screen.SetResolution(Mathf.RoundToInt(720 * ratio), 720, true);
        }
        // GetInt returns 0 for a missing key, so only a fresh install takes this branch; setting
        // IsFirstPlay to 1 keeps it from running again.
        if (PlayerPrefs.GetInt("IsFirstPlay") == 0)
        {
            List<int> listBow = new List<int>();
            listBow.Add(0);
            PlayerPrefsX.SetIntArray("BowUnlocked", listBow.ToArray());
            PlayerPrefs.SetInt("IsFirstPlay", 1);
            PlayerPrefs.SetInt("Day", 0);
            PlayerPrefs.SetString("LastOpenDay", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Audio", 1);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("BestScore", 0);
            PlayerPrefs.SetInt("Gold", 0);
            PlayerPrefs.SetInt("IsVipAccess", 0);
            // Language codes: 1 for Russian, 2 for German, 0 for any other system language.
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                PlayerPrefs.SetInt("Language", 1);
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                PlayerPrefs.SetInt("Language", 2);
            }
            else
            {
                PlayerPrefs.SetInt("Language", 0);
            }
            PlayerPrefs.SetInt("MaxLevel", 20);
            PlayerPrefs.SetInt("Heal", 0);
            PlayerPrefs.SetInt("Shield", 0);
            PlayerPrefs.SetInt("TimeOfGift", 5);
            PlayerPrefs.SetInt("TrippleArrow", 0);
            PlayerPrefs.SetInt("FireArrow", 0);
            PlayerPrefs.SetInt("IceArrow", 0);
            PlayerPrefs.SetInt("BombArrow", 0);
            PlayerPrefs.SetInt("CurBow", 0);
            PlayerPrefs.SetInt("CurOutfit", -1);
            // Invoke finds LogFirstPlay by its name string and runs it 0.1 seconds later, so
            // renaming that method breaks this call.
            Invoke("LogFirstPlay", 0.1f);
        }
    }

    void LogFirstPlay()
    {
        FindObjectOfType<FacebookController>().LogLevelEvent(1);
        FindObjectOfType<AppsFlyerController>().LogLevelEvent(1);
        FindObjectOfType<FlurryController>().LogLevelEvent(1);
    }

    void Start()
    {
        LoadLevel(1);
    }

    public void LoadLevel(int scene)
    {
        StartCoroutine(LoadAsyncGame(scene));
    }

    IEnumerator LoadAsyncGame(int scene)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(scene);
        // While activation is held, Unity stops progress at 0.9 and isDone stays false, so the
        // loop keeps polling once per frame.
        operation.allowSceneActivation = false;
        while (!operation.isDone)
        {
            float progress = operation.progress;
            // Check if the load has finished
            loadingImg.fillAmount = progress;
            // Reaching the held 0.9 stage fills the bar and releases activation, after which the
            // scene switches and isDone ends the loop.
            if (progress == 0.9f)
            {
                loadingImg.fillAmount = 1;
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
    }

}
