/*
 * Outside the production build, a coroutine counts frames over each window of frequency seconds of
 * real time and writes the rate to the attached GUIText.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class FPSCounter : MonoBehaviour
{
	public float frequency = 0.5f;

	public int FramesPerSec { get; protected set; }

	private void Start()
	{
		if (!PrefMgr.m_ProdVersion)
		{
			StartCoroutine(FPS());
		}
	}

	private IEnumerator FPS()
	{
		while (true)
		{
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			// For example, 30 frames over 0.5 seconds gives 60 fps.
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			gameObject.guiText.text = FramesPerSec + " fps";
		}
	}
}
