/*
 * Drives the game from the console. After the scene is built and one frame is run, each typed line
 * becomes touches or elapsed time handed to Host, and the visible state is printed after every
 * command. Touches reach the game only through Host.Touches, which Touch fills with one touch for
 * exactly one frame.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;
using UnityEngine;

// Plays Unity's part: builds the scene, runs the frames and turns typed lines into touches.
// tap NAME, swipe DX DY, wait SECONDS; an optional argument is the Game Center player's name.
public static class Program
{
	public static void Main(string[] Arguments)
	{
		// Set before the scene is built, so the name is already in place when
		// GameCenter.Authenticate returns it.
		if(Arguments.Length > 0) {GameCenter.LocalName = Arguments[0];}
		Scene.Build();
		Host.Frame();
		Print();
		
		string Line;
		while((Line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + Line);
			Command(Line);
			Print();
		}
		PlayerPrefs.Save();
	}
	
	public static void Command(string Line)
	{
		string[] Words = Line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(Words.Length == 2 && Words[0] == "tap" && Host.Objects.Any(Object => Object.name == Words[1] && Object.guiTexture != null))
		{
			Rect Inset = Game.Menu.Get(Words[1]).guiTexture.pixelInset;
			// The centre of the button's pixel inset: x 10, y 20, width 100 and height 40 give
			// (60, 40). A press counts only when a touch starts and ends on the same button, so
			// both phases go there.
			Vector2 Spot = new Vector2(Inset.x + Inset.width / 2, Inset.y + Inset.height / 2);
			Touch(Spot, TouchPhase.Began);
			Touch(Spot, TouchPhase.Ended);
			Host.Frame();
		}
		else if(Words.Length == 3 && Words[0] == "swipe") {Swipe(Number(Words[1]), Number(Words[2]));}
		else if(Words.Length == 2 && Words[0] == "wait") {Host.Run(Number(Words[1]));}
		else {Console.WriteLine("tap NAME, swipe DX DY or wait SECONDS");}
	}
	
	// A touch from a spot no button covers, moving over six frames.
	public static void Swipe(float X, float Y)
	{
		Vector2 Start = new Vector2(255.5f, 9.5f);
		Touch(Start, TouchPhase.Began);
		// Step i puts the touch i/6 of the way along, so "swipe 60 0" moves to 265.5, 275.5 and on
		// to 315.5, where the sixth step ends it.
		for(int i = 1; i <= 6; i++) {Touch(Start + new Vector2(X, Y) * (i / 6f), i < 6 ? TouchPhase.Moved : TouchPhase.Ended);}
		Host.Frame();
	}
	
	static void Touch(Vector2 Spot, TouchPhase Phase)
	{
		// Clearing before and after keeps the touch from carrying into any other frame.
		Host.Touches.Clear();
		Host.Touches.Add(new Touch {position = Spot, phase = Phase});
		Host.Frame();
		Host.Touches.Clear();
	}
	
	/// <summary>
	/// The invariant culture reads 1.5 the same under any locale; text that is not a number throws.
	/// </summary>
	static float Number(string Text) {return float.Parse(Text, CultureInfo.InvariantCulture);}
	
	// Every active text, then the open screens and the buttons on them.
	public static void Print()
	{
		List<string> Screens = new List<string>();
		List<string> Buttons = new List<string>();
		foreach(GameObject Object in Host.Objects)
		{
			if(!Object.activeInHierarchy) {continue;}
			// A disabled GUIText counts as empty and does not fall back to a TextMesh.
			string Text = Object.guiText != null ? (Object.guiText.enabled ? Object.guiText.text : string.Empty) : Object.GetComponent(typeof(TextMesh)) != null ? ((TextMesh)Object.GetComponent(typeof(TextMesh))).text : string.Empty;
			if(Text != string.Empty) {Console.WriteLine(Object.name + ": " + Text.Replace("\n", " / "));}
			if(Array.IndexOf(Menus.Screens, Object.name) >= 0) {Screens.Add(Object.name);}
			if(Object.guiTexture != null && Object.guiTexture.pixelInset.y >= 0) {Buttons.Add(Object.name);}
		}
		Game Camera = Game.Menu.GetComponent<Game>();
		if(Menus.GameMode != 0) {Console.WriteLine("Ball: " + Camera.Ball.transform.position + (Camera.YourFire.active ? ", you are on fire" : "") + (Camera.OppFire.active ? ", the opponent is on fire" : ""));}
		Console.WriteLine("Screens: " + string.Join(" ", Screens));
		Console.WriteLine("Buttons: " + string.Join(" ", Buttons));
	}
}
