/*
 * Assembles the game's scene in code and returns its Game component. Build makes the named GUI
 * objects, fills every public field of Game through Make, hangs each registered item under a
 * screen or group, hides the screens, and only then wakes all behaviours through Host.Build. Item
 * and Make share the Items map and the Cells counter, which Build resets before using them.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using UnityEngine;

// The scene Unity would load: the camera with its scripts, one object for each public field of Game,
// and the GUI root whose children are the screens, each holding the items whose names begin with it.
public static class Scene
{
	// Objects the code names only by string.
	static string Texts = "GameOverCoinFinal GameOverCoinValues GameOverLevel GameOverNames GameOverQuitText GameOverRematchText GameOverScores GameOverSpeech " +
							"GameOverStatExplanation GameOverStatValues PlayoffsNames1 PlayoffsNames2 PlayoffsNames3 PlayoffsNamesChamp1 PlayoffsNamesChamp2 " +
							"SeasonPNames1 SeasonPNames2 SeasonPPrizeAmount SeasonPRound FriendMyBoxCode PopupTitle PopupBody PopupTwo1Text PopupTwo2Text LoadingMatchText";
	static string Buttons = "GameOverLevelFill GameOverQuit GameOverRematch GameOverContinue GameOverDefeat GameOverVictory GameOverShareTwitter GameOverShareFacebook " +
							"GameOverVideo MainPlay MainEquipment MainTrophies MainGames PlayoffsPlay SeasonPPlay SeasonRPlay SeasonRArrow SeasonRNew StorePrize " +
							"TickerGetMore TickerFriend AccoladesAchievements AccoladesLeaderboards EquipmentArrowLeft EquipmentArrowRight PlayExhibition PlaySeason " +
							"PlayPlayoffs MatchQuick MatchInvite StoreOverlay0 StoreOverlay1 StoreOverlay2 StoreOverlay3 StoreRestore PopupTwo1 PopupTwo2";
	static string Groups = "GameOverShare GameOverRematch GameOverQuit PopupTwo1 PopupTwo2 PlayoffsChampionship PlayoffsNonChampionship";
	
	// Items whose group their name doesn't begin with.
	static Dictionary<string, string> Parents = new Dictionary<string, string>
	{
		{"GameOverVideo", "GameOverVideoMenu"}, {"GameOverVideoValue", "GameOverVideoMenu"}, {"PlayoffsNames1", "PlayoffsNonChampionship"},
		{"PlayoffsNames2", "PlayoffsNonChampionship"}, {"PlayoffsNames3", "PlayoffsNonChampionship"}, {"PlayoffsNamesChamp1", "PlayoffsChampionship"},
		{"PlayoffsNamesChamp2", "PlayoffsChampionship"}, {"AchievmentsPayouts0", "Achievements"}, {"AchievmentsPayouts1", "Achievements"}, {"AchievmentsPayouts2", "Achievements"},
		{"NameFontLeft", "Score"}, {"NameFontRight", "Score"}
	};
	
	/// <summary>
	/// Registered GUI objects by name. A later Item with the same name replaces the entry and
	/// leaves the earlier object without a parent.
	/// </summary>
	static Dictionary<string, GameObject> Items;
	static int Cells;
	
	// Builds the scene and wakes its behaviours; the first frame starts the game.
	public static Game Build()
	{
		// The host's Frame adds this each frame to the velocity of every active, non-kinematic
		// Rigidbody that uses gravity.
		Physics.gravity = new Vector3(0, -23.5f, 0);
		Items = new Dictionary<string, GameObject>();
		Cells = 0;
		
		GameObject Root = new GameObject("GUI");
		foreach(string Screen in Menus.Screens) {Item(Screen, Screen == "Pause" ? typeof(GUITexture) : null);}
		foreach(string Name in Texts.Split(' ')) {Item(Name, typeof(GUIText));}
		foreach(string Name in Buttons.Split(' ')) {Item(Name, typeof(GUITexture));}
		// GameOverRematch, GameOverQuit, PopupTwo1 and PopupTwo2 are already buttons; making them
		// again would replace those objects in Items.
		foreach(string Group in Groups.Split(' ')) {if(!Items.ContainsKey(Group)) {Item(Group, null);}}
		for(int i = 0; i < 16; i++)
		{
			Item("SeasonNTeamButton" + i, typeof(GUITexture));
			Item("SeasonNTeamImage" + i, typeof(GUITexture));
		}
		
		GameObject CameraObject = new GameObject("Camera");
		// Host.Built is still false, so these behaviours don't wake yet; Host.Build wakes them
		// after every field is set.
		Game Camera = (Game)CameraObject.AddComponent(typeof(Game));
		CameraObject.AddComponent(typeof(Menus));
		CameraObject.AddComponent(typeof(Sports));
		foreach(FieldInfo Field in typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if(!Field.FieldType.IsArray) {Field.SetValue(Camera, Make(Field.Name, Field.FieldType));}
			else
			{
				// Elements are named by index: Drawers gets Drawers0 to Drawers8, TrailTextures
				// gets 7 elements, HUDResult an empty array, and any other array 3.
				int Length = Field.Name == "Drawers" ? 9 : Field.Name == "TrailTextures" ? 7 : Field.Name == "HUDResult" ? 0 : 3;
				Array Values = Array.CreateInstance(Field.FieldType.GetElementType(), Length);
				for(int i = 0; i < Length; i++) {Values.SetValue(Make(Field.Name + i, Field.FieldType.GetElementType()), i);}
				Field.SetValue(Camera, Values);
			}
		}
		
		// Screens hang from the root, items from the longest screen or group their name begins with.
		HashSet<string> Holders = new HashSet<string>(Menus.Screens);
		Holders.UnionWith(Groups.Split(' '));
		Holders.UnionWith(Parents.Values);
		foreach(GameObject Object in Items.Values)
		{
			string Parent = null;
			if(!Parents.TryGetValue(Object.name, out Parent) && Array.IndexOf(Menus.Screens, Object.name) < 0)
			{
				foreach(string Name in Items.Keys)
				{
					// Keeps the longest registered holder that the name begins with, never the
					// item itself: GameOverRematchText goes under the group GameOverRematch rather
					// than under any shorter holder that also matches.
					if(Holders.Contains(Name) && Name != Object.name && Object.name.StartsWith(Name) && (Parent == null || Name.Length > Parent.Length)) {Parent = Name;}
				}
			}
			// A Parents value must be a registered item by now, or this lookup throws
			// KeyNotFoundException.
			Object.transform.parent = Parent == null ? Root.transform : Items[Parent].transform;
		}
		// Hidden screens also hide their children, because the host's Find and its Start and
		// Update calls skip anything that is not active in hierarchy.
		foreach(string Screen in Menus.Screens) {Items[Screen].SetActive(false);}
		
		Host.Build();
		return Camera;
	}
	
	/// <summary>
	/// Materials, audio clips and textures come back as plain new objects. Popup reuses the
	/// registered item of that name and throws if none exists. Any other type becomes a named game
	/// object, registered through Item unless the type is GameObject.
	/// </summary>
	static object Make(string Name, Type Kind)
	{
		if(Kind == typeof(Material))			{return new Material();}
		if(Kind == typeof(AudioClip))			{return new AudioClip();}
		if(typeof(Texture).IsAssignableFrom(Kind))	{return new Texture2D();}
		if(Name == "Popup")						{return Items["Popup"];}
		
		GameObject Object = Kind == typeof(GameObject) ? new GameObject(Name) : Item(Name, Kind == typeof(Transform) ? null : Kind);
		if(Name.StartsWith("Ball"))	{Object.AddComponent(typeof(Rigidbody)); Object.AddComponent(typeof(ConstantForce));}
		if(Name.StartsWith("BallParticles") || Name.EndsWith("Flair")) {Object.AddComponent(typeof(ParticleEmitter)); Object.AddComponent(typeof(ParticleAnimator));}
		if(Name.StartsWith("Shadow"))	{Object.AddComponent(typeof(Renderer));}
		if(Kind == typeof(GameObject))	{return Object;}
		if(Kind == typeof(Transform))	{return Object.transform;}
		return Object.GetComponent(Kind);
	}
	
	// A GUI item; each texture gets its own screen rect (fills and drawers, which change theirs, below the screen).
	static GameObject Item(string Name, Type Kind)
	{
		GameObject Object = new GameObject(Name);
		if(Kind != null) {Object.AddComponent(Kind);}
		if(Kind == typeof(GUITexture))
		{
			// At Cells 31 a plain texture gets Rect(16, 10, 15, 9). Thirty columns of 16 pixels
			// span the default Screen.width of 480, and the 15 by 9 rects leave gaps, so no point
			// hits two of them. Fills and drawers sit at negative y, off that grid.
			if(Name.Contains("Fill") || Name.Contains("Drawer"))	{Object.guiTexture.pixelInset = new Rect(0, -100 - Cells, 15, 9);}
			else													{Object.guiTexture.pixelInset = new Rect(Cells % 30 * 16, Cells / 30 * 10, 15, 9);}
			Cells++;
		}
		// Objects with other components, such as those Make asks for, stay out of Items, so Build
		// never parents them.
		if(Kind == typeof(GUIText) || Kind == typeof(GUITexture) || Kind == null) {Items[Name] = Object;}
		return Object;
	}
}
