/*
 * Backs buttons that open social pages, open the store rating page and share a screenshot. Start
 * builds the store URL from the app identifier, and both RateGame and the share subject use that
 * field, so they need Start to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocialController : MonoBehaviour
{
    const string RatingURLIOS = "";
    const string RatingURLAndroid = "http://play.google.com/store/apps/details?id={0}"; //Bundle id
    string url;
    string iOSAppID = string.Empty;

    public void Start()
    {
        // The app identifier fills the {0} slot of the store URL.
        url = string.Format(RatingURLAndroid, Application.identifier);
    }

    public void OpenFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/example-studio");
    }

    public void OpenInstaPage()
    {
        Application.OpenURL("https://www.instagram.com/example_studio/");
    }


    //Open store rating.
    public void RateGame()
    {
        Application.OpenURL(url);
    }

    //Share game
    public void ShareGame()
    {
        StartCoroutine(TakeSSAndShare());
    }

    IEnumerator TakeSSAndShare()
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen.
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        // The file name is fixed, so each share overwrites the previous image in the temporary
        // cache.
        string filePath = System.IO.Path.Combine(Application.temporaryCachePath, "shared img.png");
        System.IO.File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);

        // Only the PNG on disk is needed here, which is why the texture could already be
        // destroyed.
        new NativeShare().AddFile(filePath)
            .SetSubject(url).SetText("Game_Name_Here")
            .Share();
    }

}
