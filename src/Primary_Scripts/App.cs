// The app's name, its share page, and its achievements.
public static class App
{
	/// <summary>
	/// Ties an ID to its progress, saved under "Achievement_" plus the ID. Menus.Achievement raises
	/// that progress and, when it first reaches 100, pays Value as currency.
	/// </summary>
	public class Achievement
	{
		public string ID;
		public string Name;
		public string Description;
		public int Value;
		/// <summary>
		/// An index into the trophy images. Entries may share one, as two playoff entries and all
		/// three friend entries do.
		/// </summary>
		public int TrophyImage;
		
		public Achievement(string Id, string AchievementName, string AchievementDescription, int Coins, int Trophy)
		{
			ID = Id;
			Name = AchievementName;
			Description = AchievementDescription;
			Value = Coins;
			TrophyImage = Trophy;
		}
		
		// Percent done, 0-100.
		public float Progress {get {return Saver.GetInt("Achievement_" + ID);}}
	}
	
	public static string Name = "Kick Hoops";
	/// <summary>
	/// Put into the rating link that Menus.RateApp opens.
	/// </summary>
	public static string SitePath = "kickhoops";
	
	/// <summary>
	/// Menus.Achievement scans this whole list for a matching ID, so an ID listed twice would pay
	/// its coins twice.
	/// </summary>
	public static Achievement[] Achievements =
	{
		new Achievement("playAMatch", "Kickoff", "Play a match", 10, 0),
		new Achievement("wins1", "Winner", "Win 10 matches", 25, 1),
		new Achievement("wins2", "Champion", "Win 50 matches", 100, 2),
		new Achievement("wins3", "Legend", "Win 400 matches", 500, 3),
		new Achievement("beatFriend1", "Bragging Rights", "Beat a friend", 25, 4),
		new Achievement("beatFriend2", "Friendly Rival", "Beat friends 10 times", 100, 5),
		new Achievement("beatFriend3", "No Mercy", "Beat friends 50 times", 500, 6),
		new Achievement("rematchWins1", "Payback", "Win 2 rematches", 25, 7),
		new Achievement("rematchWins2", "Revenge", "Win 10 rematches", 100, 8),
		new Achievement("rematchWins3", "Nemesis", "Win 50 rematches", 500, 9),
		new Achievement("seasonWins1", "Regular", "Win 10 season games", 25, 10),
		new Achievement("seasonWins2", "Veteran", "Win 50 season games", 100, 11),
		new Achievement("seasonWins3", "Hall of Famer", "Win 400 season games", 500, 12),
		new Achievement("seasonChamp", "Season Champion", "Win a season", 250, 13),
		new Achievement("playoffWins1", "Contender", "Win 10 playoff games", 25, 14),
		new Achievement("playoffWins2", "Clutch", "Win 50 playoff games", 100, 14),
		new Achievement("playoffWins3", "Dynasty", "Win 400 playoff games", 500, 15),
		new Achievement("playoffChamp", "Bracket Buster", "Win the playoffs", 250, 16),
		new Achievement("friend1", "Sociable", "A friend enters your code", 25, 17),
		new Achievement("friend2", "Popular", "5 friends enter your code", 100, 17),
		new Achievement("friend3", "Famous", "20 friends enter your code", 500, 17)
	};
}
