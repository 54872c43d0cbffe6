// Stand-in for the game's server: keeps the match recordings that players upload and hands them out,
// and answers the friend code, friends count and popularity (nobody else plays here, so those stay 0).
using System;
using System.Collections.Generic;

public static class GameServer
{
	static List<string> Recordings = new List<string>();
	
	public static void Upload(string Recording)
	{
		Console.WriteLine("Server: recording uploaded");
		Recordings.Add(Recording);
	}
	
	// Up to Count recordings, the newest first.
	public static string[] Download(int Count)
	{
		Console.WriteLine("Server: " + Math.Min(Count, Recordings.Count) + " recordings sent");
		List<string> Sent = new List<string>(Recordings);
		Sent.Reverse();
		return Sent.GetRange(0, Math.Min(Count, Sent.Count)).ToArray();
	}
	
	public static string FriendCode(string DeviceID)
	{
		Console.WriteLine("Server: friend code sent");
		uint Hash = 17;
		foreach(char C in DeviceID) {Hash = Hash * 31 + C;}
		return (Hash % 100000000).ToString("00000000");
	}
	
	public static int Friends(string Code) {return 0;}
	
	public static int Popularity(string Code) {return 0;}
	
	public static int FriendsWhoEnteredCode(string Code) {return 0;}
}
