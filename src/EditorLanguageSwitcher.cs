/*
 * Pressing L cycles the language, but only after something re-enables the component, which Awake
 * disables.
 */
using UnityEngine;

public class EditorLanguageSwitcher : MonoBehaviour
{
	private void Awake()
	{
		enabled = false;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			PrefMgr.NextLanguage();
		}
	}
}
