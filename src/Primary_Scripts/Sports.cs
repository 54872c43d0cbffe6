using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The sport's data: equipment, teams, the season and playoffs, and other players' recordings (Rs).
public class Sports : MonoBehaviour
{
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
	public string[] kSssnDivisions = {"North", "South", "East", "West"};
	public int kSsnTeamsPerDiv = 4;
	public int kSsnWeeksReg = 16;
	public int kSsnPlfRounds = 2;
	public int kSsnPrize = 500;
	
	// Playoffs.
	public int kPlfRounds = 4;
	public int kPlfPrize = 250;
	
	static Kind Balls()
	{
		string[] Names = {"Rookie", "Street", "Pro", "Blaze", "Comet", "Legend"};
		int[] Prices = {0, 150, 400, 800, 1500, 3000};
		Kind K = new Kind();
		K.StatNames = new string[] {"Accuracy", "Control", "Flair"};
		K.Items = new Item[Names.Length];
		for(int i = 0; i < Names.Length; i++)
		{
			K.Items[i] = new Item {Name = Names[i], Price = Prices[i], BaseStats = new float[] {0.3f + i * 0.09f, 0.28f + i * 0.09f, 0.2f + i * 0.1f}, Texture = (Texture)Resources.Load("Ball" + i)};
		}
		K.UpgradeCategories = new Upgrade[]
		{
			new Upgrade {Name = "Grip", UpgradeAmount = new float[] {0.05f, 0, 0.02f}, UpgradeCostScale = 20},
			new Upgrade {Name = "Weight", UpgradeAmount = new float[] {0, 0.05f, 0.02f}, UpgradeCostScale = 40},
			new Upgrade {Name = "Style", UpgradeAmount = new float[] {0.02f, 0.02f, 0.05f}, UpgradeCostScale = 60}
		};
		return K;
	}
	
