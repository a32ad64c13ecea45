/*
 * Returns the device model and a fixed text for the unique device identifier.
 */
using UnityEngine;

public class SystemInfoUtil
{
	public static string GetDeviceModel()
	{
		return SystemInfo.deviceModel;
	}
	
	public static string GetDeviceUniqueIdentifier()
	{
		return "N/A";
	}
}
