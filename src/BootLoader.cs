/*
 * The first loader awakened with a given key instantiates its prefab, keeps it across scene loads
 * and records it in the shared dictionary. Later loaders with that key create nothing, and each
 * loader destroys itself at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BootLoader : MonoBehaviour
{
	public Object prefab;

	public string key;

	private static Dictionary<string, Object> instances = new Dictionary<string, Object>();

	private void Awake()
	{
		Object instance = null;
		if (!instances.ContainsKey(key))
		{
			instance = Object.Instantiate(prefab);
			Object.DontDestroyOnLoad(instance);
			instances[key] = instance;
		}
		Object.DestroyImmediate(gameObject);
	}
}
