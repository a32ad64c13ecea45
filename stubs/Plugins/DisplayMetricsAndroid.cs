// Stand-in for DisplayMetricsAndroid, the Android display-metrics helper: the dots per inch of this display.
using UnityEngine;

public class DisplayMetricsAndroid
{
	public static float XDPI = Screen.dpi;
	public static float YDPI = Screen.dpi;
}
