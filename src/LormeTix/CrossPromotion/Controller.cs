/*
 * Runs the cross-promotion for one game as a persistent singleton. Init stores the game's package
 * name and starts a coroutine that fetches the app list through the Loader every 30 seconds until
 * a usable list arrives. Each reply is parsed into allAppData, the game's own entry is found, and
 * the apps it promotes are kept in promotionAppData. A rotation index saved in PlayerPrefs picks
 * the current promoted app, whose icon, banner and video are then downloaded, with an event raised
 * for each. The public getters return pieces of that current entry, or null or empty before it is
 * ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SimpleJSON;
using System;

public class UnityStringEvent : UnityEvent<string>
{
}

public class UnityIntEvent : UnityEvent<int>
{
}

namespace LormeTix.CrossPromotion
{

	public class Controller : MonoBehaviour
	{
		public static Controller instance;
		private Loader loader;

		private string getURL = "https://promo-data.example/appdata.txt";
		private string packageName = string.Empty;
		private List<AppData> allAppData = new List<AppData>();
		private List<AppData> promotionAppData = new List<AppData>();
		private AppData myAppData;
		[HideInInspector]
		public UnityEvent bannerReady;
		[HideInInspector]
		public UnityEvent iconReady;
		[HideInInspector]
		public UnityEvent videoReady;
		[HideInInspector]
		public UnityIntEvent metadataReady;

		/// <summary>
		/// Index into promotionAppData of the app being shown. It is kept in PlayerPrefs, so it
		/// survives restarts.
		/// </summary>
		private int ShowingPackage
		{
			get{ return PlayerPrefs.GetInt ("ShowingPackage", 0); }
			set{ PlayerPrefs.SetInt ("ShowingPackage", value); }
		}

		/// <summary>
		/// Counts successful list replies since the index last advanced, also kept in PlayerPrefs.
		/// </summary>
		private int ShowCount
		{
			get{ return PlayerPrefs.GetInt ("ShowCount", 0); }
			set{ PlayerPrefs.SetInt ("ShowCount", value); }
		}


		private void Awake()
		{
			// The first instance becomes the singleton and survives scene loads; any later copy
			// destroys its own GameObject.
			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad (this.gameObject);
			} else
			{
				Destroy(this.gameObject);
			}

			// The events are created here, so listeners added before Awake are replaced and lost.
			bannerReady = new UnityEvent ();
			iconReady = new UnityEvent ();
			videoReady = new UnityEvent ();
			metadataReady = new UnityIntEvent ();
		}

		public bool isActive
		{
			get
			{
				if (myAppData == null)
				{
					return false;
				}
				return myAppData.active;
			}
		}

		private bool isReady 
		{
			get
			{
				// Needs both a parsed list and at least one app promoted by this game's entry.
				return allAppData.Count > 0 && promotionAppData.Count > 0;
			}
		}

		private AppData CurrentAppData
		{
			get
			{
				if (!isReady)
				{
					return null;
				} 
				// RequestAppData wraps ShowingPackage to 0 whenever it reaches the promoted count,
				// which keeps this index within range.
				return promotionAppData[ShowingPackage];
			}
		}

		public void Init(string packageName)
		{
			// The Loader must sit on the same GameObject. Init must run before any request,
			// because the coroutine uses loader.
			loader = GetComponent<Loader> ();
			this.packageName = packageName;
			StartCoroutine (RequestAppData ());
		}

		IEnumerator RequestAppData()
		{
			// Each pass starts a request and then waits 30 seconds. The loop ends after a wait
			// that follows a reply which made isReady true.
			while (!isReady) {		
				loader.GetText (getURL, result => {
					if(!string.IsNullOrEmpty(result))
					{
						Debug.Log(result);
						// Each reply replaces the last, so a repeated poll adds no entry twice.
						allAppData.Clear();
						promotionAppData.Clear();
						var appDataJson = JSONNode.Parse(result) as JSONArray;
						foreach(JSONNode node in appDataJson)
						{
							AppData ad = new AppData(node);
							allAppData.Add(ad);
							// If no entry matches this game's package name, myAppData stays null
							// and nothing is promoted.
							if(ad.packageName.Equals(packageName))
							{
								myAppData = ad;
							}
						}

						foreach (AppData ad in allAppData)
						{
							if(myAppData != null && myAppData.IsPromote(ad.packageName))
							{
								promotionAppData.Add(ad);
							}
						}
						// Example: ShowCount goes 0→1→2, and on the third reply it reaches 3,
						// resets to 0, and ShowingPackage goes 0→1. With two promoted apps, the
						// next advance to 2 wraps back to 0. Polling stops once isReady holds, so
						// one reply per session is typical.
						ShowCount++;
						if(ShowCount >= 3)
						{
							ShowCount = 0;
							ShowingPackage++;
						}
						if(ShowingPackage >= promotionAppData.Count)
						{
							ShowingPackage = 0;
						}
						// Listeners receive the index even when nothing is promoted, in which case
						// it is 0.
						metadataReady.Invoke(ShowingPackage);
						// Must run after ShowingPackage is settled, since CurrentAppData reads it;
						// with nothing to promote there is nothing to fetch.
						if(isReady)
						{
							GetAppResources();
						}
					}
				});
				yield return new WaitForSeconds (30);
			} 
		}


		/// <summary>
		/// Asks Android's package manager for a launch intent. A null intent or any exception
		/// counts as not installed. It relies on Android Java interop.
		/// </summary>
		private bool CheckAppInstallation(string bundleId)
		{
			bool installed = false;
			// Instantiate the UnityPlayer class from Android
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// Instantiate the getPackageManager
			AndroidJavaObject packageManager =  activity.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject launchIntent = null;
			try {
				launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleId);
				if(launchIntent == null) {
					installed = false;
				} else {
					installed=true;
				}

			} catch(Exception) {
				installed = false;
			}
			return installed;
		}

		void GetAppResources()
		{
			// Start times are captured before each request so the callbacks can log the elapsed
			// seconds.
			float startIcon = 0f;
			float startBanner = 0f;
			float startVideo = 0f;
			// Each asset is fetched only if the current entry lacks it. The callbacks look up
			// CurrentAppData again when they fire instead of holding the entry.
			if(!CurrentAppData.IconLoaded)
			{
				Debug.Log ("Downloading Icon "+ CurrentAppData.packageName);
				startIcon = Time.time;
				loader.GetImage (CurrentAppData.iconURL, result => {
					CurrentAppData.appIcon = result;
					Debug.Log("Done load Icon:" +CurrentAppData.packageName +" in: "+ (Time.time - startIcon) +" seconds");
					iconReady.Invoke();
				});
			}

			if(!CurrentAppData.BannerLoaded)
			{
				Debug.Log ("Downloading Banner "+CurrentAppData.packageName);
				startBanner = Time.time;
				loader.GetImage (CurrentAppData.bannerURL, result => {
					CurrentAppData.appBanner = result;
					Debug.Log("Done load Banner "+ CurrentAppData.packageName +" in: "+ (Time.time - startBanner) +" seconds");
					bannerReady.Invoke();
				});
			}

			// VideoExist tests appVideo, the local file path, not videoURL. If videoURL is empty,
			// the Loader starts no download and this callback never runs.
			if(!CurrentAppData.VideoExist)
			{
				Debug.Log ("Downloading Video " +CurrentAppData.packageName);
				startVideo = Time.time;
				loader.GetVideo (CurrentAppData.videoURL, result => {
					GameController.instance.isVideoReady = true;
					CurrentAppData.appVideo = result;
					Debug.Log("Done load Video "+ CurrentAppData.packageName +" in: "+ (Time.time - startVideo) +" seconds");
					videoReady.Invoke();
				});
			}
		}

		public Texture2D GetIcon()
		{
			if (CurrentAppData != null && CurrentAppData.IconLoaded) 
			{
				return CurrentAppData.appIcon;
			}
			return null;
		}

		public Texture2D GetBanner()
		{
			if (CurrentAppData != null && CurrentAppData.BannerLoaded) 
			{
				return CurrentAppData.appBanner;
			}
			return null;
		}

		/// <summary>
		/// Returns the local video path, which is null until the download callback stores it.
		/// </summary>
		public string GetVideo()
		{
			if (CurrentAppData != null) {
				return CurrentAppData.appVideo;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns only the Android store link; iosLink is not read here.
		/// </summary>
		public string GetStoreURL()
		{
			if (CurrentAppData != null)
			{
				return CurrentAppData.androidLink;
			}
			return string.Empty;
		}
	}
}
