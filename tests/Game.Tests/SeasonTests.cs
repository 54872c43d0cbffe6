/*
 * Plays a season and the playoffs through the menus and through Game.Sport, which holds the
 * schedule, records and brackets. NewSeason signs in with the first PlaySeason tap, opens team
 * selection with the second and picks a team. Each week is then played, quit from the pause popup,
 * or finished directly with Ssn_GameFinished to jump ahead. A playoff match needs a recording in
 * the pool before each play, and Pool supplies it.
 */
using System.Linq;
using Xunit;

// The season and the playoffs.
public class SeasonTests
{
	static World NewSeason(int Team)
	{
		World W = new World();
		W.Tap("PlaySeason");
		W.Tap("PlaySeason");
		W.Tap("SeasonNTeamButton" + Team);
		return W;
	}
	
	/// <summary>
	/// Sixteen teams meet in pairs, so each finished week adds eight wins to this sum.
	/// </summary>
	static int TotalWins() {return Enumerable.Range(0, 16).Sum(Game.Sport.Ssn_WinsForTeam);}
	
	// Quits this week's game from the pause popup, which counts as a loss.
	static void QuitWeek(World W, string Play)
	{
		W.Tap(Play);
		W.WaitFor(() => W.Shown("Pause"));
		W.Tap("Pause");
		// PopupTwo1 confirms the quit.
		W.Tap("PopupTwo1");
	}
	
	[Fact]
	public void NewSeasonShowsWeekOneAndTheStandings()
	{
		World W = new World();
		W.Tap("PlaySeason");
		W.Tap("PlaySeason");
		Assert.True(W.Shown("SeasonN"));
		Assert.True(W.Shown("SeasonNTeamImage15"));
		W.Tap("SeasonNTeamButton3");
		Assert.True(W.Shown("SeasonR"));
		Assert.Equal("Week: 1/16", W.Text("SeasonRWeek"));
		Assert.Equal("(0-0)", W.Text("SeasonROppRecord"));
		Assert.Equal("+500", W.Text("SeasonRPrizeAmount"));
		Assert.Equal("North", W.Text("SeasonRStandingsDivisions0"));
		Assert.Equal("Comets\nRockets\nTitans\nVipers", W.Text("SeasonRStandingsTeams0"));
		Assert.Equal("0-0\n0-0\n0-0\n0-0", W.Text("SeasonRStandingsRecords1"));
		W.Tap("SeasonRArrow");
		Assert.Equal("West", W.Text("SeasonRStandingsDivisions1"));
		W.Tap("SeasonRArrow");
		Assert.Equal("North", W.Text("SeasonRStandingsDivisions0"));
	}
	
	[Fact]
	public void WeekIsPlayedAgainstTheAIAndEveryRecordMoves()
	{
		World W = NewSeason(3);
		W.Tap("SeasonRPlay");
		// A season week is played against the AI, marked by GameMode -1, not simulated.
		Assert.Equal(-1, Menus.GameMode);
		Assert.False(Menus.IsSim);
		W.WaitFor(() => W.Shown("Pause"));
		W.WaitFor(() => Menus.GameEnded);
		W.Tap("GameOverContinue");
		Assert.Equal("Week: 2/16", W.Text("SeasonRWeek"));
		// After one week every team has played once, giving eight wins in all and no 0-0 record.
		Assert.Equal(8, TotalWins());
		Assert.DoesNotContain("0-0", W.Text("SeasonRStandingsRecords0"));
		
		// A quit still finishes the week, so the season moves to week 3 with 16 wins.
		QuitWeek(W, "SeasonRPlay");
		Assert.True(W.Shown("SeasonR"));
		Assert.Equal("Week: 3/16", W.Text("SeasonRWeek"));
		Assert.Equal(16, TotalWins());
	}
	
	[Fact]
	public void OnlyDivisionWinnersGoOnAndAPlayoffLossEndsIt()
	{
		World W = NewSeason(0);
		// Fifteen losses plus the quit keep the team out of the playoffs.
		for(int Week = 1; Week < 16; Week++) {Game.Sport.Ssn_GameFinished(false);}
		QuitWeek(W, "SeasonRPlay");
		Assert.Equal("Your team missed the playoffs.", W.Text("PopupBody").Replace("\n", " "));
		Assert.True(W.Shown("SeasonN"));
		
		W = NewSeason(0);
		// Sixteen wins take the team to round 1 of two playoff rounds, and quitting there
		// eliminates it.
		for(int Week = 1; Week < 17; Week++) {Game.Sport.Ssn_GameFinished(true);}
		W.Tap("MainPlay");
		W.Tap("PlaySeason");
		Assert.Equal("Round: 1/2", W.Text("SeasonPRound"));
		Assert.StartsWith("Comets,", W.Text("SeasonPNames1"));
		QuitWeek(W, "SeasonPPlay");
		Assert.Equal("Your team was eliminated from the playoffs.", W.Text("PopupBody").Replace("\n", " "));
		Assert.False(Game.Sport.Ssn_InProgress());
	}
	
