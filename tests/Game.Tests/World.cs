using System.IO;
using System.Reflection;
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new launch of the game in the example's scene, with saved progress of its own.
public class World
{
	public Game Camera;
	public StringWriter Output = new StringWriter();
	
	public World(bool PastTutorial = true)
	{
		PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "Game.Tests.prefs");
		// Each World starts from empty saved progress.
		PlayerPrefs.DeleteAll();
		// Paid purchases are static and would otherwise carry over from the previous test.
		Billing.Paid.Clear();
		Console.SetOut(Output);
		Restart();
		// These four taps finish the tutorial and pay its 50 coins.
		if(PastTutorial) {foreach(string Name in new[] {"PopupExit", "TickerGetMore", "StorePrize", "MainPlay"}) {Tap(Name);}}
	}
	
	public void Restart()
	{
		Host.Clear();
		PlayerPrefs.Path = PlayerPrefs.Path;
		// These statics survive Restart, so they are reset to match a fresh launch.
		Menus.FirstOpen = true;
		Menus.IsTutorial = false;
		Menus.TutorialState = 0;
		Menus.PlayerName = string.Empty;
		Menus.GameMode = 0;
		GameCenter.Authenticated = false;
		// The fixed seed makes random draws repeat from run to run.
		UnityEngine.Random.Seed(3);
		Camera = Scene.Build();
		Host.Frame();
	}
	
	public void Tap(string Name) {Program.Command("tap " + Name);}
	public void Wait(float Seconds) {Host.Run(Seconds);}
	public string Text(string Name) {return Game.Menu.Get(Name).guiText.text;}
	public bool Shown(string Name) {return Game.Menu.Get(Name).activeInHierarchy;}
	public int Coins {get {return Saver.GetInt("Currency");}}
	public T Field<T>(string Name) {return (T)typeof(Game).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Camera);}
	
	public void WaitFor(Func<bool> Condition)
	{
		// Gives up after 6000 frames so that a condition never met fails the assert instead of
		// hanging.
		for(int i = 0; i < 6000 && !Condition(); i++) {Host.Frame();}
		Assert.True(Condition());
	}
	
	// Leaves one recording in the pool ("seed,,gap,powerX,,...").
	public void Pool(string Actions = "5") {Saver.Set("Rs", "Robo;0,,,1,,,0;" + Actions);}
	
	// Signs in and plays the recording.
	public void StartMatch(string Actions = "5")
	{
		Pool(Actions);
		Tap("PlayExhibition");
		Tap("PlayExhibition");
		Tap("MatchQuick");
		// HoldAction clears once the countdown is over and kicks are taken.
		WaitFor(() => !Field<bool>("HoldAction"));
	}
	
	// One straight kick once the match is on, then the clock runs out.
	public void Win()
	{
		WaitFor(() => !Field<bool>("HoldAction"));
		Program.Swipe(0, 200);
		WaitFor(() => Menus.GameEnded);
	}
	
	public void WinMatch()
	{
		StartMatch();
		Win();
	}
}
