// Stand-in for Game Center: signs the local player in, keeps the reported scores and achievements,
// and offers realtime matches in which no live opponent is ever found and no invite is accepted.
using System;
using System.Collections.Generic;

public static class GameCenter
{
	// The local player's name (a setting).
	public static string LocalName = "Player";
	public static bool Authenticated;
	public static Dictionary<string, long> Scores = new Dictionary<string, long>();
	public static Dictionary<string, float> Achievements = new Dictionary<string, float>();
	
	public static string Authenticate()
	{
		Console.WriteLine("Game Center: signed in as " + LocalName);
		Authenticated = true;
		return LocalName;
	}
	
	public static void ReportScore(string Board, long Score)
	{
		Console.WriteLine("Game Center: " + Board + " " + Score);
		Scores[Board] = Score;
	}
	
	public static void ReportAchievement(string ID, float Percent)
	{
		Console.WriteLine("Game Center: achievement " + ID + " " + Percent + "%");
		Achievements[ID] = Percent;
	}
	
	public static void ShowLeaderboards()
	{
		Console.WriteLine("Game Center: leaderboards");
		foreach(KeyValuePair<string, long> Score in Scores) {Console.WriteLine("  " + Score.Key + ": " + LocalName + " " + Score.Value);}
	}
	
	// No live opponent is ever found here.
	public static bool FindRealtimeMatch(int Mode)
	{
		Console.WriteLine("Game Center: looking for a live opponent... none found");
		return false;
	}
	
	public static void InviteFriend(int Mode) {Console.WriteLine("Game Center: invite sent, nobody accepted");}
	
	// No match is ever connected, so sends go nowhere.
	public static bool Send(string Data, bool Reliable) {return false;}
}
