/*
 * Builds a Facebook feed-dialog URL from the given fields and opens it through ScIntro.OpenUrl.
 * Sharing is offered only outside the school version.
 */
using UnityEngine;

namespace VALROVIA
{
	public class Facebook
	{
		private Facebook()
		{
		}

		public static bool CanFeatureFacebookShare()
		{
			return !PrefMgr.IsSchoolVersion();
		}

		public static void OpenFacebookShare(string app_id, string link, string picture, string name, string caption, string description, string redirect_uri)
		{
			// Every parameter except app_id is URL-escaped before concatenation.
			string url = "https://www.facebook.com/dialog/feed?app_id=" + app_id + "&link=" + WWW.EscapeURL(link) + "&picture=" + WWW.EscapeURL(picture) + "&name=" + WWW.EscapeURL(name) + "&caption=" + WWW.EscapeURL(caption) + "&description=" + WWW.EscapeURL(description) + "&redirect_uri=" + WWW.EscapeURL(redirect_uri);
			ScIntro.OpenUrl(url, "Facebook Share", true);
		}
	}
}
