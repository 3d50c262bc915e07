/*
 * Holds one app entry from the promotion list. The constructor copies its fields from a JSON
 * object. The icon, banner and video fields start empty and are filled later by downloads, which
 * the Loaded/Exist properties report. IsPromote checks a package name against the entry's list of
 * promoted packages.
 */
using UnityEngine;
using SimpleJSON;
namespace LormeTix.CrossPromotion
{
	[System.Serializable]
	public class AppData
	{
		public string packageName;
		public string appName;
		public string appDesc;
		public bool active;
		public string iconURL;
		public string bannerURL;
		public string videoURL;
		public string androidLink;
		public string iosLink;
		public string[] promotionPackageName;
		public Texture2D appIcon;
		public Texture2D appBanner;
		public string appVideo;
		public AppData(JSONNode jNode)
		{
			packageName = jNode["appid"].Value;
			appName = jNode["appname"].Value;
			appDesc = jNode["appdesc"].Value;
			// Only an appactive value of exactly 1 counts as active; any other number gives false.
			active = jNode["appactive"].AsInt == 1 ? true : false;
			iconURL = jNode["appicon"].Value;
			bannerURL = jNode["appbanner"].Value;
			videoURL = jNode["appvideo"].Value;
			androidLink = jNode["androidlink"].Value;
			iosLink = jNode["ioslink"].Value;
			// The moregameid value is colon-separated, so "a:b" becomes {"a", "b"}. IsPromote
			// matches against these parts exactly.
			promotionPackageName = jNode["moregameid"].Value.Split (':');
		} 

		public bool IconLoaded { get { return appIcon != null; } }
		public bool BannerLoaded { get { return appBanner != null; } }
		public bool VideoExist { get { return !string.IsNullOrEmpty(appVideo); } }

		public bool IsPromote(string packageName)
		{
			foreach (string p in promotionPackageName) {
				if (p.Equals (packageName)) 
				{
					return true;
				}
			}
			return false;
		}
	}
}
