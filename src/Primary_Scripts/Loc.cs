/*
 * Maps text keys to fixed English strings for display. Callers pass a key to L, and the table
 * lives in memory, built when the class is first used.
 */
using System.Collections.Generic;

// The game's English text by key. A key with no text reads as itself ("Good Game").
public static class Loc
{
	/// <summary>
	/// Keys must be unique: a duplicate in this initializer would throw ArgumentException when the
	/// class first loads.
	/// </summary>
	static Dictionary<string, string> English = new Dictionary<string, string>
	{
		{"ModesDescription", "Kick the ball through the hoop from spot after spot before your opponent does. Play an exhibition against players from around the world, lead a team through a season, or win the playoffs bracket."},
		{"T1_Welcome", "Welcome!"},
		{"T1_Start", "Tap GET MORE to visit the store and collect your"},
		{"T1_50Gold", "50 free gold"},
		{"T1_Claim", "Then tap PLAY to pick a match."},
		{"S_Congrats", "Congratulations!"},
		{"S_WonSeason", "You are the champion!"},
		{"S_Sorry", "Sorry"},
		{"S_MissedPlayoffs", "Your team missed the playoffs."},
		{"S_Eliminated", "Your team was eliminated from the playoffs."},
		{"P_Eliminated", "You were eliminated. The bracket starts over."},
		{"S_NewSeason", "New Season"},
		{"S_NewSeasonEx", "Start a new season? This season will be lost."},
		{"YOU", "You"},
		{"OPP", "Opp"},
		{"PopularityEx", "No popularity bonus in a season."},
		{"FriendLast", "Can you beat me?"},
		{"Level", "Level"},
		{"Round", "Round"},
		{"Week", "Week"},
		{"Trophies", "Trophies"},
		{"Completion", "Completion"},
		{"NotEnough", "Not Enough Coins"},
		{"GetMoreNow", "Get more coins now?"},
		{"Paused", "Paused"},
		{"QuitWarning", "Quitting counts as a loss."},
		{"Quit", "Quit"},
		{"Resume", "Resume"},
		{"Yes", "Yes"},
		{"No", "No"},
		{"Accuracy", "Accuracy"},
		{"Control", "Control"},
		{"Flair", "Flair"},
		{"FindingMatch", "Finding a match"},
		{"Rematch", "Rematch?"},
		{"PrizeReady", "Ready!"},
		{"RateTitle", "Enjoying the game?"},
		{"RateBody", "Please take a moment to rate it."}
	};
	
	/// <summary>
	/// Lookup uses the dictionary's default ordinal, case-sensitive comparison, so L("yes") misses
	/// "Yes" and returns "yes" unchanged. A null key throws ArgumentNullException from TryGetValue
	/// rather than coming back as itself.
	/// </summary>
	public static string L(string Key)
	{
		string Text;
		if(English.TryGetValue(Key, out Text)) {return Text;}
		return Key;
	}
}
