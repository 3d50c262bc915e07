/*
 * Acts as a persistent singleton hub that game code calls for ads, purchases, social links and
 * remote settings. On Start it downloads a JSON config by coroutine and stores four integer
 * settings in PlayerPrefs, which the properties read back with defaults until a download succeeds.
 * Ad, purchase and social calls are forwarded to YumiController, IAPController and
 * SocialController components looked up on this object or its children, so those components must
 * sit beneath it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LormeTix.Bridge;
using SimpleJSON;
using UnityEngine.Purchasing;
using LormeTix;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Events;

namespace LormeTix.Bridge{
    public class BridgeController : MonoBehaviour
    {
        //=====Emediate start=====
        public int AllowSkip { get { return PlayerPrefs.GetInt("AllowSkip", 1); } private set { PlayerPrefs.SetInt("AllowSkip", value); } }
        /// <summary>
        /// These settings persist in PlayerPrefs across sessions; before any config arrives the
        /// getters return their defaults, e.g. TimeShowAds reads 60.
        /// </summary>
        public int ShowVipPackageAtStart { get { return PlayerPrefs.GetInt("ShowVipPackageAtStart", 0); } private set { PlayerPrefs.SetInt("ShowVipPackageAtStart", value); } }
        public int TimeShowAds { get { return PlayerPrefs.GetInt("TimeShowAds",60); } private set { PlayerPrefs.SetInt("TimeShowAds", value); } }
        public int PreloadResources { get { return PlayerPrefs.GetInt("PreloadResources", 0); } private set{ PlayerPrefs.SetInt("PreloadResources", value); } }
    
        //=====Instance=====
        public static BridgeController instance;

        //=====Private var=====
        UnityEvent onRewardedVideo = new UnityEvent();
        UnityEvent onCloseIntersitial = new UnityEvent();

        /// <summary>
        /// The first instance is kept across scene loads; any later copy, such as one from
        /// reloading the starting scene, destroys itself so only one bridge exists.
        /// </summary>
        void Awake()
        {
            //Singleton for BridgeController object
            if(instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else{
                Destroy(this.gameObject);
            }
        }

        // Use this for initialization
        void Start()
        {
            LoadGameConfig("https://storage.example/game-config/android_config.txt",(result)=>{
                // Only a non-empty response overwrites the stored settings; otherwise the earlier
                // values or defaults stay in effect.
                if(!string.IsNullOrEmpty(result)){
                    JSONNode json = JSONNode.Parse(result);
                    AllowSkip = json["allowSkip"].AsInt;
                    ShowVipPackageAtStart = json["showVipPackageAtStart"].AsInt;
                    TimeShowAds = json["timeShowAds"].AsInt;
                    PreloadResources = json["preloadResources"].AsInt;
                }
            });
        }

        void LoadGameConfig(string url, System.Action<string> callback)
        {
            string resultStr = string.Empty;
            // The download is asynchronous, so callback runs in a later frame and LoadGameConfig
            // returns before any settings change.
            StartCoroutine(loadFileFromURL(url, (result )=>{
                resultStr = result.text;
                callback?.Invoke(resultStr);
            }));
        }

        IEnumerator loadFileFromURL(string url, System.Action<WWW> callback){
            if (!string.IsNullOrEmpty(url)) {
                using (WWW www = new WWW(url)) {
                    yield return www;
                    // The callback fires only once the request has finished; an empty url yields
                    // nothing and the callback never runs.
                    if (www.isDone && www != null) {
                        callback.Invoke(www);
                    }
                }
            }
        }

        public void ShowBannerAd(){
            Debug.Log("=====Banner Show success!=====");
        }

        public void ShowIntersitialAd(bool isIngame, UnityEvent onCloseEvent){
            Debug.Log("=====Intersitial Show success!=====");


            // When CheckNoAds is true the close event fires at once, so callers continue their
            // flow exactly as if an ad had been shown and closed.
            if (UIManager.instance.CheckNoAds())
            {
                onCloseEvent?.Invoke();
            }
            else{
                GetComponentInChildren<YumiController>().ShowIntersitial(onCloseEvent);
            }
        }

        public bool ShowRewardedAd(UnityEvent onRewarded){
            Debug.Log("=====Rewarded Show success!=====");

            // The result comes straight from YumiController.ShowRewarded, with null passed as its
            // second argument.
            return GetComponentInChildren<YumiController>().ShowRewarded(onRewarded, null);
        }

        /// <summary>
        /// These fire the events created with the object; listeners must be added to them for
        /// either call to have an effect.
        /// </summary>
        public void ContinueAfterCloseIntersitial(){
            onCloseIntersitial?.Invoke();
        }

        public void RewardPlayer(){
            onRewardedVideo?.Invoke();
        }

        /// <summary>
        /// IAPController is looked up on every call, so it must be on this object or a child.
        /// </summary>
        public void PurchaseProduct(string productSku, UnityStringEvent onDonePurchaseEvent){
            Debug.Log("=====Purchase product success!=====");
            GetComponentInChildren<IAPController>().BuyProduct(productSku, onDonePurchaseEvent);
        }

        public void RestorePurchase(){
            Debug.Log("=====Restore Purchase success!=====");
            GetComponentInChildren<IAPController>().RestorePurchases();
        }

        public void RateGame(UnityEvent onRateRewarded){
            Debug.Log("=====Rate Success=====");
            GetComponentInChildren<SocialController>().RateGame();
            // The reward event fires right after the page is requested, without waiting for the
            // player to rate; the share and page methods below follow the same pattern.
            onRateRewarded?.Invoke();
        }

        public void ShareGame(UnityEvent onShareRewarded){
            Debug.Log("=====Share Success=====");
            GetComponentInChildren<SocialController>().ShareGame();
            onShareRewarded?.Invoke();
        }

        public void PublishHighScore(int score){
            Debug.Log("=====Publish Score:" + score + "Success=====");
        }

        public void ShowLeaderBoard(){
            Debug.Log("=====Show Leaderboard success!=====");
        }

        public void ShowFacebook(UnityEvent onOpenFBRewarded){
            Debug.Log("=====Show Facebook Success=====");
            GetComponentInChildren<SocialController>().OpenFacebookPage();
            onOpenFBRewarded?.Invoke();
        }

        public void ShowInstagram(UnityEvent onInstaRewarded){
            Debug.Log("=====Show Instagram Success=====");
            GetComponentInChildren<SocialController>().OpenInstaPage();
            onInstaRewarded?.Invoke();
        }

        /// <summary>
        /// Only logs; the passed event is not invoked here.
        /// </summary>
        public void ShowTwitter(UnityEvent onTwitterRewarded){
            Debug.Log("=====Show Twitter Success=====");
        }

        public void ShowVip(){
            StartCoroutine(coroShowVipPackageAtStart());
        }

        IEnumerator coroShowVipPackageAtStart(){
            // The stored value is checked once; a negative value destroys the bridge object, and
            // the coroutine ends in the same frame either way.
            if (ShowVipPackageAtStart < 0){
                GameObject bridgeObj = FindObjectOfType<BridgeController>().gameObject;
                Destroy(bridgeObj);
            }
            yield break;
        }
    }
}
