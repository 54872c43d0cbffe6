/*
 * Checks the menu screens by tapping on a fresh launch: the welcome and tutorial path, the store
 * prize timer, equipment and achievement paging, and popups that block other buttons. It also
 * calls the Game.Menu helpers for experience, achievements and text directly. Restart rebuilds the
 * scene without clearing prefs, so the tests check persistence by restarting partway through.
 */
using System;
using Xunit;

// The start, the tutorial and the menu screens.
public class MenuTests
{
	[Fact]
	public void StartShowsPlayTickerAndWelcome()
	{
		// Passing false keeps the tutorial, so the welcome popup is up and every counter starts at
		// zero.
		World W = new World(false);
		Assert.True(W.Shown("Play"));
		Assert.Contains("\n", W.Text("PlayBoxBody"));
		Assert.Equal("0", W.Text("TickerCurrency"));
		Assert.Equal("Level 1", W.Text("TickerLevel"));
		Assert.Equal("0", W.Text("TickerFriends"));
		Assert.Equal("0%", W.Text("TickerPopularity"));
		Assert.Equal("Welcome!", W.Text("PopupTitle"));
		Assert.True(W.Shown("Popup"));
		
		// The example answers a tap on no button with its usage.
		W.Tap("Nowhere");
		W.Tap("PopupTitle");
		Assert.EndsWith("tap NAME, swipe DX DY or wait SECONDS\n", W.Output.ToString());
	}
	
	[Fact]
	public void TutorialLetsOnlyItsButtonThroughAndPaysFifty()
	{
		World W = new World(false);
		W.Tap("PopupExit");
		// During the tutorial only the tutorial's own button responds, so the equipment screen
		// stays closed.
		W.Tap("MainEquipment");
		Assert.False(W.Shown("Equipment"));
		W.Tap("TickerGetMore");
		Assert.True(W.Shown("Store"));
		Assert.Equal("$0.99", W.Text("Store0Price"));
		W.Tap("StorePrize");
		// The tutorial prize pays 50, and tapping play ends the tutorial.
		Assert.Equal("50", W.Text("TickerCurrency"));
		W.Tap("MainPlay");
		Assert.False(Menus.IsTutorial);
		
		// Restart keeps the saved prefs, so the popup stays away and the 50 coins remain.
		W.Restart();
		Assert.False(W.Shown("Popup"));
		Assert.Equal("50", W.Text("TickerCurrency"));
	}
	
	[Fact]
	public void PrizeWaitsItsTimeThenPaysTwentyToThirty()
	{
		World W = new World();
		W.Tap("TickerGetMore");
		W.Tap("StorePrize");
		Assert.Equal(50, W.Coins);
		
		// A prize taken an hour ago leaves three hours to wait. The pattern allows for the seconds
		// that pass while the test runs.
		Saver.Set("LastPrize", DateTime.UtcNow.AddHours(-1).Ticks.ToString());
		W.Wait(0.1f);
		Assert.Matches("^(2:59:5.|3:00:00)$", W.Text("StorePrizeTimer"));
		
		// Five hours ago is past the wait, so the prize adds 20 to 29 coins to the 50.
		Saver.Set("LastPrize", DateTime.UtcNow.AddHours(-5).Ticks.ToString());
		W.Tap("StorePrize");
		Assert.InRange(W.Coins, 70, 79);
	}
	
	[Fact]
	public void EquipmentWalksTheSixBalls()
	{
		World W = new World();
		W.Tap("MainEquipment");
		Assert.Equal("ROOKIE", W.Text("EquipmentName"));
		Assert.Equal("ACCURACY", W.Text("EquipmentStatNames0"));
		Assert.Equal("300", W.Text("EquipmentStatValues0"));
		Assert.Equal("D", W.Text("EquipmentUpgradeValues0"));
		Assert.False(W.Shown("EquipmentUnlock"));
		
		W.Tap("EquipmentArrowRight");
		Assert.Equal("STREET", W.Text("EquipmentName"));
		Assert.Equal("-150", W.Text("EquipmentUnlockCost"));
		Assert.True(W.Shown("EquipmentUnlock"));
		// From STREET, five more steps right wrap round the six balls back to ROOKIE, and one step
		// left from ROOKIE wraps to LEGEND.
		for(int i = 0; i < 5; i++) {W.Tap("EquipmentArrowRight");}
		Assert.Equal("ROOKIE", W.Text("EquipmentName"));
		W.Tap("EquipmentArrowLeft");
		Assert.Equal("LEGEND", W.Text("EquipmentName"));
	}
	
