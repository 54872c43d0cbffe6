/*
 * Holds the sport's data and the rules for the season and the playoffs. State lives only in Saver
 * keys, so each method reads it afresh: Ssn_New starts a season, and Ssn_GameFinished moves it a
 * week per match. Plf_Load fills a bracket, Plf_FoundPerson names your opponent, and Plf_Win moves
 * you up a round. Recordings of other players are one newline-joined string under "Rs", filled by
 * StockRs and CallForRs and drawn from by RandomR and Plf_Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The sport's data: equipment, teams, the season and playoffs, and other players' recordings (Rs).
public class Sports : MonoBehaviour
{
	/// <summary>
	/// BaseStats lines up by index with the kind's StatNames.
	/// </summary>
	public class Item
	{
		public string Name;
		public int Price;
		public float[] BaseStats;
		public Texture Texture;
	}
	
	public class Upgrade
	{
		public string Name;
		/// <summary>
		/// One amount per stat, in StatNames order.
		/// </summary>
		public float[] UpgradeAmount;
		public int UpgradeCostScale;
	}
	
	public class Kind
	{
		public Item[] Items;
		public string[] StatNames;
		public Upgrade[] UpgradeCategories;
	}
	
	// Equipment: the balls. Stats with all upgrades stay at most 1.
	public Kind[] Equipment = {Balls()};
	
	// Season.
	public string[] teamNames = {"Comets", "Rockets", "Titans", "Vipers", "Falcons", "Hornets", "Lions", "Pirates", "Knights", "Storm", "Wolves", "Bears", "Dragons", "Flames", "Rangers", "Sharks"};
	/// <summary>
	/// Four divisions of kSsnTeamsPerDiv teams cover all 16 teams, and the playoff seeding reads
	/// four division winners.
	/// </summary>
	public string[] kSsnDivisions = {"North", "South", "East", "West"};
	public int kSsnTeamsPerDiv = 4;
	/// <summary>
	/// With 16 teams there are only 15 round-robin rounds, so week 16 repeats week 1's games.
	/// </summary>
	public int kSsnWeeksReg = 16;
	/// <summary>
	/// Week 17 holds the semifinals and week 18 the final.
	/// </summary>
	public int kSsnPlfRounds = 2;
	public int kSsnPrize = 500;
	
	// Playoffs.
	public int kPlfRounds = 4;
	public int kPlfPrize = 250;
	
	static Kind Balls()
	{
		string[] Names = {"Rookie", "Street", "Pro", "Blaze", "Comet", "Legend"};
		int[] Prices = {0, 150, 400, 800, 1500, 3000};
		Kind BallKind = new Kind();
		BallKind.StatNames = new string[] {"Accuracy", "Control", "Flair"};
		BallKind.Items = new Item[Names.Length];
		for(int i = 0; i < Names.Length; i++)
		{
			// Stats rise with the index: Rookie has 0.3, 0.28 and 0.2, and Legend has 0.75, 0.73
			// and 0.7.
			BallKind.Items[i] = new Item {Name = Names[i], Price = Prices[i], BaseStats = new float[] {0.3f + i * 0.09f, 0.28f + i * 0.09f, 0.2f + i * 0.1f}, Texture = (Texture)Resources.Load("Ball" + i)};
		}
		BallKind.UpgradeCategories = new Upgrade[]
		{
			new Upgrade {Name = "Grip", UpgradeAmount = new float[] {0.05f, 0, 0.02f}, UpgradeCostScale = 20},
			new Upgrade {Name = "Weight", UpgradeAmount = new float[] {0, 0.05f, 0.02f}, UpgradeCostScale = 40},
			new Upgrade {Name = "Style", UpgradeAmount = new float[] {0.02f, 0.02f, 0.05f}, UpgradeCostScale = 60}
		};
		return BallKind;
	}
	
	// RECORDINGS: "Name;Prefix;Actions", saved as lines of "Rs".
	List<string> Rs() {return new List<string>(Saver.Get("Rs").Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries));}
	
	void AddRs(IEnumerable<string> New)
	{
		List<string> Pool = Rs();
		// Only exact duplicates are skipped; existing order is kept and new lines go at the end.
		foreach(string R in New) {if(!Pool.Contains(R)) {Pool.Add(R);}}
		Saver.Set("Rs", string.Join("\n", Pool));
		Saver.Save();
	}
	
	public virtual void StockRs()
	{
		string[] Names = {"Ace Walker", "Maya Lin", "Big Tony", "Kicker99", "Sam Rivera"};
		string[] Prefixes = {"0,,,0.8,,,3", "1,,,0.73,,,8", "2,,,0.67,,,15", "3,,,0.61,,,22", "4,,,0.55,,,30"};
		List<string> Stock = new List<string>();
		for(int i = 0; i < Names.Length; i++)
		{
			// Seed, then kicks of 0.8-2.0 s gaps; the wider third of them miss.
			string Actions = (i % 2 == 0 ? "-" : "") + (31337 + i * 7919);
			for(int Kick = 0; Kick < 25 + i * 3; Kick++)
			{
				// Gap runs 8 to 20 tenths and Power −60 to 60 hundredths. Kick 0 of the first
				// recording appends ",,0.8,-0.60".
				int Gap = 8 + (Kick * 7 + i * 5) % 13, Power = (Kick * 11 + i * 7) % 121 - 60;
				Actions += ",," + Gap / 10 + "." + Gap % 10 + "," + (Power < 0 ? "-0." : "0.") + Math.Abs(Power).ToString("00");
			}
			Stock.Add(Names[i] + ";" + Prefixes[i] + ";" + Actions);
		}
		AddRs(Stock);
	}
	
	public virtual int NumRs() {return Rs().Count;}
	
	public virtual void CallForRs(int Count) {AddRs(GameServer.Download(Count));}
	
	public virtual string[] RandomR()
	{
		List<string> Pool = Rs();
		// The split stops at three parts, so any ';' inside the actions stays. An empty pool gives
		// null.
		return Pool.Count == 0 ? null : Pool[UnityEngine.Random.Range(0, Pool.Count)].Split(new char[] {';'}, 3);
	}
	
	// SEASON. Kept by Saver and read when needed.
	public virtual void Ssn_New(int Team)
	{
		Ssn_Reset();
		Saver.Set("SsnTeam", Team);
		Saver.Set("SsnWeek", 1);
		Saver.Set("SsnOn", true);
		Saver.Save();
	}
	
	/// <summary>
	/// Empty, since every season value is read from Saver when needed.
	/// </summary>
	public virtual void Ssn_Load() {}
	
	public virtual void Ssn_Reset()
	{
		Saver.Set("SsnOn", false);
		Saver.Set("SsnWeek", 0);
		Saver.Set("SsnTeam", 0);
		// Only wins are cleared; the SsnFinal entries stay until week 17 writes them again.
		for(int Team = 0; Team < teamNames.Length; Team++) {Saver.Set("SsnWins" + Team, 0);}
		Saver.Save();
	}
	
	public virtual bool Ssn_InProgress() {return Saver.GetBoolean("SsnOn");}
	
	public virtual int Ssn_CurWeek() {return Saver.GetInt("SsnWeek");}
	
	public virtual int Ssn_YourTeam() {return Saver.GetInt("SsnTeam");}
	
	public virtual int Ssn_DivisionForTeam(int Team) {return Team / kSsnTeamsPerDiv;}
	
	public virtual int Ssn_WinsForTeam(int Team) {return Saver.GetInt("SsnWins" + Team);}
	
	public virtual int Ssn_CurOpponent()
	{
		int[] Games = Pairs(Ssn_CurWeek());
		// Pairs lists the two teams of each game next to each other, so XOR 1 turns your index
		// into your opponent's: 4 gives 5, and 5 gives 4.
		return Games[Array.IndexOf(Games, Ssn_YourTeam()) ^ 1];
	}
	
	// Rises with the week and the opponent's record; highest in the playoffs.
	public virtual float Ssn_CurDifficulty()
	{
		int Week = Ssn_CurWeek();
		// Week 17 gives 0.85, and week 18 gives 0.95.
		if(Week > kSsnWeeksReg) {return Math.Min(1f, 0.75f + 0.1f * (Week - kSsnWeeksReg));}
		// At week 8 against a 3-win team: 0.2 + 0.15 + 0.4 × 3.5 / 8 = 0.525.
		return Math.Min(1f, 0.2f + 0.3f * Week / kSsnWeeksReg + 0.4f * (Ssn_WinsForTeam(Ssn_CurOpponent()) + 0.5f) / Week);
	}
	
	public virtual int[] Ssn_OrderedDivision(int Division)
	{
		// The sort is stable, so tied teams keep lower numbers first.
		return Enumerable.Range(Division * kSsnTeamsPerDiv, kSsnTeamsPerDiv).OrderByDescending(Ssn_WinsForTeam).ToArray();
	}
	
	public virtual string Ssn_PlayoffNames(int Week)
	{
		int[] Games = Pairs(Week);
		return string.Join("\n", Enumerable.Range(0, Games.Length / 2).Select(i => teamNames[Games[2 * i]] + "," + teamNames[Games[2 * i + 1]]));
	}
	
	public virtual void Ssn_GameFinished(bool Won)
	{
		int Week = Ssn_CurWeek(), You = Ssn_YourTeam();
		int[] Games = Pairs(Week);
		for(int i = 0; i < Games.Length; i += 2)
		{
			int Home = Games[i], Away = Games[i + 1];
			// Your game follows Won; every other game is a coin flip.
			int Winner = Home == You ? (Won ? Home : Away) : Away == You ? (Won ? Away : Home) : (UnityEngine.Random.Range(0, 2) == 0 ? Home : Away);
			// Regular weeks add a win. Week 17 stores each semifinal winner as SsnFinal0 and
			// SsnFinal1, which week 18 plays.
			if(Week <= kSsnWeeksReg)			{Saver.Set("SsnWins" + Winner, Ssn_WinsForTeam(Winner) + 1);}
			else if(Week == kSsnWeeksReg + 1)	{Saver.Set("SsnFinal" + i / 2, Winner);}
		}
		
		// After the regular weeks only division winners go on; a playoff loss ends it.
		bool GoesOn = Week < kSsnWeeksReg || (Week == kSsnWeeksReg ? Ssn_OrderedDivision(Ssn_DivisionForTeam(You))[0] == You : Won);
		if(GoesOn) {Saver.Set("SsnWeek", Week + 1);}
		// The season stays on only while it goes on before week 18, so the final ends it either
		// way, with a win leaving the week at 19.
		Saver.Set("SsnOn", GoesOn && Week < kSsnWeeksReg + kSsnPlfRounds);
		Saver.Save();
	}
	
	// A week's games as pairs of teams: a round robin in regular weeks, then seeded division winners.
	int[] Pairs(int Week)
	{
		// Week 1 is round 0 and week 16 is round 0 again: (16 + 14) % 15 = 0.
		int Rounds = teamNames.Length - 1, Round = (Week + Rounds - 1) % Rounds;
		if(Week == kSsnWeeksReg + 1)
		{
			int[] Seeds = Enumerable.Range(0, kSsnDivisions.Length).Select(Division => Ssn_OrderedDivision(Division)[0]).OrderByDescending(Ssn_WinsForTeam).ToArray();
			// Seeds are ordered by wins, so the first plays the fourth and the second plays the
			// third.
			return new int[] {Seeds[0], Seeds[3], Seeds[1], Seeds[2]};
		}
		if(Week > kSsnWeeksReg) {return new int[] {Saver.GetInt("SsnFinal0"), Saver.GetInt("SsnFinal1")};}
		// Keeping only Team < Opponent lists each game once. In round 0, team 15 plays 0 and team
		// 1 plays ((0 − 1) % 15 + 15) % 15 = 14.
		return Enumerable.Range(0, Rounds + 1).Where(Team => Team < Opponent(Team, Round, Rounds)).SelectMany(Team => new int[] {Team, Opponent(Team, Round, Rounds)}).ToArray();
	}
	
	// The circle method: the last team stays put while the others turn.
	int Opponent(int Team, int Round, int Rounds) {return Team == Rounds ? Round : Team == Round ? Rounds : ((2 * Round - Team) % Rounds + Rounds) % Rounds;}
	
	// PLAYOFFS. A bracket of 16, one list of names per round in "PlfR1".."PlfR4"; you are always first.
	public virtual void Plf_Load()
	{
		// An existing bracket is left alone.
		if(Saver.GetInt("PlfRound") > 0) {return;}
		// Recorded names in a random order; a name with several recordings is used once.
		List<string> Names = Rs().Select(R => R.Split(';')[0]).Distinct().OrderBy(Name => UnityEngine.Random.Range(0f, 1f)).ToList();
		// You always hold slot 0, and "?" holds your opponent's slot until Plf_FoundPerson fills
		// it. Missing names become "Player 1" to "Player 14".
		List<string> Slots = new List<string> {Menus.PlayerName, "?"};
		for(int i = 0; i < 14; i++) {Slots.Add(i < Names.Count ? Names[i] : "Player " + (i + 1));}
		Saver.Set("PlfR1", string.Join("\n", Slots));
		Saver.Set("PlfRound", 1);
		Saver.Save();
	}
	
	/// <summary>
	/// Never below 1, so round 1 is read even before a bracket exists.
	/// </summary>
	public virtual int Plf_GetRound() {return Math.Max(Saver.GetInt("PlfRound"), 1);}
	
	string[] Entrants(int Round) {return Saver.Get("PlfR" + Round).Split('\n');}
	
	public virtual string Plf_NamesByRound(int Round)
	{
		if(Round > Saver.GetInt("PlfRound")) {return string.Empty;}
		string[] Players = Entrants(Round);
		return string.Join("\n", Enumerable.Range(0, Players.Length / 2).Select(i => Players[2 * i] + "," + Players[2 * i + 1]));
	}
	
	public virtual void Plf_FoundPerson(string Name)
	{
		int Round = Plf_GetRound();
		string[] Players = Entrants(Round);
		// Your opponent is always slot 1, because you stay in slot 0 every round.
		Players[1] = Name;
		Saver.Set("PlfR" + Round, string.Join("\n", Players));
		Saver.Save();
	}
	
	public virtual bool Plf_Win()
	{
		int Round = Plf_GetRound();
		// Four rounds take 16 players to 8, 4 and 2; winning round 4 resets the bracket and
		// returns true.
		if(Round >= kPlfRounds)
		{
			Plf_Reset();
			return true;
		}
		string[] Players = Entrants(Round);
		// Pair 0 sends you on; every other pair sends a random member. Sixteen names become eight.
		Saver.Set("PlfR" + (Round + 1), string.Join("\n", Enumerable.Range(0, Players.Length / 2).Select(i => Players[2 * i + (i == 0 ? 0 : UnityEngine.Random.Range(0, 2))])));
		Saver.Set("PlfRound", Round + 1);
		Saver.Save();
		return false;
	}
	
	public virtual void Plf_Reset()
	{
		// Only the round is cleared; the next Plf_Load writes a new PlfR1.
		Saver.Set("PlfRound", 0);
		Saver.Save();
	}
}
