using System.Collections.Generic;
using UnityEngine;

public class BootLoader : MonoBehaviour
{
	public Object prefab;

	public string key;

	private static Dictionary<string, Object> instances = new Dictionary<string, Object>();

	/// <summary>
	/// Only the first loader per key instantiates its prefab and keeps it across scene loads; every
	/// loader object destroys itself.
	/// </summary>
	private void Awake()
	{
		Object @object = null;
		if (!instances.ContainsKey(key))
		{
			@object = Object.Instantiate(prefab);
			Object.DontDestroyOnLoad(@object);
			instances[key] = @object;
		}
		Object.DestroyImmediate(gameObject);
	}
}
