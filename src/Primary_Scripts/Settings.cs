using UnityEngine;

// Device settings. This is the free edition: nothing turns IsPro on.
public static class Settings
{
	public static float DPI {get {return Screen.dpi == 0 ? 163f : Screen.dpi;}}
	public static float Scale {get {return Screen.height / 320f;}}
	public static string Suffix {get {return Scale >= 2 ? "@2x" : string.Empty;}}
	public static int Quality {get {return Scale >= 2 ? 3 : 2;}}
	public static string DeviceID {get {return SystemInfo.deviceUniqueIdentifier;}}
	public static bool IsPro {get {return false;}}
}
