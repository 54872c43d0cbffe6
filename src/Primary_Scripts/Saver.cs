/*
 * Typed wrappers over PlayerPrefs. Booleans are stored as the ints 1 and 0, and any other stored
 * int, such as 2, reads back false.
 */
using UnityEngine;

// Saved progress over PlayerPrefs. Absent keys read 0, false and "".
public static class Saver
{
	public static int GetInt(string Key) {return PlayerPrefs.GetInt(Key, 0);}
	
	public static bool GetBoolean(string Key) {return PlayerPrefs.GetInt(Key, 0) == 1;}
	
	public static string Get(string Key) {return PlayerPrefs.GetString(Key, string.Empty);}
	
	public static void Set(string Key, int Value) {PlayerPrefs.SetInt(Key, Value);}
	
	public static void Set(string Key, bool Value) {PlayerPrefs.SetInt(Key, Value ? 1 : 0);}
	
	public static void Set(string Key, string Value) {PlayerPrefs.SetString(Key, Value);}
	
	public static void Save() {PlayerPrefs.Save();}
}