	[Fact]
	public void WinningTheFinalPaysTheSeasonPrize()
	{
		World W = NewSeason(0);
		// A seventeenth win reaches the final, whose bracket has two names.
		for(int Week = 1; Week < 18; Week++) {Game.Sport.Ssn_GameFinished(true);}
		Assert.Equal(2, Game.Sport.Ssn_PlayoffNames(17).Split('\n').Length);
		W.Tap("MainPlay");
		W.Tap("PlaySeason");
		Assert.Equal("Round: 2/2", W.Text("SeasonPRound"));
		W.Tap("SeasonPPlay");
		W.WaitFor(() => W.Shown("Score"));
		// Straight kicks are repeated until the match ends.
		while(!Menus.GameEnded)
		{
			W.Camera.Kick(UnityEngine.Vector2.zero);
			W.WaitFor(() => !W.Field<bool>("Kicked") || Menus.GameEnded);
		}
		Assert.Equal("You are the champion!", W.Text("PopupBody"));
		// Winning the final moves the week on to 19.
		Assert.Equal(19, Game.Sport.Ssn_CurWeek());
		// The total is the 50-coin setup prize plus everything the final paid, including the 500
		// season prize.
		Assert.Equal(50 + 10 + 500 + 250 + 5 + 2 + 5, W.Coins);
	}
	
	[Fact]
	public void NewSeasonPopupResetsOnlyOnYes()
	{
		World W = NewSeason(5);
		Game.Sport.Ssn_GameFinished(true);
		// PopupTwo2 declines the reset and keeps week 2. PopupTwo1 confirms it and returns to team
		// selection.
		W.Tap("SeasonRNew");
		W.Tap("PopupTwo2");
		Assert.Equal(2, Game.Sport.Ssn_CurWeek());
		W.Tap("SeasonRNew");
		W.Tap("PopupTwo1");
		Assert.True(W.Shown("SeasonN"));
		Assert.False(Game.Sport.Ssn_InProgress());
	}
	
	[Fact]
	public void ScheduleHasEveryTeamPlayEveryWeekAndNeverItself()
	{
		World W = NewSeason(6);
		for(int Week = 1; Week <= 16; Week++)
		{
			// Team 6 is never scheduled against itself.
			Assert.NotEqual(6, Game.Sport.Ssn_CurOpponent());
			Game.Sport.Ssn_GameFinished(Week % 2 == 0);
			Assert.Equal(8 * Week, TotalWins());
			// No team has more wins than weeks played.
			Assert.All(Enumerable.Range(0, 16), Team => Assert.InRange(Game.Sport.Ssn_WinsForTeam(Team), 0, Week));
		}
		for(int Division = 0; Division < 4; Division++)
		{
			int[] Order = Game.Sport.Ssn_OrderedDivision(Division);
			// Each division is ordered from most wins to fewest.
			Assert.True(Order.Select(Game.Sport.Ssn_WinsForTeam).SequenceEqual(Order.Select(Game.Sport.Ssn_WinsForTeam).OrderByDescending(Wins => Wins)));
		}
	}
	
	[Fact]
	public void PlayoffsBracketShowsTheOpponentFound()
	{
		World W = new World();
		W.Tap("PlayExhibition");
		W.Tap("PlayPlayoffs");
		// The playoffs start at round 1 of 4 with a 250-coin prize. The opponent shows as ? until
		// one is found.
		Assert.Equal("Round: 1/4", W.Text("PlayoffsRound"));
		Assert.Equal("+250", W.Text("PlayoffsPrizeAmount"));
		Assert.StartsWith("Player,?\n", W.Text("PlayoffsNames1"));
		Assert.Equal(8, W.Text("PlayoffsNames1").Split('\n').Length);
		W.Tap("PlayoffsPlay");
		W.WaitFor(() => W.Shown("Playoffs"));
		Assert.StartsWith("Player," + Menus.OpponentName + "\n", W.Text("PlayoffsNames1"));
		W.WaitFor(() => W.Shown("Score"));
	}
	
	[Fact]
	public void PlayoffWinsAdvanceAndTheFinalPays()
	{
		World W = new World();
		W.WinMatch();
		W.Tap("GameOverQuit");
		W.Tap("PlayPlayoffs");
		// Each playoff match needs a recording in the pool.
		W.Pool();
		W.Tap("PlayoffsPlay");
		W.Win();
		W.Tap("GameOverContinue");
		Assert.Equal("Round: 2/4", W.Text("PlayoffsRound"));
		Assert.Equal(4, W.Text("PlayoffsNames2").Split('\n').Length);
		
		W.Tap("PopupExit");
		// Two direct wins skip ahead to the championship round.
		Game.Sport.Plf_Win();
		Game.Sport.Plf_Win();
		W.Camera.ShowPlayoffs();
		Assert.True(W.Shown("PlayoffsChampionship"));
		Assert.False(W.Shown("PlayoffsNonChampionship"));
		Assert.Equal("Player", W.Text("PlayoffsNamesChamp1"));
		int Before = W.Coins;
		W.Pool();
		W.Tap("PlayoffsPlay");
		W.Win();
		Assert.Equal("You are the champion!", W.Text("PopupBody"));
		// The final pays at least 500, plus up to 15 from the match itself.
		Assert.InRange(W.Coins - Before, 250 + 250, 250 + 250 + 15);
		// Winning the final starts the bracket again at round 1.
		Assert.Equal(1, Game.Sport.Plf_GetRound());
	}
	
	[Fact]
	public void PlayoffLossStartsTheBracketOver()
	{
		World W = new World();
		W.Tap("PlayExhibition");
		W.Tap("PlayPlayoffs");
		Game.Sport.Plf_Win();
		W.Camera.ShowPlayoffs();
		// The player never kicks against three recorded kicks, so the match ends in elimination.
		W.Pool("5,,0.5,0.00,,0.5,0.00,,0.5,0.00");
		W.Tap("PlayoffsPlay");
		W.WaitFor(() => Menus.GameEnded);
		Assert.Equal("You were eliminated. The bracket starts over.", W.Text("PopupBody").Replace("\n", " "));
		W.Tap("PopupExit");
		W.Tap("GameOverContinue");
		Assert.Equal("Round: 1/4", W.Text("PlayoffsRound"));
	}
}
