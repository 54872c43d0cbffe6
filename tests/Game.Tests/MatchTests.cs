/*
 * Drives whole matches through World, which launches the game fresh past the tutorial with 50
 * coins and uses a pooled recording named Robo as the opponent. Taps go through Program.Command,
 * swipes through Program.Swipe and time through Host frames. Each assertion reads state the game
 * produced itself: menu texts, private Game fields read by reflection, saved prefs and console
 * output. The first PlayExhibition tap only signs in, and the second opens the match screen.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Signing in, finding an opponent, kicking, game over.
public class MatchTests
{
	[Fact]
	public void ExhibitionWhileSignedOutSignsInAndStartsNothing()
	{
		World W = new World();
		W.Tap("PlayExhibition");
		Assert.Equal("Player", Menus.PlayerName);
		Assert.True(W.Shown("Play"));
		Assert.False(W.Shown("Match"));
		Assert.Equal("0", W.Text("TickerFriends"));
		W.Tap("TickerFriend");
		// Once signed in, the player has an eight-digit friend code.
		Assert.Matches("^[0-9]{8}$", W.Text("FriendMyBoxCode"));
	}
	
	[Fact]
	public void MatchAgainstARecordingScoresAndMisses()
	{
		World W = new World();
		W.Tap("PlayExhibition");
		W.Tap("PlayExhibition");
		Assert.True(W.Shown("Match"));
		W.Tap("MatchQuick");
		Assert.StartsWith("Finding a match", W.Text("LoadingMatchText"));
		W.WaitFor(() => W.Shown("Score"));
		Assert.Contains(Menus.OpponentName, W.Text("NameFontLeft") + W.Text("NameFontRight"));
		// The shot clock counts down from 03 and shows GO, then the match clock starts at 44.
		Assert.Equal("03", W.Camera.ShotClock.text);
		W.WaitFor(() => W.Camera.ShotClock.text == "GO");
		W.WaitFor(() => W.Camera.ShotClock.text == "44");
		
		Program.Swipe(0, 200);
		// Waiting 1.8 seconds lets the ball finish its flight before the score is read.
		W.Wait(1.8f);
		Assert.Equal(1, W.Field<int>("YourScore"));
		Assert.Equal(20f, W.Camera.transform.position.z, 1);
		// A 300-pixel sideways swipe misses, so the score stays at 1.
		Program.Swipe(300, 200);
		W.Wait(1.8f);
		Assert.Equal(1, W.Field<int>("YourScore"));
		// The recording's kicks score for the opponent at some point.
		W.WaitFor(() => W.Field<int>("OppScore") > 0);
	}
	
	[Fact]
	public void FourMakesInARowLightTheFireAndAMissPutsItOut()
	{
		World W = new World();
		W.StartMatch();
		for(int i = 0; i < 4; i++)
		{
			// The check inside the loop shows the fire stays off until the fourth make has landed.
			Assert.False(W.Camera.YourFire.active);
			Program.Swipe(0, 200);
			W.Wait(1.8f);
		}
		Assert.True(W.Camera.YourFire.active);
		Program.Swipe(300, 200);
		W.Wait(1.8f);
		Assert.False(W.Camera.YourFire.active);
	}
	
	[Fact]
	public void StraightKickScoresFromEverySpot()
	{
		World W = new World();
		W.StartMatch();
		for(int Spot = 0; Spot < 26; Spot++)
		{
			// A zero-length kick goes straight. Waiting for Kicked to clear lets each score count
			// before the next kick.
			W.Camera.Kick(Vector2.zero);
			W.WaitFor(() => !W.Field<bool>("Kicked"));
			Assert.Equal(Spot + 1, W.Field<int>("YourScore"));
		}
		// After 26 makes the match is over. The 50-second wait lets the ending run out, and
		// gamesPlayed is still 1.
		Assert.True(W.Shown("GameOver"));
		W.Wait(50);
		Assert.Equal(1, Saver.GetInt("gamesPlayed"));
	}
	
	[Fact]
	public void GameOverShowsTheResultAndPaysItsRewards()
	{
		World W = new World();
		W.WinMatch();
		Assert.True(W.Shown("GameOverVictory"));
		Assert.False(W.Shown("GameOverDefeat"));
		Assert.Equal("Robo\nPlayer", W.Text("GameOverNames"));
		Assert.Equal("0\n1", W.Text("GameOverScores"));
		Assert.Equal("100\n100\n0\n", W.Text("GameOverStatValues"));
		Assert.Equal("5\n2\n0\n", W.Text("GameOverCoinValues"));
		// The 50-coin setup prize, 10 more, and the 5 and 2 listed as coin values add up to 67,
		// the figure later shown in GameOverCoinFinal.
		Assert.Equal(50 + 10 + 5 + 2, W.Coins);
		Assert.Equal(200, Saver.GetInt("Experience"));
		// Level 3 needs 300 experience and 150 experience gives progress 0.25, so 200 experience
		// gives progress 0.5. The fill starts short of half its 89.5 scaled width and reaches it
		// after two seconds.
		Assert.True(Game.Menu.Get("GameOverLevelFill").guiTexture.pixelInset.width < 0.5f * 89.5f * Settings.Scale);
		W.Wait(2);
		Assert.Equal("67", W.Text("GameOverCoinFinal"));
		Assert.Equal(0.5f * 89.5f * Settings.Scale, Game.Menu.Get("GameOverLevelFill").guiTexture.pixelInset.width);
	}
	
	[Fact]
	public void TieGoesToOvertimeUntilSomeoneScores()
	{
		World W = new World();
		W.StartMatch();
		// The player makes no kick and the score stays level when the clock runs out, so the match
		// goes to O.T. and the next make wins it.
		W.Wait(47);
		Assert.Equal("O.T.", W.Camera.ShotClock.text);
		Assert.False(Menus.GameEnded);
		Program.Swipe(0, 200);
		W.Wait(1.5f);
		Assert.True(W.Shown("GameOverVictory"));
	}
	
	[Fact]
	public void RecordingIsReplayedKickByKick()
	{
		World W = new World();
		// In the pool's "seed,,gap,powerX" form, this is five straight kicks a second apart, and 3
		// to 5 of them must score within 8 seconds.
		W.StartMatch("5,,1.0,0.00,,1.0,0.00,,1.0,0.00,,1.0,0.00,,1.0,0.00");
		W.Wait(8);
		Assert.InRange(W.Field<int>("OppScore"), 3, 5);
		
		W = new World();
		// A sideways power of 5.00 sends all three kicks wide.
		W.StartMatch("5,,1.0,5.00,,1.0,5.00,,1.0,5.00");
		W.Wait(8);
		Assert.Equal(0, W.Field<int>("OppScore"));
		
		// A kick from an angled spot keeps its sideways power across the line to the hoop.
		W = new World();
		W.StartMatch();
		W.Camera.BallOpp.transform.position = new Vector3(-8, 2.6f, 10);
		W.Camera.ReceiveKickOpp("2");
		Vector3 Velocity = W.Camera.BallOpp.rigidbody.velocity;
		Vector2 ToHoop = new Vector2(8, 15.613f).normalized;
		// The 2D cross product of the velocity with the unit direction to the hoop gives the
		// sideways speed, which must equal the recorded 2.
		Assert.Equal(2, Velocity.x * ToHoop.y - Velocity.z * ToHoop.x, 2);
		
		// A device that writes decimals with a comma plays and uploads recordings in the same form.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		W = new World();
		W.StartMatch("5,,1.0,0.00,,1.0,0.00,,1.0,0.00,,1.0,0.00,,1.0,0.00");
		W.Wait(8);
		Assert.InRange(W.Field<int>("OppScore"), 3, 5);
		W.Win();
		// The culture is restored before the upload is checked, so the pattern's dots test the
		// stored form, and later tests run with the invariant culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Assert.Matches("^0,,,[0-9.]+,,,0$", GameServer.Download(1)[0].Split(';')[1]);
	}
	
	[Fact]
	public void SharingAddsExperienceOnceAndQuitReturnsToMenus()
	{
		World W = new World();
		W.WinMatch();
		W.Tap("GameOverShareTwitter");
		// Shares appear as OpenURL lines on the console.
		Assert.Contains("OpenURL: http://twitter.com/home?status=I beat Robo in", W.Output.ToString());
		W.Tap("GameOverShareFacebook");
		// The match gave 200 and the first share adds 100. The second share adds nothing and
		// closes the share panel.
		Assert.Equal(300, Saver.GetInt("Experience"));
		Assert.False(W.Shown("GameOverShare"));
		
		W.Tap("GameOverQuit");
		Assert.True(W.Shown("Play"));
		// Quitting to the menus ends with an interstitial ad.
		Assert.EndsWith("Ads: interstitial (MenuReturn)\n", W.Output.ToString());
	}
	
	[Fact]
	public void VideoWhenOfferedPaysTheRewardAgain()
	{
		World W = new World();
		// Seed 1 is set after the launch seeded 3, and it makes the video offer appear after this
		// win.
		UnityEngine.Random.Seed(1);
		W.WinMatch();
		Assert.True(W.Shown("GameOverVideo"));
		W.Wait(2);
		W.Tap("GameOverVideo");
		// The video pays the 7-coin reward again: 67 + 7.
		Assert.Equal(50 + 10 + 7 + 7, W.Coins);
		
		// A video finished while the coins still count up leaves the new total standing.
		W = new World();
		UnityEngine.Random.Seed(1);
		W.WinMatch();
		W.Tap("GameOverVideo");
		W.Wait(2);
		// The count-up finishes at the new total, 67 + 7 = 74.
		Assert.Equal("74", W.Text("GameOverCoinFinal"));
	}
	
	[Fact]
	public void RematchPlaysTheSameOpponentAgain()
	{
		World W = new World();
		W.WinMatch();
		// The first tap only asks. After three seconds the opponent's speech reads Rematch?, and a
		// second tap starts the match.
		W.Tap("GameOverRematch");
		Assert.True(W.Shown("GameOver"));
		W.Wait(3);
		Assert.Equal("Rematch?", W.Text("GameOverSpeech"));
		W.Tap("GameOverRematch");
		Assert.True(Menus.IsRematch);
		Assert.True(W.Shown("Score"));
		Assert.Equal("Robo", Menus.OpponentName);
	}
	
	[Fact]
	public void YourMatchIsUploadedAndScoresReachTheLeaderboards()
	{
		World W = new World();
		W.WinMatch();
		// The upload splits on semicolons into the player name followed by the recorded fields
		// checked below.
		string[] Recording = GameServer.Download(1)[0].Split(';');
		Assert.Equal("Player", Recording[0]);
		Assert.Matches("^-?[0-9]+,,[0-9.]+,0.00$", Recording[2]);
		Game.Sport.CallForRs(1);
		Assert.Equal(2, Game.Sport.NumRs());
		
		W.Tap("GameOverQuit");
		W.Tap("MainTrophies");
		W.Tap("AccoladesLeaderboards");
		// Runs of spaces are collapsed to one, so the leaderboard lines match whatever their
		// column padding.
		Assert.Matches("gamesPlayed: Player 1\n.*highestScore: Player 1\n.*totalWins: Player 1", Regex.Replace(W.Output.ToString(), " +", " "));
	}
	
	[Fact]
	public void InviteFindsNobodyAndStaysOnMatch()
	{
		World W = new World();
		W.Tap("PlayExhibition");
		W.Tap("PlayExhibition");
		W.Tap("MatchInvite");
		// The invite is answered on the console. Nobody accepts, so the match screen stays up.
		Assert.Contains("Game Center: invite sent, nobody accepted", W.Output.ToString());
		Assert.True(W.Shown("Match"));
	}
	
	[Fact]
	public void DeveloperCheatStaysClosed()
	{
		World W = new World();
		// A fresh launch is not the developer device, owns no pro pack and has no games played.
		Assert.NotEqual("DEVELOPER_DEVICE_ID", Settings.DeviceID);
		Assert.False(Saver.GetBoolean("ProPack"));
		Assert.Equal(0, Saver.GetInt("gamesPlayed"));
	}
}