	[Fact]
	public void AchievementsPageThroughAllAndStopAtTheEnds()
	{
		World W = new World();
		W.Tap("MainTrophies");
		W.Tap("AccoladesAchievements");
		Assert.Equal("TROPHIES: 0/21", W.Text("AchievementsAllTrophies"));
		Assert.Equal("KICKOFF", W.Text("AchievementsTitles0"));
		Assert.Equal("+10", W.Text("AchievmentsPayouts0"));
		Assert.Equal("0%", W.Text("AchievementsProgresses0"));
		// Paging left from the first page stays on the first page.
		W.Tap("AchievementsArrowLeft");
		Assert.Equal("KICKOFF", W.Text("AchievementsTitles0"));
		
		// Seven steps right reach the last page, which starts with SOCIABLE.
		for(int i = 0; i < 7; i++) {W.Tap("AchievementsArrowRight");}
		Assert.Equal("SOCIABLE", W.Text("AchievementsTitles0"));
		Assert.Equal("FAMOUS", W.Text("AchievementsTitles2"));
	}
	
	[Fact]
	public void GamesShowsMoreAndPlayComesBack()
	{
		World W = new World();
		W.Tap("MainGames");
		Assert.True(W.Shown("More"));
		Assert.False(W.Shown("Play"));
		W.Tap("MainPlay");
		Assert.True(W.Shown("Play"));
		Assert.False(W.Shown("More"));
	}
	
	[Fact]
	public void OpenPopupTakesEveryTouch()
	{
		World W = new World();
		// The open popup swallows the equipment tap until the popup is closed.
		Game.Menu.Popup("Title", "Body");
		W.Tap("MainEquipment");
		Assert.False(W.Shown("Equipment"));
		W.Tap("PopupExit");
		Assert.False(W.Shown("Popup"));
		W.Tap("MainEquipment");
		Assert.True(W.Shown("Equipment"));
	}
	
	[Fact]
	public void ExperienceLevelsAndProgress()
	{
		World W = new World();
		// At 150 experience the player is level 2 with progress 0.25, and the level is reported to
		// Game Center. 299 still gives level 2, and 300 reaches level 3.
		Assert.Equal(300, Game.Menu.TotalExperienceAtLevel(3));
		Game.Menu.AddExperience(150);
		Assert.Equal(2, Game.Menu.Level());
		Assert.Equal(0.25f, Game.Menu.Progress());
		Assert.Equal(2, GameCenter.Scores["level"]);
		Game.Menu.AddExperience(149);
		Assert.Equal(2, Game.Menu.Level());
		Game.Menu.AddExperience(1);
		Assert.Equal(3, Game.Menu.Level());
	}
	
	[Fact]
	public void AchievementKeepsTheHighestAndPaysOnce()
	{
		World W = new World();
		// Progress keeps the highest value reported, so 30 after 50 changes nothing. A value of
		// 120 is held at 100, and completion pays 25 once, taking 50 coins to 75.
		Game.Menu.Achievement("wins1", 50);
		Game.Menu.Achievement("wins1", 30);
		Assert.Equal(50, App.Achievements[1].Progress);
		Assert.Equal(50, W.Coins);
		Game.Menu.Achievement("wins1", 120);
		Game.Menu.Achievement("wins1", 100);
		Assert.Equal(100, App.Achievements[1].Progress);
		Assert.Equal(75, W.Coins);
	}
	
	[Fact]
	public void BreakTextAndTrim()
	{
		World W = new World();
		// Lines break at spaces to stay within 5 characters, and a longer word keeps a line of its
		// own, whole.
		Assert.Equal("aa bb\ncc dd\nlonger", Game.Menu.BreakText("aa bb cc dd longer", 5));
		// Trim reads the number at the end of the selected button's name.
		Menus.SelectedButton = "SeasonNTeamButton12";
		Assert.Equal(12, Game.Menu.Trim());
	}
}
