/*
 * Caches the Camera on a named object and deactivates that object, so the camera draws only when
 * Render is called.
 */
using UnityEngine;

public class FrontCameraMgr
{
	public static Camera m_CameraFront = null;
	
	public static void SetFrontCamera(string Name)
	{
		GameObject go = GameObject.Find(Name);    	    
		// A missing object leaves any earlier camera in place.
		if (go == null)
            return;

		m_CameraFront = (Camera)go.GetComponent("Camera");
		go.SetActive(false);
	}

	public static void Render()
	{
		if (m_CameraFront != null)
		{
			m_CameraFront.Render();
		}
	}
}
