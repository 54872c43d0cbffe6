/*
 * Sits on the same object as Game and indexes every object under "GUI" by name, so Awake has to
 * run before Get, Sho or Hid. Touches become button presses that go to Game.ButtonWasPressed,
 * after the popup and tutorial rules are checked. The rest keeps match, experience, achievement,
 * prize, store and unlock state in Saver and static fields that Game and Sports also read.
 * Platform calls go through GameCenter, GameServer, Ads and Billing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System;
using UnityEngine;

public class Menus : MonoBehaviour
{
	// Match state.
	public static int GameMode;
	/// <summary>
	/// Takes the old GameMode in LoadGame before the new one replaces it.
	/// </summary>
	public static int LastMode;
	/// <summary>
	/// GenerateRandom sets this to a value from ±1 to ±99999, never 0. LoadGame starts MatchAction
	/// with it, so the seed has to be set before a match loads.
	/// </summary>
	public static int RandomSeed = 1;
	/// <summary>
	/// Begins as the seed, with AppendMatchAction adding each action. ReportYourSimData uploads it
	/// as "PlayerName;MatchPrefix;MatchAction".
	/// </summary>
	public static string MatchAction = string.Empty;
	/// <summary>
	/// The third field of a recorded match picked in FindMatch.
	/// </summary>
	public static string MatchActionOpp = string.Empty;
	public static string MatchPrefix = string.Empty;
	public static string FlurryStats = string.Empty;
	public static bool IsSim;
	public static bool GameEnded;
	public static bool FirstOpen = true;
	public static bool IsFriendMatch;
	public static bool IsRematch;
	public static string PlayerName = string.Empty;
	public static string OpponentName = string.Empty;
	
	// Tutorial.
	public static bool IsTutorial;
	/// <summary>
	/// While IsTutorial is set, only the button with this name gets through Press, and each one
	/// that does adds 1 to TutorialState.
	/// </summary>
	public static string TutorialAllow = string.Empty;
	public static int TutorialState;
	
	// Buttons and popups.
	public static string SelectedButton = string.Empty;
	/// <summary>
	/// Tags the open popup so Press can act after its button is handled. For example,
	/// "UnlockNotEnough" with PopupTwo1 opens the store.
	/// </summary>
	public static string PopupInstance = string.Empty;
	
	// The screens under the GUI root.
	public static string[] Screens = {"Main", "Ticker", "Play", "Match", "SeasonN", "SeasonR", "SeasonP", "Playoffs", "Equipment", "Accolades",
									"Achievements", "Store", "Friend", "More", "GameOver", "Popup", "Score", "Pause", "Loading"};
	
	// Free prize, in seconds.
	public float TimeBetweenPrizes = 4 * 60 * 60;
	
	/// <summary>
	/// With duplicate names, the object visited last in the depth-first walk of Keep wins.
	/// </summary>
	Dictionary<string, GameObject> Objects;
	/// <summary>
	/// The button under the touch that began, kept across frames until that touch ends.
	/// </summary>
	GameObject TouchedButton;
	
	Game Camera {get {return (Game)GetComponent(typeof(Game));}}
	
	public virtual void Awake()
	{
		Objects = new Dictionary<string, GameObject>();
		Keep(GameObject.Find("GUI").transform);
	}
	
	void Keep(Transform Parent)
	{
		foreach(Transform Child in Parent)
		{
			Objects[Child.gameObject.name] = Child.gameObject;
			Keep(Child);
		}
	}
	
	public virtual void Update()
	{
		// A prize never claimed reads as float.MaxValue, so it shows as ready. Claimed 3600 s ago,
		// 10800 s remain, shown as 3:00:00. Math.Ceiling makes 0.2 s show as 0:00:01.
		float Remaining = TimeBetweenPrizes - TimeSinceLastPrize;
		if(Remaining <= 0)	{Get("StorePrizeTimer").guiText.text = Loc.L("PrizeReady");}
		else				{Get("StorePrizeTimer").guiText.text = TimeSpan.FromSeconds(Math.Ceiling(Remaining)).ToString(@"h\:mm\:ss");}
	}
	
	// SCREENS.
	public virtual GameObject Get(string Name) {return Objects[Name];}
	
	public virtual void Sho(string Name) {Get(Name).SetActive(true);}
	
	public virtual void Hid(string Name)
	{
		if(Name != "ALL") {Get(Name).SetActive(false); return;}
		
		// Every screen but the ticker, the main buttons and an open popup.
		foreach(string Screen in Screens) {if(Screen != "Main" && Screen != "Ticker" && Screen != "Popup") {Get(Screen).SetActive(false);}}
	}
	
	public virtual void RestartMenus()
	{
		Hid("ALL");
		Sho("Main");
		Sho("Ticker");
	}
	
	// BUTTONS.
	public virtual void CheckButtons()
	{
		// Cleared on every call, so Begins and Trim see a press only in the frame it happens.
		SelectedButton = string.Empty;
		if(Input.touchCount == 0) {return;}
		
		Touch Current = Input.GetTouch(0);
		// Only the first touch counts, and Moved phases are ignored, so a touch may wander as long
		// as it ends on the button where it began.
		if(Current.phase == TouchPhase.Began) {TouchedButton = ButtonAt(Current.position);}
		else if(Current.phase == TouchPhase.Ended)
		{
			if(TouchedButton != null && TouchedButton == ButtonAt(Current.position)) {Press(TouchedButton.name);}
			TouchedButton = null;
		}
	}
	
	GameObject ButtonAt(Vector2 Point)
	{
		foreach(GameObject Item in Objects.Values)
		{
			// With overlapping buttons, the first hit the dictionary yields wins.
			if(Item.activeInHierarchy && Item.guiTexture != null && Item.guiTexture.HitTest(Point)) {return Item;}
		}
		return null;
	}
	
	void Press(string Name)
	{
		// An open popup takes every touch, the tutorial only its button.
		bool IsPopupButton = Name.StartsWith("Popup");
		// While the popup is up, only buttons whose names start with "Popup" get through.
		if(Get("Popup").activeSelf && !IsPopupButton) {return;}
		if(IsTutorial)
		{
			if(Name != TutorialAllow) {return;}
			// Raised before ButtonWasPressed, so the handler already sees the new state.
			TutorialState++;
		}
		
		SelectedButton = Name;
		// Read before the popup closes and the handler runs, so the check below still sees the
		// pressed popup's tag if the handler opens another.
		string Instance = PopupInstance;
		if(IsPopupButton) {Hid("Popup");}
		Camera.ButtonWasPressed(Name);
		if(Instance == "UnlockNotEnough" && Name == "PopupTwo1") {Camera.ShowStore();}
	}
	
	public virtual bool Begins(string Prefix) {return SelectedButton.StartsWith(Prefix);}
	
	// The number that ends the selected button's name.
	public virtual int Trim()
	{
		int Start = SelectedButton.Length;
		while(Start > 0 && char.IsDigit(SelectedButton[Start - 1])) {Start--;}
		// Reads the run of trailing digits: "SeasonTeam12" gives 12. A name with no trailing
		// digits leaves an empty string, and int.Parse throws.
		return int.Parse(SelectedButton.Substring(Start));
	}
	
	// POPUPS.
	public virtual void Popup(string Title, string Body)
	{
		// Reuses the two-button popup with an empty tag, then swaps both answers for the single
		// exit button.
		Popup2(Title, Body, string.Empty);
		Hid("PopupTwo1");
		Hid("PopupTwo2");
		Sho("PopupExit");
	}
	
	public virtual void Popup2(string Title, string Body, string Instance) {Popup2(Title, Body, Instance, Loc.L("Yes"), Loc.L("No"));}
	
	public virtual void Popup2(string Title, string Body, string Instance, string Yes, string No)
	{
		PopupInstance = Instance;
		Get("PopupTitle").guiText.text = Title;
		Get("PopupBody").guiText.text = BreakText(Body, 30);
		Get("PopupTwo1Text").guiText.text = Yes;
		Get("PopupTwo2Text").guiText.text = No;
		Sho("Popup");
		Sho("PopupTwo1");
		Sho("PopupTwo2");
		Hid("PopupExit");
	}
	
	// TEXT.
	public virtual string BreakText(string Text, int Width)
	{
		// Greedy wrap. At width 10, "one two three four" becomes "one two" then "three four",
		// since 7 + 1 + 5 = 13 passes 10 but 5 + 1 + 4 = 10 does not. A word longer than the width
		// stays whole on its own line.
		string Result = string.Empty;
		string Line = string.Empty;
		foreach(string Word in Text.Split(' '))
		{
			if(Line == string.Empty)						{Line = Word;}
			else if(Line.Length + 1 + Word.Length > Width)	{Result += Line + "\n"; Line = Word;}
			else											{Line += " " + Word;}
		}
		return Result + Line;
	}
	
	/// <summary>
	/// 3.14159 with 2 decimals gives "3.14", always with a dot.
	/// </summary>
	public virtual string MultiplayerTrimValue(float Value, int Decimals) {return Value.ToString("F" + Decimals, CultureInfo.InvariantCulture);}
	
	public virtual IEnumerator FadeAudio(AudioSource Source, float Volume, float Seconds)
	{
		float StartVolume = Source.volume;
		// Moves the volume once a frame; Seconds of zero or less skips the loop, and the final
		// line sets the target exactly.
		for(float Passed = 0; Passed < Seconds; Passed += Time.deltaTime)
		{
			Source.volume = Mathf.Lerp(StartVolume, Volume, Passed / Seconds);
			yield return null;
		}
		Source.volume = Volume;
	}
	
	// MATCHES.
	public static void GenerateRandom()
	{
		// The upper bound is exclusive, giving 1 to 99999; half the time the sign flips.
		RandomSeed = UnityEngine.Random.Range(1, 100000);
		if(UnityEngine.Random.value < 0.5f) {RandomSeed = -RandomSeed;}
	}
	
	public static void AppendMatchAction(string Action) {MatchAction += Action;}
	
	public virtual IEnumerator LoadGame(int Mode)
	{
		// End whatever the last match left running.
		Camera.StopAllCoroutines();
		
		LastMode = GameMode;
		GameMode = Mode;
		GameEnded = false;
		// Only negative modes clear IsSim; other modes keep what FindMatch set.
		if(Mode < 0) {IsSim = false;}
		// The action log restarts from the current seed each match.
		MatchAction = RandomSeed.ToString();
		Camera.SetupGame(Mode);
		yield break;
	}
	
	public virtual void Login()
	{
		// The name Game Center signs in with becomes the player's name in uploads and in playoff
		// brackets.
		PlayerName = GameCenter.Authenticate();
		
		string Code = GameServer.FriendCode(Settings.DeviceID);
		Saver.Set("code", Code);
		Saver.Set("friends", GameServer.Friends(Code));
		Saver.Set("Popularity", GameServer.Popularity(Code));
		Saver.Set("NumberOfFriendsWhoEnteredYourCode", GameServer.FriendsWhoEnteredCode(Code));
		// Saved before PopularityRetrieved, so its handler reads the new values.
		Saver.Save();
		Camera.PopularityRetrieved();
	}
	
	public static bool RealtimeMultiplayer() {return GameCenter.Authenticated;}
	
	/// <summary>
	/// Joins the parts as "Target,Method,Message".
	/// </summary>
	public static void GameCenterSend(string Target, string Method, string Message, bool Reliable) {GameCenter.Send(Target + "," + Method + "," + Message, Reliable);}
	
	public virtual void GameCenterInviteFriend(int Mode) {GameCenter.InviteFriend(Mode);}
	
	public virtual void ShowLeaderboards() {GameCenter.ShowLeaderboards();}
	
	public virtual IEnumerator FindMatch(int Mode)
	{
		IsRematch = false;
		IsFriendMatch = false;
		Hid("ALL");
		Sho("Loading");
		
		// A live opponent, else a recorded one.
		if(!GameCenter.FindRealtimeMatch(Mode))
		{
			// With no live opponent, a random recording stands in after 2 to 4 s. RandomR's three
			// fields are the name, the prefix and the actions, and the prefix splits on ",,,":
			// "0,,,0.8,,,3" gives "0", "0.8" and "3".
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
			string[] Recording = Game.Sport.RandomR();
			IsSim = true;
			OpponentName = Recording[0];
			MatchActionOpp = Recording[2];
			Camera.MatchPrefixOpponent(Regex.Split(Recording[1], ",,,"));
			GenerateRandom();
		}
		Camera.StopCoroutine("FakeFindMatch");
		Camera.StartCoroutine(Camera.BeginGame(Mode));
	}
	
	public virtual void LoadingMatchTextSet(string Text) {Get("LoadingMatchText").guiText.text = Loc.L("FindingMatch") + " " + Text;}
	
	public virtual IEnumerator ReportYourSimData()
	{
		// The prefix is built before the upload, so the line uses this match's prefix in the
		// "Name;Prefix;Actions" form that Sports keeps as recordings.
		Camera.MatchPrefixGenerate();
		GameServer.Upload(PlayerName + ";" + MatchPrefix + ";" + MatchAction);
		Camera.FlurryStatsGenerate();
		Analytics.LogEvent("GameOver", FlurryStats);
		yield break;
	}
	
	public virtual IEnumerator RematchProcessBegan()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 3f));
		Get("GameOverRematch").guiTexture.color = new Color(1, 1, 1, 0.8f);
		Get("GameOverRematchText").guiText.material.color = Color.white;
		Get("GameOverSpeech").guiText.text = Loc.L("Rematch");
		
		// Polls each frame; this works because CheckButtons sets SelectedButton in the frame of
		// the press.
		while(SelectedButton != "GameOverRematch") {yield return null;}
		IsRematch = true;
		GenerateRandom();
		Camera.StartCoroutine(LoadGame(1));
	}
	
	// VIDEO AND SHARING.
	public virtual bool CachedVideo() {return Ads.RewardedReady();}
	
	public virtual IEnumerator RunVideo()
	{
		if(Ads.ShowRewarded()) {Camera.CompletedRewardedVideo(1);}
		yield break;
	}
	
	public virtual void ShareFacebook(string URL) {Application.OpenURL("http://www.facebook.com/sharer.php?u=" + WWW.EscapeURL(URL));}
	
	public virtual void ShareTwitter(string Text) {Application.OpenURL("http://twitter.com/home?status=" + Text);}
	
	// EXPERIENCE.
	public virtual int TotalExperienceAtLevel(int Level) {return 50 * Level * (Level - 1);}
	
	public virtual int Level()
	{
		int Current = 1;
		// 350 experience gives level 3, since level 4 needs 600. Experience below 100, even
		// negative, stays at level 1.
		while(TotalExperienceAtLevel(Current + 1) <= Saver.GetInt("Experience")) {Current++;}
		return Current;
	}
	
	// Share of the way to the next level, 0-1.
	public virtual float Progress()
	{
		int Current = Level();
		// At 350, level 3 runs from 300 to 600, so (350 − 300) / 300 ≈ 0.17.
		return (Saver.GetInt("Experience") - TotalExperienceAtLevel(Current)) * 1f / (TotalExperienceAtLevel(Current + 1) - TotalExperienceAtLevel(Current));
	}
	
	public virtual void SetExperience(int Experience)
	{
		Saver.Set("Experience", Experience);
		Saver.Save();
	}
	
	public virtual void AddExperience(int Change)
	{
		int Before = Level();
		SetExperience(Saver.GetInt("Experience") + Change);
		// GainedLevel is called once with the final level, even when several levels are gained at
		// once: 0 + 700 calls it once, with 4.
		if(Level() > Before) {Camera.GainedLevel(Level());}
	}
	
	// ACHIEVEMENTS AND SCORES.
	public virtual void Achievement(string ID, float Percent)
	{
		// The 0.001 absorbs rounding, so 99.9995 becomes 100 while 33.33 stays 33. Progress equal
		// to or below the saved value is dropped, so the coins at 100 are paid only once.
		int Progress = (int)Mathf.Floor(Mathf.Clamp(Percent, 0, 100) + 0.001f);
		if(Progress <= Saver.GetInt("Achievement_" + ID)) {return;}
		
		Saver.Set("Achievement_" + ID, Progress);
		Saver.Save();
		GameCenter.ReportAchievement(ID, Progress);
		if(Progress == 100) {foreach(App.Achievement Done in App.Achievements) {if(Done.ID == ID) {Camera.AddCurrency(Done.Value);}}}
	}
	
	public static void Score(string Stat)
	{
		Saver.Set(Stat, Saver.GetInt(Stat) + 1);
		Saver.Save();
		// Adds one to the saved count and reports the running total.
		GameCenter.ReportScore(Stat, Saver.GetInt(Stat));
	}
	
	public static void HighScore(string Stat, int Value)
	{
		// Keeps the highest value, and reports the saved best even when it is not beaten.
		if(Value > Saver.GetInt(Stat))
		{
			Saver.Set(Stat, Value);
			Saver.Save();
		}
		GameCenter.ReportScore(Stat, Saver.GetInt(Stat));
	}
	
	// FREE PRIZE.
	public static float TimeSinceLastPrize
	{
		get
		{
			if(Saver.Get("LastPrize") == string.Empty) {return float.MaxValue;}
			// LastPrize holds UTC ticks as text. An empty value means never claimed; text that is
			// not a number makes long.Parse throw.
			return (float)(DateTime.UtcNow - new DateTime(long.Parse(Saver.Get("LastPrize")))).TotalSeconds;
		}
	}
	
	public virtual IEnumerator ClaimPrizeHit(bool Hit)
	{
		if(Hit)
		{
			// Read before the timestamp overwrites it.
			bool FirstPrize = Saver.Get("LastPrize") == string.Empty;
			Saver.Set("LastPrize", DateTime.UtcNow.Ticks.ToString());
			Saver.Save();
			Camera.PrizeClaimed(FirstPrize);
		}
		yield break;
	}
	
	// STORE AND ADS.
	public virtual string PurchasableItemCost(string ID) {return Billing.Price(ID);}
	
	/// <summary>
	/// Free copies always show ads; the pro edition shows them only if AdsEnabled is saved as true.
	/// </summary>
	bool AdsShown() {return !Settings.IsPro || Saver.GetBoolean("AdsEnabled");}
	
	public virtual void FirstAd() {if(AdsShown()) {Ads.ShowInterstitial("FirstAd");}}
	
	public virtual void MenuReturnAd() {if(AdsShown()) {Ads.ShowInterstitial("MenuReturn");}}
	
	public virtual void Purchase(string ID) {if(Billing.Purchase(ID)) {Camera.CompletePurchase(ID);}}
	
	public virtual void Restore() {foreach(string ID in Billing.Restore()) {Camera.CompletePurchase(ID);}}
	
	public virtual void RateApp()
	{
		Popup(Loc.L("RateTitle"), Loc.L("RateBody"));
		Application.OpenURL("http://studio.example/" + App.SitePath + "/rate/");
	}
	
	// EQUIPMENT UNLOCKS ("EquipmentK_I").
	public static bool Unlocked(string Item) {return Saver.GetBoolean("Unlocked" + Item);}
	
	public static int UnlockValue(string Item)
	{
		// "Equipment0_3" drops "Equipment", leaving kind 0 and item 3: the Blaze ball, price 800.
		string[] KindAndItem = Item.Substring("Equipment".Length).Split('_');
		return Game.Sport.Equipment[int.Parse(KindAndItem[0])].Items[int.Parse(KindAndItem[1])].Price;
	}
	
	public static void UnlockTry(string Item)
	{
		// Static, so it reaches Game through Game.Menu instead of the Camera property.
		Game Camera = (Game)Game.Menu.GetComponent(typeof(Game));
		int Cost = UnlockValue(Item);
		// Holding exactly the cost is enough. Otherwise the popup is tagged "UnlockNotEnough", so
		// Press opens the store on its yes button.
		if(Saver.GetInt("Currency") >= Cost)
		{
			Camera.AddCurrency(-Cost);
			Saver.Set("Unlocked" + Item, true);
			Saver.Save();
			Camera.UnlockCompleted(Item);
		}
		else {Game.Menu.Popup2(Loc.L("NotEnough"), Loc.L("GetMoreNow"), "UnlockNotEnough");}
	}
}
