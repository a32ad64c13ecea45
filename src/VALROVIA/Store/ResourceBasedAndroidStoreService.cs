using System;
using UnityEngine;

namespace VALROVIA.Store
{
	/// <summary>
	/// The Android store a build is made for, named in the "AndroidStore" resource; none when the build
	/// has no such resource.
	/// </summary>
	public class ResourceBasedAndroidStoreService
	{
		public enum AndroidStore
		{
			None,
			GooglePlay,
			Amazon
		}

		public static AndroidStore GetAndroidStore()
		{
			TextAsset aAsset = Resources.Load("AndroidStore") as TextAsset;
			return aAsset == null ? AndroidStore.None : (AndroidStore)Enum.Parse(typeof(AndroidStore), aAsset.text.Trim());
		}
	}
}
