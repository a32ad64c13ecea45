/*
 * Judges whether the device is small. In the editor it uses pixel width under 1000; elsewhere it
 * uses a screen diagonal under 6 inches, computed from DPI.
 */
using System;
using UnityEngine;

public class HardwareUtil {

	public HardwareUtil()
	{
	}
    
	public static bool isSmallMobileDevice()
	{
		if( Application.isEditor ){
		    return Screen.width < 1000;
        }
		return isSmallScreenAndroid();
	}

	// xdpi, ydpi: https://developer.android.com/reference/android/util/DisplayMetrics.html#ydpi
	static float ComputeScreenSize(float xdpi, float ydpi)
	{
		// Pixels divided by dots per inch give inches: 1080x1920 at 440 dpi gives about 2.45 by
		// 4.36, a diagonal near 5.0, which counts as small.
		float screenWidth = Screen.width/xdpi;
		float screenHeight = Screen.height/ydpi;
		
		// pythagoras
		return Mathf.Sqrt( screenWidth*screenWidth + screenHeight*screenHeight );
	}

	static bool isSmallScreenAndroid(){
		try {
			float xdpi, ydpi;
			xdpi = ydpi = Screen.dpi;
			// Screen.dpi is 0 when unknown, so the platform metrics are used instead.
			if( xdpi == 0 ){
				xdpi = DisplayMetricsAndroid.XDPI;
				ydpi = DisplayMetricsAndroid.YDPI;
			}
			var screenSize = ComputeScreenSize(xdpi, ydpi);

			return screenSize < 6; // inch
		}
		catch( Exception e ){
			Debug.LogError(e);
		}
		return false;
	}
}