	// RECORDINGS: "Name;Prefix;Actions", saved as lines of "Rs".
	List<string> Rs() {return new List<string>(Saver.Get("Rs").Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries));}
	
	void AddRs(IEnumerable<string> New)
	{
		List<string> L = Rs();
		foreach(string R in New) {if(!L.Contains(R)) {L.Add(R);}}
		Saver.Set("Rs", string.Join("\n", L));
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
			string A = (i % 2 == 0 ? "-" : "") + (31337 + i * 7919);
			for(int k = 0; k < 25 + i * 3; k++)
			{
				int G = 8 + (k * 7 + i * 5) % 13, X = (k * 11 + i * 7) % 121 - 60;
				A += ",," + G / 10 + "." + G % 10 + "," + (X < 0 ? "-0." : "0.") + Math.Abs(X).ToString("00");
			}
			Stock.Add(Names[i] + ";" + Prefixes[i] + ";" + A);
		}
		AddRs(Stock);
	}
	
	public virtual int NumRs() {return Rs().Count;}
	
	public virtual void CallForRs(int n) {AddRs(GameServer.Download(n));}
	
	public virtual string[] RandomR()
	{
		List<string> L = Rs();
		return L.Count == 0 ? null : L[UnityEngine.Random.Range(0, L.Count)].Split(new char[] {';'}, 3);
	}
	
	// SEASON. Kept by Saver and read when needed.
	public virtual void Ssn_New(int team)
	{
		Ssn_Reset();
		Saver.Set("SsnTeam", team);
		Saver.Set("SsnWeek", 1);
		Saver.Set("SsnOn", true);
		Saver.Save();
	}
	
	public virtual void Ssn_Load() {}
	
	public virtual void Ssn_Reset()
	{
		Saver.Set("SsnOn", false);
		Saver.Set("SsnWeek", 0);
		Saver.Set("SsnTeam", 0);
		for(int t = 0; t < teamNames.Length; t++) {Saver.Set("SsnWins" + t, 0);}
		Saver.Save();
	}
	
	public virtual bool Ssn_InProgress() {return Saver.GetBoolean("SsnOn");}
	
	public virtual int Ssn_CurWeek() {return Saver.GetInt("SsnWeek");}
	
	public virtual int Ssn_YourTeam() {return Saver.GetInt("SsnTeam");}
	
	public virtual int Ssn_DivisionForTeam(int team) {return team / kSsnTeamsPerDiv;}
	
	public virtual int Ssn_WinsForTeam(int team) {return Saver.GetInt("SsnWins" + team);}
	
	public virtual int Ssn_CurOpponent()
	{
		int[] P = Pairs(Ssn_CurWeek());
		return P[Array.IndexOf(P, Ssn_YourTeam()) ^ 1];
	}
	
	// Rises with the week and the opponent's record; highest in the playoffs.
	public virtual float Ssn_CurDifficulty()
	{
		int w = Ssn_CurWeek();
		if(w > kSsnWeeksReg) {return Math.Min(1f, 0.75f + 0.1f * (w - kSsnWeeksReg));}
		return Math.Min(1f, 0.2f + 0.3f * w / kSsnWeeksReg + 0.4f * (Ssn_WinsForTeam(Ssn_CurOpponent()) + 0.5f) / w);
	}
	
	public virtual int[] Ssn_OrderedDivision(int division)
	{
		return Enumerable.Range(division * kSsnTeamsPerDiv, kSsnTeamsPerDiv).OrderByDescending(Ssn_WinsForTeam).ToArray();
	}
	
	public virtual string Ssn_PlayoffNames(int week)
	{
		int[] P = Pairs(week);
		return string.Join("\n", Enumerable.Range(0, P.Length / 2).Select(i => teamNames[P[2 * i]] + "," + teamNames[P[2 * i + 1]]));
	}
	
	public virtual void Ssn_GameFinished(bool won)
	{
		int w = Ssn_CurWeek(), You = Ssn_YourTeam();
		int[] P = Pairs(w);
		for(int i = 0; i < P.Length; i += 2)
		{
			int A = P[i], B = P[i + 1];
			int Win = A == You ? (won ? A : B) : B == You ? (won ? B : A) : (UnityEngine.Random.Range(0, 2) == 0 ? A : B);
			if(w <= kSsnWeeksReg)			{Saver.Set("SsnWins" + Win, Ssn_WinsForTeam(Win) + 1);}
			else if(w == kSsnWeeksReg + 1)	{Saver.Set("SsnFinal" + i / 2, Win);}
		}
		
		// After the regular weeks only division winners go on; a playoff loss ends it.
		bool Go = w < kSsnWeeksReg || (w == kSsnWeeksReg ? Ssn_OrderedDivision(Ssn_DivisionForTeam(You))[0] == You : won);
		if(Go) {Saver.Set("SsnWeek", w + 1);}
		Saver.Set("SsnOn", Go && w < kSsnWeeksReg + kSsnPlfRounds);
		Saver.Save();
	}
	
	// A week's games as pairs of teams: a round robin in regular weeks, then seeded division winners.
	int[] Pairs(int Week)
	{
		int M = teamNames.Length - 1, R = (Week + M - 1) % M;
		if(Week == kSsnWeeksReg + 1)
		{
			int[] S = Enumerable.Range(0, kSssnDivisions.Length).Select(d => Ssn_OrderedDivision(d)[0]).OrderByDescending(Ssn_WinsForTeam).ToArray();
			return new int[] {S[0], S[3], S[1], S[2]};
		}
		if(Week > kSsnWeeksReg) {return new int[] {Saver.GetInt("SsnFinal0"), Saver.GetInt("SsnFinal1")};}
		return Enumerable.Range(0, M + 1).Where(t => t < Opp(t, R, M)).SelectMany(t => new int[] {t, Opp(t, R, M)}).ToArray();
	}
	
	int Opp(int T, int R, int M) {return T == M ? R : T == R ? M : ((2 * R - T) % M + M) % M;}
	
	// PLAYOFFS. A bracket of 16, one list of names per round in "PlfR1".."PlfR4"; you are always first.
	public virtual void Plf_Load()
	{
		if(Saver.GetInt("PlfRound") > 0) {return;}
		List<string> Names = Rs().Select(R => R.Split(';')[0]).Distinct().OrderBy(n => UnityEngine.Random.Range(0f, 1f)).ToList();
		List<string> Slots = new List<string> {Menus.PlayerName, "?"};
		for(int i = 0; i < 14; i++) {Slots.Add(i < Names.Count ? Names[i] : "Player " + (i + 1));}
		Saver.Set("PlfR1", string.Join("\n", Slots));
		Saver.Set("PlfRound", 1);
		Saver.Save();
	}
	
	public virtual int Plf_GetRound() {return Math.Max(Saver.GetInt("PlfRound"), 1);}
	
	string[] Entrants(int round) {return Saver.Get("PlfR" + round).Split('\n');}
	
	public virtual string Plf_NamesByRound(int round)
	{
		if(round > Saver.GetInt("PlfRound")) {return string.Empty;}
		string[] E = Entrants(round);
		return string.Join("\n", Enumerable.Range(0, E.Length / 2).Select(i => E[2 * i] + "," + E[2 * i + 1]));
	}
	
	public virtual void Plf_FoundPerson(string name)
	{
		int R = Plf_GetRound();
		string[] E = Entrants(R);
		E[1] = name;
		Saver.Set("PlfR" + R, string.Join("\n", E));
		Saver.Save();
	}
	
	public virtual bool Plf_Win()
	{
		int R = Plf_GetRound();
		if(R >= kPlfRounds)
		{
			Plf_Reset();
			return true;
		}
		string[] E = Entrants(R);
		Saver.Set("PlfR" + (R + 1), string.Join("\n", Enumerable.Range(0, E.Length / 2).Select(i => E[2 * i + (i == 0 ? 0 : UnityEngine.Random.Range(0, 2))])));
		Saver.Set("PlfRound", R + 1);
		Saver.Save();
		return false;
	}
	
	public virtual void Plf_Reset()
	{
		Saver.Set("PlfRound", 0);
		Saver.Save();
	}
}
