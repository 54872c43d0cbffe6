/*
 * Runs a timed shooting match against a networked, replayed or computer-driven opponent, and also
 * drives the menus, rewards and saved progress around it. Start caches the Menus and Sports
 * components in static fields, builds the table of 26 shooting spots and restores saved equipment.
 * Update turns swipes into Kick calls and keeps the fake shadows under both balls. A match goes
 * SetupGame, Countdown, RunTimer, GameOver, and each shot goes Kick or KickOpp, then DetectResult
 * or DetectResultOpp, then a respawn, with scores, streaks and flags shared through this
 * component's fields. Many coroutines are started by name so StopCoroutine can stop them by the
 * same name.
 */
using System.Collections;
using System.Globalization;
using System;
using UnityEngine;

[System.Serializable]
public class Game : MonoBehaviour
{
	// Core objects.
	[NonSerialized]
	public static Menus Menu;
	[NonSerialized]
	public static Sports Sport;
	
	// Game objects.
	public GameObject Ball;
	public GameObject BallOpp;
	
	// Shadow fakes.
	public Transform Shadow;
	public Transform ShadowOpp;
	
	// Fires.
	public GameObject YourFire;
	public GameObject OppFire;
	public GameObject FlareObject;
	
	// Materials.
	public Material ShadowMat;
	public Material ShadowMatOpp;
	public Material BallMat;
	public Material BallOppMat;
	public Material YourTrailMat;
	public Material OppTrailMat;
	
	public Texture[] TrailTextures;
	
	// Popups
	public GameObject Popup;
	public GUITexture PopupExit;
	public GUITexture[] HUDResult;
	
	// Drawers.
	public GUITexture[] Drawers;
	// - Indices are as follows: 0-play, 1-equipment, 2-achievements, 3-games, 4-season, 5n-6n-season,
	// 6p-7p-playoffs, 7-store, 8-friend
	// - Indice -1 is the match.
	public GUITexture DrawerTickerLeft;
	public GUITexture DrawerTickerRight;
	/// <summary>
	/// Open and closed x offsets shared by every drawer, read in Start from drawer 0 (open) and
	/// drawer 1 (closed), so the scene must begin in that state.
	/// </summary>
	private int DrawerClosed;
	private int DrawerOpen;
	
	// Play.
	public GUIText StorePrizeTimer;
	
	// Playoffs.
	public GUIText PlayoffsRound;
	public GUIText PlayoffsPrizeAmount;
	
	// Achievements.
	public GUIText AchievementsAllTrophies;
	public GUIText AchievementsAllProgress;
	public GUITexture AchievementsArrowLeft;
	public GUITexture AchievementsArrowRight;
	
	public GUIText[] AchievementsDescriptions;
	public GUIText[] AchievementsTitles;
	public GUITexture[] AchievementsCoins;
	public GUIText[] AchievmentsPayouts;
	public GUIText[] AchievementsProgresses;
	public GUITexture[] AchievementsTrophies;
	/// <summary>
	/// One texture per trophy image index, loaded in Start; App.Achievements[..].TrophyImage
	/// indexes into it, so that index must stay below 18.
	/// </summary>
	Texture2D[] Trophies;
	/// <summary>
	/// Zero-based page of three achievements shown at once; ButtonWasPressed clamps it to 0 through
	/// (App.Achievements.Length - 1) / 3.
	/// </summary>
	private int AchievementsPage;
	
	// Equipment.
	public GUIText EquipmentName;
	public GUIText[] EquipmentStatNames;
	public GUIText[] EquipmentStatValues;
	public GUIText[] EquipmentStatUpgradeValues;
	public GUITexture[] EquipmentUpgradeArrows;
	public GUITexture[] EquipmentFills;
	public GUITexture[] EquipmentUpgrades;
	public GUIText[] EquipmentUpgradeValues;
	public GUITexture[] EquipmentUpgradeOverlays;
	public GUITexture[] EquipmentUpgradeCoins;
	public GUIText[] EquipmentUpgradeCosts;
	public GUITexture[] EquipmentUpgradeDarks;
	public GUITexture[] EquipmentUpgradeFills;
	public GUITexture EquipmentUnlock;
	public GUITexture EquipmentUnlockCoin;
	public GUIText EquipmentUnlockCost;
	public GUITexture EquipmentUnlockDrawer;
	
	// Game Over.
	public GUITexture GameOverVideoMenu;
	public GUIText GameOverVideoValue;
	/// <summary>
	/// The video coin text's original color, captured in Start so Update can pulse toward white and
	/// still return to it.
	/// </summary>
	private Color GameOverVideoCurrencyColor;
	private float GameOverVideoFlash;
	/// <summary>
	/// Coin total offered for a rewarded video, computed in GameOver before the doubler is applied
	/// and credited by CompletedRewardedVideo.
	/// </summary>
	private int GameOverVideoCoins;
	
	// Season.
	public GUITexture SeasonROppImage;
	public GUIText SeasonRWeek;
	public GUIText SeasonRPrizeAmount;
	public GUIText SeasonROppRecord;
	
	public GUIText[] SeasonRStandingsDivisions;
	public GUIText[] SeasonRStandingsTeams;
	public GUIText[] SeasonRStandingsRecords;
	
	// Main Ticker
	public GUIText TickerCurrency;
	public GUIText TickerLevel;
	public GUITexture TickerLevelFill;
	public GUIText TickerFriends;
	public GUIText TickerPopularity;
	
	// Play.
	public GUIText PlayBoxBody;
	
	// Store.
	public GUIText ScoreFontLeft;
	public GUIText ScoreFontRight;
	
	public GUIText Store0Price;
	public GUIText Store1Price;
	public GUIText Store2Price;
	public GUIText Store3Price;
	public GUIText Store4Price;
	public GUIText StoreProPackPrice;
	public GUITexture StoreProPack;
	public GUITexture StoreDoubler;
	
	// Match.
	public GUIText NameFontLeft;
	public GUIText NameFontRight;
	GUIText ScoreFontYou;
	GUIText ScoreFontOpp;
	public TextMesh ShotClock;
	
	// Audio.
	public AudioSource KickSource;
	public AudioSource CrowdSource;
	public AudioSource MusicSource;
	public AudioClip[] FireworksSounds;
	public AudioClip[] KickSounds;
	public AudioClip CrowdCheer;
	public AudioClip CrowdBoo;
	public AudioClip FireLight;
	public AudioClip Swish;
	public AudioClip BeepLow;
	public AudioClip BeepHigh;
	
	// Particle Effects.
	public GameObject[] BallParticlesYou;
	public GameObject[] BallParticlesOpp;
	public GameObject YourFlair;
	public GameObject OppFlair;
	
	public ParticleEmitter[] Fireworks;
	public ParticleAnimator[] FireworksAnimator;
	Color[] FlairColors;
	
	// Trails.
	public TrailRenderer YourTrail;
	public TrailRenderer OppTrail;
	
	// Net cloth sim.
	public Cloth Net;
	
	/* Internal Calculations */
	// Input.
	private bool Kicked;
	/// <summary>
	/// True from a touch's Began phase until all fingers lift, so moves from a touch that started
	/// before input was allowed are ignored.
	/// </summary>
	private bool MidSwipe;
	/// <summary>
	/// Screen position where the current swipe began; the lateral kick power and the kick threshold
	/// are both measured from it.
	/// </summary>
	private Vector2 TouchStart;
	private Vector2 LastTouchPosition;
	
	// Ball Logic.
	bool OpponentBallKicked;
	/// <summary>
	/// Set by SpawnBallOpp once the opponent ball is reset and cleared by KickOpp, so queued
	/// opponent kicks wait for a fresh ball.
	/// </summary>
	bool AcceptOppKick;
	/// <summary>
	/// Camera spots in x/z, indexed by the shooter's own score, so each make moves that player to
	/// the next spot; reaching the table length ends the game.
	/// </summary>
	Vector2[] WorldPositions;
	Quaternion TargetRotation;
	/// <summary>
	/// Two phase accumulators advanced at different rates so the menu camera traces a slowly
	/// shifting orbit rather than a circle.
	/// </summary>
	Vector2 CycleValue;
	
	bool BallIsIn;
	/// <summary>
	/// True for matches against the local AI, set from a negative mode in SetupGame or by QuitOT;
	/// it turns on local opponent scoring and simulated kicks.
	/// </summary>
	bool IsSingle;
	bool IsOTQuit;
	int YourScore;
	int OppScore;
	float TimeRemaining;
	private bool IsHalfWay;
	/// <summary>
	/// Blocks touch input and the AI's first kick until Countdown finishes; ResetVariables sets it
	/// back to true for each new match.
	/// </summary>
	bool HoldAction = true;
	
	// Names, Levels, Prize Pool.
	string YourName;
	string OppName;
	
	// Fire.
	int ConsecutiveMakesYou;
	/// <summary>
	/// Counts the opponent's makes in a row; only updated in single-player or simulated matches,
	/// since networked peers send SetFire instead.
	/// </summary>
	int ConsecutiveMakesOpp;
	
	// Performance stats.
	int Makes;
	int Misses;
	/// <summary>
	/// Multiplier on lateral kick power, derived in SetEquipment from the current ball's first two
	/// stats; lower values make sideways swipes weaker.
	/// </summary>
	float YourResistance = 1f;
	float OppResistance = 1f;
	/// <summary>
	/// Opponent skill, roughly 0 to 1: it shortens the AI's reaction delay and narrows its aim
	/// spread in SimKickOpp.
	/// </summary>
	float OppDifficulty = 1f;
	
	// Pro Pack
	public Texture2D ProPackTexture;
	public AudioClip CoinSound;
	private AudioSource CoinAudio;
	
	// Equipment.
	private int EquipmentKind;
	/// <summary>
	/// Item index currently shown per equipment kind; the equipment arrows wrap it, and
	/// ShowEquipment saves it as the equipped item when it is unlocked.
	/// </summary>
	private int[] EquipmentVisible;
	/// <summary>
	/// Upgrade slot awaiting a confirming second tap, or -1 when none is highlighted;
	/// DeactivateEquipmentUpgrades resets it.
	/// </summary>
	private int EquipmentUpgradeHighlighted = -1;
	
	// End Screen.
	private bool ResultIsIn;
	private bool IsSeason;
	private bool IsPlayoffs;
	/// <summary>
	/// The opponent's popularity from the match prefix; GameOver pays two XP for each point your
	/// popularity exceeds it.
	/// </summary>
	private int OpponentPopularity;
	private bool WonLastGame;
	
	// Season.
	private int SeasonStandingsPage;
	/// <summary>
	/// How many divisions one standings page shows: 1 when divisions have more than four teams,
	/// otherwise 2.
	/// </summary>
	private int SeasonVisibleDivisions;
	
	// Internal.
	float LastFire;

	/// <summary>
	/// Sets up shared references, geometry, saved equipment, launch flags and tickers, then loads
	/// the main menu. Menu and Sport must be assigned first because almost every later step calls
	/// through them.
	/// </summary>
	public virtual void Start()
	{
		// Store Menus class in a static variable to make it accessible throughout the scripts.
		Menu = (Menus)GetComponent(typeof(Menus));
		// Both components are fetched from this same GameObject, so Game, Menus and Sports must
		// sit together on one object.
		Sport = (Sports)GetComponent(typeof(Sports));
		
		// Check iOS/Retina flair quality.
		if(Settings.Quality < 3) {FlareObject.active = false;}
		
		// Setup flair colors.
		FlairColors = new Color[3];
		// Flair colors indexed by FlairType - 1 in ApplyParticles, so valid flair types are 1
		// through 3.
		FlairColors[0] = new Color(1f, 0.4f, 0f);
		FlairColors[1] = Color.white;
		FlairColors[2] = Color.yellow;
		
		// Setup box area positions.
		float[,] WorldPositionValues = {{0.4f, 16f},
										{5f, 20f},
										{5f, 24f},
										{9f, 25f},
										{8.8f, 19.9f},
										{5.1f, 14.9f},
										
										{0.4f, 13.5f},
										{-4.43f, 14.58f},
										{-8.25f, 19.3f},
										{-8.9f, 24.2f},
										{-13.5f, 26f},
										{-13.5f, 20.1f},
										{-11.5f, 15.7f},
										{-6.3f, 11.8f},
										
										{0.4f, 10.1f},
										{0.4f, 8f},
										{0.4f, 6f},
										{0.4f, 4f},
										{0.4f, 2f},
										{0.4f, 0f},
										{0.4f, -2f},
										{0.4f, -4f},
										{0.4f, -5f},
										{0.4f, -6f},
										{0.4f, -7f},
										{0.4f, -8f}};
		// Copies the 26 rows into Vector2s with x as world x and y as world z; SpawnBall and
		// SpawnBallOpp read them by score.
		WorldPositions = new Vector2[WorldPositionValues.GetLength(0)];
		for (int i = 0; i < WorldPositionValues.GetLength(0); i++) { WorldPositions[i] = new Vector2(WorldPositionValues[i, 0], WorldPositionValues[i, 1]);}
		
		// Coin amount before video.
		GameOverVideoCurrencyColor = GameOverVideoValue.material.color;
		
		// Drawer configuration.
		DrawerOpen = (int)Drawers[0].pixelInset.x;
		// Must be read before ShowPlay below, because ShowPlay starts ExecuteDrawers, which clamps
		// every drawer between these two values.
		DrawerClosed = (int)Drawers[1].pixelInset.x;
        
		// Play, description.
		PlayBoxBody.text = Menu.BreakText(Loc.L("ModesDescription"), 34);
        
		// Start on play menu.
		ShowPlay();
		
		// Configure coin audio source.
		CoinAudio = (AudioSource)gameObject.AddComponent("AudioSource");
		// A separate audio source is added so the coin count-up loop can play without cutting off
		// kicks and cheers on KickSource.
		CoinAudio.clip = CoinSound;
		CoinAudio.volume = 0.4f;
		
		// Load trophies.
		Trophies = new Texture2D[18];
		// Builds names from the index and Settings.Suffix; a missing resource leaves a null entry
		// that only shows as a blank trophy.
		for (int i = 0; i < Trophies.Length; i++) {Trophies[i] = (Texture2D)Resources.Load("Achievements" + i + Settings.Suffix);}
		
		// Setup equipment selector.
		EquipmentVisible = new int[Sport.Equipment.Length];
		// Restores each kind's saved item and re-saves it through SetEquipment, which also
		// recomputes YourResistance from the ball's stats.
		for (int i = 0; i < Sport.Equipment.Length; i++)
		{
			EquipmentVisible[i] = Saver.GetInt("CurrentEquipment" + i);
			SetEquipment(i, EquipmentVisible[i]);
		}
		
		// Load season team images.
		for (int i = 0; i < Sport.teamNames.Length; i++) {Menu.Get("SeasonNTeamImage" + i).guiTexture.texture = (Texture)Resources.Load("Season" + Sport.teamNames[i] + Settings.Suffix);}
		
		// Season management.
		if(Sport.kSsnTeamsPerDiv > 4)	{SeasonVisibleDivisions = 1;}
		else							{SeasonVisibleDivisions = 2;}
		// Needs SeasonVisibleDivisions set just above, since the page is rounded down to a
		// multiple of it.
		SeasonShowYourDivision();
		
		// Debug only.
		if(Debug.isDebugBuild) {Saver.Set("Currency", 0);}
		// Runs at most once on the device whose ID matches this constant, guarded by the
		// SetCustomDeviceStats flag; it raises saved counters, completes season and playoff
		// achievements, sets experience just past level 80 and grants ProPack.
		if(Settings.DeviceID == "DEVELOPER_DEVICE_ID" && !Saver.GetBoolean("SetCustomDeviceStats"))
		{
			// Change from debug files.
			int GamesPlayed = Saver.GetInt("gamesPlayed");
			Saver.Set("gamesPlayed", GamesPlayed + 16000);
			
			int Wins = Saver.GetInt("totalWins");
			Saver.Set("totalWins", Wins + 15000);
			
			int PlayoffWins = Saver.GetInt("TotalPlayoffWins");
			Saver.Set("TotalPlayoffWins", PlayoffWins + 3000);
			Menu.Achievement("playoffWins1", 100);
			Menu.Achievement("playoffWins2", 100);
			Menu.Achievement("playoffWins3", 100);
			
			int SeasonWins = Saver.GetInt("TotalSeasonWins");
			Saver.Set("TotalSeasonWins", SeasonWins + 92);
			Menu.Achievement("seasonWins1", 100);
			Menu.Achievement("seasonWins2", 100);
			Menu.Achievement("seasonWins3", 100);
			
			
			Menu.SetExperience(Menu.TotalExperienceAtLevel(80) + 1);
			Saver.Set("ProPack", true);
			
			Saver.Set("SetCustomDeviceStats", true);
		}
		
		// Launch check.
		if(!Saver.GetBoolean("LaunchedBefore"))
		{
			// On a first launch of a pro build, ads are switched off and marked as decided so the
			// later branch never turns them back on.
			if(Settings.IsPro)
			{
				// Always disable the ads.
				Saver.Set("DeterminedAdSetting", true);
				Saver.Set("AdsEnabled", false);
			}
			Saver.Set("LaunchedBefore", true);
			// Saves immediately so a crash before the first match does not repeat the first-launch
			// setup; StockRs then seeds the season opponents.
			Saver.Save();
			
			// Season management.
			Sport.StockRs();
		}
		else if(Settings.IsPro && !Saver.GetBoolean("DeterminedAdSetting"))
		{
			// The free version just came out. Show the ads.
			Saver.Set("AdsEnabled", true);
			// Only reached when a pro build has run before without the ad decision recorded; it
			// turns ads on and records the decision.
			Saver.Set("DeterminedAdSetting", true);
		}
		
		// Check currency.
		AddCurrency(0);
		// Zero-change calls only refresh the currency, level and friends tickers from saved
		// values.
		AddXP(0);
		AddFriends(Saver.GetInt("friends"));
		
		// Load the game and ads together if possible.
		StartCoroutine(Menu.LoadGame(0));
	}
	
	/// <summary>
	/// Each frame pulses the video reward button, lets Menus update button states, then either
	/// orbits the menu camera or handles swipes and shadows during a match.
	/// </summary>
	public virtual void Update()
	{
		// The Game Over gold triangles flash behind gold number.
		if(Application.isEditor && Input.GetKeyDown("space")) {StartCoroutine(Menu.LoadGame(-1));}
		// Alpha = |sin(t) * 0.5| + 0.3 stays between 0.3 and 0.8; at 4 radians per second it
		// completes a bright-dim cycle in about 0.8 s.
		GameOverVideoFlash += Time.deltaTime * 4;
		float GameOverVideoAlpha = Mathf.Abs(Mathf.Sin(GameOverVideoFlash) * .5f) + 0.3f;
		GameOverVideoMenu.color = new Color(GameOverVideoAlpha, GameOverVideoAlpha, GameOverVideoAlpha, .5f);
		GameOverVideoValue.material.color = Color.Lerp(GameOverVideoCurrencyColor, Color.white, GameOverVideoAlpha * .5f);
		
		// Check which buttons should be enabled.
		Menu.CheckButtons();
		
		// GameMode 0 is the menus; any other value means a match is loaded.
		if(Menus.GameMode == 0)
		{
			// Main menu, spin camera around.
			CycleValue.x += (0.12f) * Time.deltaTime;
			CycleValue.y += (0.08f) * Time.deltaTime;
			// With both phases at 0 the camera sits at (1, 12, 6); x swings 1 ± 7 and z 6 ± 7
			// while LookAt keeps it aimed at a point near the hoop.
			transform.position = new Vector3(-Mathf.Sin(CycleValue.x) * 7 + 1, 12, Mathf.Sin(CycleValue.y) * 7 + 6);
			transform.LookAt(new Vector3(0, 0, 25));
		}
		else
		{
			// Game mode, handle kicking.
			int i = 0;
			Vector2 CurrentTouch;
			// Touches are ignored while HoldAction is set; releasing all fingers ends the swipe so
			// a new Began phase is needed.
			if(Input.touchCount > 0 && !HoldAction)
			{
				for(i = 0; i < Input.touchCount; i++)
				{
					CurrentTouch = Input.GetTouch(i).position;
					if(Input.GetTouch(i).phase == TouchPhase.Began)
					{
						TouchStart = CurrentTouch;
						LastTouchPosition = CurrentTouch;
						MidSwipe = true;
					}
					else if(MidSwipe == true)
					{
						// The swipe must rise more than 90 points scaled by DPI / 163 before it
						// fires: on a 326 DPI screen that is 180 pixels. Kicked stops repeat kicks
						// until SpawnBall clears it.
						if(!((CurrentTouch.y - TouchStart.y) <= 90 * (Settings.DPI / 163f)) && !Kicked)
						{
							// Lateral power is twice the DPI-normalized horizontal drag from the
							// start; vertical is nine times the last frame's upward move. For
							// example, a 60-point drag right gives x = 120.
							Kick(new Vector2((CurrentTouch.x - TouchStart.x) / (Settings.DPI / 163f) * 2, (CurrentTouch.y - LastTouchPosition.y) / (Settings.DPI / 163f) * 9));
						}
						// Updated every moved frame so the vertical term reflects the finger's
						// speed at release, not total swipe length.
						LastTouchPosition = CurrentTouch;
					}
				}
			}
			else
			{
				// Also reached while HoldAction is true, so a swipe held through the countdown
				// does not fire.
				MidSwipe = false;
			}
			
			// Handle shadow sizes and positions.
			float ScaleValue = Ball.transform.position.y * 5 + 30;
			// The shadow slides left by half the ball's height to fake an angled light and grows
			// by 5 units of scale per unit of height.
			Shadow.transform.position = new Vector3(Ball.transform.position.x - 0.15f - Ball.transform.position.y / 2 - 0.29f, -0.8577317f, Ball.transform.position.z + 0.1f);
			Shadow.transform.localScale = new Vector3(ScaleValue * 1.3f, ScaleValue, ScaleValue);
			// Alpha fades as the ball rises: at height 0.69 it is 0.7, at 2.69 it is 0.2.
			float ShadowAlphaValue = 0.7f - (Ball.transform.position.y - 0.69f) / 4f;
			Color ShadowColor = ShadowMat.color;
			ShadowColor.a = ShadowAlphaValue;
			ShadowMat.color = ShadowColor;
			
			ScaleValue = BallOpp.transform.position.y * 5 + 30;
			ShadowOpp.transform.position = new Vector3(BallOpp.transform.position.x - 0.15f - BallOpp.transform.position.y / 2 - 0.29f, -0.8577317f, BallOpp.transform.position.z + 0.1f);
			ShadowOpp.transform.localScale = new Vector3(ScaleValue * 1.3f, ScaleValue, ScaleValue);
			ShadowAlphaValue = 0.7f - (BallOpp.transform.position.y / 2 - 0.69f) / 4f;
			ShadowColor = ShadowMatOpp.color;
			ShadowColor.a = ShadowAlphaValue;
			ShadowMatOpp.color = ShadowColor;
		}
	}
	
	// RESET CAMERA ROTATION
	public virtual void ResetCamera()
	{
		StopCoroutine("CameraTrack");
		// Stops any ball tracking and yaws the camera toward the hoop at (0, 25.613) with a
		// one-degree upward tilt, so each new shot starts from the same framing.
		transform.rotation = Quaternion.Euler(359, Mathf.Atan2(-transform.position.x, -transform.position.z + 25.613f) * Mathf.Rad2Deg, 0);
	}
	
	// CAMERA TRACK BALL
	public virtual IEnumerator CameraTrack(Transform Target)
	{
		// Initial forward speed is the z distance to the hoop capped at 7: from z = 16 it is 7,
		// from z = 24 it is 1.6. The loop never ends on its own; ResetCamera stops it by name.
		float MoveSpeed = Mathf.Clamp(25.6133f - Target.transform.position.z, 0, 7f);
		for(;;)
		{
			// Point camera at ball.
			TargetRotation = Quaternion.LookRotation(new Vector3(Mathf.Clamp(Target.transform.position.x, -35, 35),
																Mathf.Clamp(Target.transform.position.y, 0, 100),
																Target.transform.position.z) - transform.position);
			// Slerp at 1.5 × deltaTime eases toward the ball each frame instead of snapping; x and
			// y are clamped so wild shots do not spin the view away.
			transform.rotation = Quaternion.Slerp(transform.rotation, TargetRotation, 1.5f * Time.deltaTime);
			
			// Move camera back.
			if(Target.transform.position.z > 15)		{MoveSpeed = Mathf.Clamp(MoveSpeed - (4f * Time.deltaTime), 0, 999);}
			// Once the ball passes z = 15 the forward speed bleeds off at 4 units per second until
			// the camera stops.
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + MoveSpeed * Time.deltaTime);
			
			// Curve inwards/outwards in camera movement.
			if(transform.position.x < 0)	{transform.position = new Vector3(transform.position.x + (MoveSpeed * Time.deltaTime) * .3f * Mathf.Abs(transform.position.x) / 3, transform.position.y, transform.position.z);}
			else							{transform.position = new Vector3(transform.position.x - (MoveSpeed * Time.deltaTime) * .3f * Mathf.Abs(transform.position.x) / 3, transform.position.y, transform.position.z);}
			
			// Moves the camera toward x = 0 by 10% of |x| per unit travelled, so off-center spots
			// drift toward the middle as the camera follows.
			yield return null;
		}
	}
	
	// SPAWN BALL
	public virtual void SpawnBall()
	{
		// Reset camera trail.
		YourTrail.time = 0;
		
		// Clamp world positions in case of emergency.
		int ClampedScore = Mathf.Clamp(YourScore, 0, WorldPositions.Length - 1);
		
		// Move to right spot.
		transform.position = new Vector3(WorldPositions[ClampedScore].x, transform.position.y, WorldPositions[ClampedScore].y);
		// A negative RandomSeed mirrors your spots to the other side of the court; SpawnBallOpp
		// mirrors on a positive seed, so the two players start on opposite sides.
		if(Menus.RandomSeed < 0) {transform.position = new Vector3(-transform.position.x, transform.position.y, transform.position.z);}
		
		// Spawn at the player and within camera view.
		float Rot = Mathf.Atan2(-transform.position.x, -transform.position.z + 25.613f) * Mathf.Rad2Deg;
		// Puts the ball 1.7 units in front of the camera along the line to the hoop, at height
		// 2.6. From (0.4, 16) the line points almost straight down +z.
		Vector3 BallSpawnLocation = new Vector3(transform.position.x + 1.7f * Mathf.Sin(Rot / Mathf.Rad2Deg), 2.6f, transform.position.z + 1.7f * Mathf.Cos(Rot / Mathf.Rad2Deg));
		
		// Reset variables.
		Kicked = false;
		// Clearing Kicked re-arms swipes, and ResetCamera ends the previous shot's tracking before
		// the new framing.
		ResetCamera();
		
		// Setup ball.
		Ball.transform.position = BallSpawnLocation;
		Ball.transform.eulerAngles = new Vector3(90, 0, 0);
		Ball.rigidbody.velocity = new Vector3(0,0,0);
		Ball.rigidbody.angularVelocity = new Vector3(0,0,0);
		((ConstantForce)Ball.GetComponent(typeof(ConstantForce))).force = new Vector3(0,0,0);
		// Gravity stays off so the ball hangs in place until Kick switches it on.
		Ball.rigidbody.useGravity = false;
	}
	
	// SPAWN OPPONENT'S BALL
	public virtual IEnumerator SpawnBallOpp()
	{
		// Reset camera trail.
		OppTrail.time = 0;
		
		// Key position.
		float Rot = Mathf.Atan2(-transform.position.x, -transform.position.z + 25.613f) * Mathf.Rad2Deg;
		Vector3 BallSpawnLocation = new Vector3(transform.position.x + 1.7f * Mathf.Sin(Rot / Mathf.Rad2Deg), 2.6f, transform.position.z + 1.7f * Mathf.Cos(Rot / Mathf.Rad2Deg));
		
		// The opponent's spot follows their score; once it reaches the table length the ball stays
		// at the default in front of your camera.
		if(OppScore < WorldPositions.Length)
		{
			// Spawn outside of BG net.
			Rot = Mathf.Atan2(-WorldPositions[OppScore].x, -WorldPositions[OppScore].y + 25.613f) * Mathf.Rad2Deg;
			BallSpawnLocation = new Vector3(WorldPositions[OppScore].x + 1.7f * Mathf.Sin(Rot / Mathf.Rad2Deg), 2.6f, WorldPositions[OppScore].y + 1.7f * Mathf.Cos(Rot / Mathf.Rad2Deg));
		}
		// The opposite mirror rule from SpawnBall, placing the opponent on the other half of the
		// court.
		if(Menus.RandomSeed > 0) {BallSpawnLocation.x = -BallSpawnLocation.x;}
		
		// Reset variables.
		AcceptOppKick = true;
		OpponentBallKicked = false;
		
		// Setup ball.
		BallOpp.transform.position = BallSpawnLocation;
		BallOpp.transform.eulerAngles = new Vector3(90, 0, 0);
		BallOpp.rigidbody.velocity = new Vector3(0,0,0);
		BallOpp.rigidbody.angularVelocity = new Vector3(0,0,0);
		((ConstantForce)BallOpp.GetComponent(typeof(ConstantForce))).force = new Vector3(0,0,0);
		BallOpp.rigidbody.useGravity = false;
		
		// Non-networked AI.
		if(IsSingle == true)
		{
			// The AI never kicks during the countdown; after that it reacts in 0.2–0.5 s scaled by
			// 1.2 - OppDifficulty, so difficulty 1 gives 0.04–0.1 s.
			while(HoldAction == true) {yield return null;}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f) * (1.2f - OppDifficulty));
			SimKickOpp();
		}
	}
	
	// KICK
	public virtual void Kick(Vector2 Power)
	{
		// Fires your ball: scales lateral power by distance and equipment, records and sends it,
		// derives the arc from distance, rotates into the camera's frame, then starts detection
		// and tracking.
		Kicked = true;
		YourTrail.time = 0.5f;
        
		// Play sound effect.
		KickSource.PlayOneShot(KickSounds[UnityEngine.Random.Range(0, KickSounds.Length)], 0.8f);
		
		// Break ball out of kinematic state.
		Ball.rigidbody.useGravity = true;
		
		// Reduce horizontal power based on distance from hoop.
		float Distance = Vector2.Distance(new Vector2(Ball.transform.position.x, Ball.transform.position.z), new Vector2(0, 25.6133f));
		// Worked example: swipe x = 34 at 20 units from the hoop with resistance 1 gives 34 / 17 ×
		// 20 / 10 × 0.8 = 3.2.
		Power = new Vector2(Power.x / 17 * Distance / 10 * YourResistance * 0.8f, Power.y);
		
		// Store fire trigger time.
		if(Menus.MatchAction != string.Empty) {Menus.AppendMatchAction(",,");}
		// Each kick is appended as "delay,power" with entries separated by ",,"; SimMatch later
		// replays a string in this format.
		Menus.AppendMatchAction(Menu.MultiplayerTrimValue(Time.time - LastFire, 2) + "," + Menu.MultiplayerTrimValue(Power.x, 2));
		// The next recorded delay is measured from this kick; RunTimer resets LastFire at the
		// start of play.
		LastFire = Time.time;
		
		// Send power data to opponent.
		Menus.GameCenterSend("Camera", "ReceiveKickOpp", Power.x.ToString(CultureInfo.InvariantCulture), true);
		
		// Increase vertical power based on distance.
		Power = new Vector2(Power.x, Vector2.Distance(new Vector2(0, 25.6133f), new Vector2(Ball.transform.position.x, Ball.transform.position.z)) * 0.956f + Mathf.Abs(Power.x) / 2);
		
		// Convert power vector to be relative to rotation.
		Power = new Vector2(Mathf.Sin(transform.eulerAngles.y * Mathf.Deg2Rad) * Power.y + Mathf.Cos(transform.eulerAngles.y * Mathf.Deg2Rad) * Power.x,
							-Mathf.Sin(transform.eulerAngles.y * Mathf.Deg2Rad) * Power.x + Mathf.Cos(transform.eulerAngles.y * Mathf.Deg2Rad) * Power.y);
		
		// Apply forces to ball.
		Ball.rigidbody.velocity = new Vector3(Power.x, 13.9f, Power.y);
		// Vertical speed is fixed at 13.9 while the forward speed is distance × 0.956 plus half
		// the lateral power: at 20 units with x = 3.2 that is 20.72. Spin follows both components.
		Ball.rigidbody.angularVelocity = new Vector3(-Power.y / 14, Power.x / 8);
		
		// Start detection routine.
		StartCoroutine("DetectResult");
		
		// Start camera track routine.
		StartCoroutine("CameraTrack", Ball.transform);
	}
	
	// RECEIVE OPPONENT KICK
	public virtual void ReceiveKickOpp(string message)
	{
		// Rebuilds a kick from a lateral power value alone, using the opponent ball's own distance
		// and angle to the hoop, the same way Kick derives its forward speed.
		Vector2 Power;
		float OppRot = Mathf.Atan2(-BallOpp.transform.position.x, -BallOpp.transform.position.z + 25.613f);
		
		// Parsed with the invariant culture to match the ToString on the sending side, so decimal
		// separators agree across locales.
		Power.x = float.Parse(message, CultureInfo.InvariantCulture);
		Power.y = Vector2.Distance(new Vector2(0, 25.6133f), new Vector2(BallOpp.transform.position.x, BallOpp.transform.position.z)) * 0.956f + Mathf.Abs(Power.x) / 2;
		Power = new Vector2(Mathf.Sin(OppRot) * Power.y + Mathf.Cos(OppRot) * Power.x,
							-Mathf.Sin(OppRot) * Power.x + Mathf.Cos(OppRot) * Power.y);
		
		// Started by name so the pair of velocity components travels as one "x,z" string into
		// KickOpp.
		StartCoroutine("KickOpp", Power.x.ToString(CultureInfo.InvariantCulture) + "," + Power.y.ToString(CultureInfo.InvariantCulture));
	}
	
	/// <summary>
	/// Launches the opponent ball once it is ready, first respawning it if the previous opponent
	/// shot is still being tracked.
	/// </summary>
	public virtual IEnumerator KickOpp(string message)
	{
		// Wait until ball is ready to kick.
		while(!AcceptOppKick) {yield return null;}
		
		// Camera trail.
		OppTrail.time = 0.5f;
		
		// Cleared before any yield so a second queued kick waits until SpawnBallOpp re-arms it.
		AcceptOppKick = false;
		
		// Play audio.
		float Vol = 0.7f - Vector3.Distance(BallOpp.transform.position, transform.position) / 40;
		// Volume falls with distance: an opponent ball 20 units from the camera plays at 0.2;
		// beyond 28 units it is silent.
		KickSource.PlayOneShot(KickSounds[UnityEngine.Random.Range(0, KickSounds.Length)], Vol);
        
		// If the opponent has kicked before, it means they kicked late.
		// If they kick late, we spawn their ball right then and start the wait again.
		if(OpponentBallKicked == true)
		{
			// Stopping detection here skips the miss handling and respawn that DetectResultOpp
			// would have done; SpawnBallOpp resets the ball and flags right away instead.
			StopCoroutine("DetectResultOpp");
			
			// Move ball to your GFX location.
			StartCoroutine(SpawnBallOpp());
			
			// Wait for the player to kick again.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
		}
		
		// Remove kinematic status.
		BallOpp.rigidbody.useGravity = true;
		OpponentBallKicked = true;
		
		// Detach swipe vector from message.
		UnityScript.Lang.Array AllData = message.Split(',');
		// The string holds world-space x and z velocity components, already rotated by
		// ReceiveKickOpp or SimKickOpp.
		Vector2 SwipeDirectionOpp = new Vector2(float.Parse((string)AllData[0], CultureInfo.InvariantCulture), float.Parse((string)AllData[1], CultureInfo.InvariantCulture));
		
		// Apply forces to ball.
		BallOpp.rigidbody.velocity = new Vector3(SwipeDirectionOpp.x, 13.9f, SwipeDirectionOpp.y);
		BallOpp.rigidbody.angularVelocity = new Vector3(-SwipeDirectionOpp.y / 14, SwipeDirectionOpp.x / 8);
		
		// Start detection routine.
		StartCoroutine("DetectResultOpp");
	}
	
	// SIMULATE OPPONENT KICK SINGLE PLAYER
	public virtual void SimKickOpp()
	{
		// Generate direction.
		float Inaccuracy = 1f - OppDifficulty;
		// Aim spread widens as difficulty drops: difficulty 1 gives ±0.36, difficulty 0.5 gives
		// ±0.86.
		float Direction = UnityEngine.Random.Range(-0.36f - Inaccuracy, 0.36f + Inaccuracy);
		
		// Calculate trim.
		float Distance = Vector2.Distance(new Vector2(BallOpp.transform.position.x, BallOpp.transform.position.z), new Vector2(0, 25.6133f));
		// Lateral power is direction × distance / 10, then forward speed uses the same 0.956
		// factor as Kick, so a zero direction heads straight for the hoop.
		Vector2 Power = new Vector2(Direction * Distance / 10, Vector2.Distance(new Vector2(0, 25.6133f), new Vector2(BallOpp.transform.position.x, BallOpp.transform.position.z)) * 0.956f + Mathf.Abs(Direction) / 2);
		float OppRot = Mathf.Atan2(-BallOpp.transform.position.x, -BallOpp.transform.position.z + 25.613f);
		Power = new Vector2(Mathf.Sin(OppRot) * Power.y + Mathf.Cos(OppRot) * Power.x,
							-Mathf.Sin(OppRot) * Power.x + Mathf.Cos(OppRot) * Power.y);
		
		// Runs KickOpp directly rather than by name, so StopCoroutine("KickOpp") would not stop AI
		// kicks.
		StartCoroutine(KickOpp(Power.x.ToString(CultureInfo.InvariantCulture) + "," + Power.y.ToString(CultureInfo.InvariantCulture)));
	}
	
	// DETECT RESULT
	public virtual IEnumerator DetectResult()
	{
		// Setup.
		float Timer = 0;
		// Watches your shot until it scores, drops away from the launch point, or 3 seconds pass,
		// then updates makes, misses and fire streaks and respawns after 0.7 s.
		Vector3 StartingPosition = Ball.transform.position;
		bool IsResult = false;
		bool MadeIt = false;
		
		// The loop continues while the ball is within 3 units of where it started or above height
		// 3.76, so a shot ends once it is well away and has fallen below the rim area.
		while((Timer < 3 && !IsResult) && ((Vector3.Distance(Ball.transform.position, StartingPosition) < 3) || (Ball.transform.position.y > 3.76f)))
		{
			// Cutoff.
			Timer += Time.deltaTime;
			
			// Handle ball hitting in.
			if(Ball.transform.position.y < 4.53f)
			{
				// Check previous frame
				if(Ball.transform.position.z > 25.2f)
				{
					if(Ball.transform.position.z < 26.2f)
					{
						// A make needs height below 4.53, z between 25.2 and 26.2 and |x| under
						// 0.38: a small box around the hoop at (0, 25.6133).
						if(!(Mathf.Abs(Ball.transform.position.x) >= 0.38f))
						{
							// The player has made the shot.
							if(!IsResult)
							{
								// Fireworks!
								MadeIt = true;
								TriggerFireworks();
								
								// Distinguish a make, increment the score.
								Makes++;
								
								// Fire.
								ConsecutiveMakesYou++;
								// Fire lights on the fourth make in a row and is announced to a
								// networked peer through SetFire.
								if(ConsecutiveMakesYou > 3 && !YourFire.active) {Fire(YourFire, true);
									if(!IsSingle) {Menus.GameCenterSend("Camera", "SetFire", "1", true);}}
								
								// IncrementScore also tells the peer; reaching 26 starts GameOver
								// while the shot's sound and result still finish.
								IncrementScore(1);
								
								// Game over.
								if(YourScore == WorldPositions.Length) {StartCoroutine(GameOver());}
								
								KickSource.PlayOneShot(Swish, 1f);
								
								IsResult = true;
							}
						}
					}
				}
			}
			
			yield return null;
		}
		
		// A timeout or drop without a make counts as a miss, puts out fire earned by the streak
		// and resets the streak count.
		if(!MadeIt)
		{
			// A miss.
			Misses++;
			if(ConsecutiveMakesYou > 3 && YourFire.active == true) {Fire(YourFire, false);
				if(!IsSingle) {Menus.GameCenterSend("Camera", "SetFire", "0", true);}}
			ConsecutiveMakesYou = 0;
		}
		// The short pause lets the miss or swish read before the camera jumps to the next spot.
		yield return new WaitForSeconds(0.7f);
		SpawnBall();
	}
	
	public virtual IEnumerator DetectResultOpp()
	{
		// Cutoff.
		float Timer = 0;
		Vector3 StartingPosition = BallOpp.transform.position;
		bool IsResult = false;
		bool MadeIt = false;
		
		// Same exit test as DetectResult, applied to the opponent ball.
		while((Timer < 3 && !IsResult) && ((Vector3.Distance(BallOpp.transform.position, StartingPosition) < 3) || (BallOpp.transform.position.y > 3.76f)))
		{
			Timer += Time.deltaTime;
			
			// Handle ball hitting in.
			if(BallOpp.transform.position.y < 4.53f)
			{
				// Check previous frame
				if(BallOpp.transform.position.z > 25.2f)
				{
					if(BallOpp.transform.position.z < 26.2f)
					{
						if(!(Mathf.Abs(BallOpp.transform.position.x) >= 0.38f) && !IsResult)
						{
							// There's no score tallying for the local opponent, only for network games.
							MadeIt = true;
							// In networked play the peer's own IncrementScore message raises
							// OppScore, so counting here as well would double it.
							if(IsSingle || Menus.IsSim)
							{
								OpponentScore("1");
							
								// Game over.
								if(OppScore == WorldPositions.Length) {StartCoroutine(GameOver());}
							
								// Fire.
								ConsecutiveMakesOpp++;
								if(ConsecutiveMakesOpp > 3 && !OppFire.active) {Fire(OppFire, true);}
							}
							
							KickSource.PlayOneShot(Swish, 1f);
							
							IsResult = true; // Stop everything.
						}
					}
				}
			}
			yield return null;
		}
		
		// Streak and fire bookkeeping for the opponent only runs where this side counts the
		// opponent's score.
		if(IsSingle || Menus.IsSim)
		{
			if(!MadeIt)
			{
				// A miss.
				if(ConsecutiveMakesOpp > 3 && OppFire.active == true) {Fire(OppFire, false);}
				ConsecutiveMakesOpp = 0;
			}
		}
		
		yield return new WaitForSeconds(0.7f);
		// No respawn once GameOver has set GameEnded, which stops the AI and replay loops from
		// kicking again.
		if(!Menus.GameEnded) {StartCoroutine(SpawnBallOpp());}
	}
	
	// SET THE MODE TO PRACTICE / OPPONENT
	public virtual void SetupGame(int Mode)
	{
		// Audio.
		if(Mode == 0)
		{
			// Mode 0 restarts the menu music and fades the crowd out; any match mode does the
			// reverse over a third of a second.
			MusicSource.Stop();
			MusicSource.Play();
			StartCoroutine(Menu.FadeAudio(CrowdSource, 0f, 0.8f));
			StartCoroutine(Menu.FadeAudio(MusicSource, 0.9f, 0.8f));
		}
		else
		{
			StartCoroutine(Menu.FadeAudio(MusicSource, 0f, 0.33f));
			StartCoroutine(Menu.FadeAudio(CrowdSource, 1f, 0.33f));
		}
		
		// Reset Menus.
		Menu.RestartMenus();
		
		// Reset. Variables.
		ResetVariables();
		// Runs after ResetVariables so the standings page follows the player's current division.
		SeasonShowYourDivision();
		
		// World particles for match.
		for(int i = 0; i < BallParticlesYou.Length; i++)
		{
			// Particles trail in world space only during a match; in the menus the ball is
			// parented to the camera, so local space keeps effects attached.
			if(Mode == 0)
			{
				((ParticleEmitter)BallParticlesYou[i].GetComponent(typeof(ParticleEmitter))).useWorldSpace = false;
				((ParticleEmitter)BallParticlesOpp[i].GetComponent(typeof(ParticleEmitter))).useWorldSpace = false;
			}
			else
			{
				((ParticleEmitter)BallParticlesYou[i].GetComponent(typeof(ParticleEmitter))).useWorldSpace = true;
				((ParticleEmitter)BallParticlesOpp[i].GetComponent(typeof(ParticleEmitter))).useWorldSpace = true;
			}
		}
		
		// Examine mode.
		if(Mode < 0) {IsSingle = true;}
		else {IsSingle = false;}
		// The sign has been consumed into IsSingle; from here on only 0 (menus) versus nonzero
		// (match) matters.
		Mode = Mathf.Abs(Mode);
		
		// Load custom equipment.
		ChooseBall(true, Saver.GetInt("CurrentEquipment0"));
		
		if(Mode == 0)
		{
			// The first ad only shows on the first menu entry of the session.
			if(Menus.FirstOpen == true)
			{
				// First time in menus.
				Menus.FirstOpen = false;
				Menu.FirstAd();
			}
			
			// First time enter menus.
			if(!Saver.GetBoolean("ViewedMenuTutorial"))
			{
				// Saved before the popup so the tutorial is not shown again even if the app closes
				// during it.
				Saver.Set("ViewedMenuTutorial", true);
				Saver.Save();
				
				ShowPlay();
				Menu.Popup(Loc.L("T1_Welcome"), Loc.L("T1_Start") + " " + Loc.L("T1_50Gold") + "! " + Loc.L("T1_Claim"));
				StartCoroutine("MenuTutorial");
			}
			else
			{
				// Are we in a season?
				if(IsSeason) {ShowSeason();}
				else if(IsPlayoffs) {ShowPlayoffs();}
				else {ShowPlay();}
			}
			
			// Coming back from a match: a winning player with at least as many wins as losses and
			// at least 2 wins is asked to rate once, otherwise a return ad is shown.
			if(Menus.LastMode != 0)
			{
				if(!Saver.GetBoolean("HasShared") && WonLastGame && Saver.GetInt("totalWins") >= Saver.GetInt("totalLosses") && Saver.GetInt("totalWins") >= 2)
				{
					Saver.Set("HasShared", true);
					Menu.RateApp();
				}
				else {Menu.MenuReturnAd();}
			}
			
			Shadow.renderer.enabled = false;
			ShadowOpp.renderer.enabled = false;
			ShotClock.text = "00";
			// Kinematic is switched off long enough to zero the velocities, then back on, so the
			// ball can be parented to the camera without physics moving it.
			Ball.rigidbody.isKinematic = false;
			Ball.rigidbody.velocity = Vector3.zero;
			Ball.rigidbody.angularVelocity = Vector3.zero;
			Ball.rigidbody.isKinematic = true;
			Ball.transform.parent = this.transform;
			Ball.transform.localEulerAngles = new Vector3(0, 0, 0);
			// Places the ball in front of the menu camera; BallSlideIn and BallSlideOut animate
			// only its local y from here.
			Ball.transform.localPosition = new Vector3(.4f, 2.8f, 1.3f);
			Ball.rigidbody.useGravity = false;
			
			// Remove opponent.
			BallOpp.transform.position = new Vector3(BallOpp.transform.position.x, -1000, BallOpp.transform.position.z);
			
			// Flair direction.
			((ParticleEmitter)YourFlair.GetComponent(typeof(ParticleEmitter))).useWorldSpace = false;
			((ParticleEmitter)OppFlair.GetComponent(typeof(ParticleEmitter))).useWorldSpace = false;
		}
		else
		{
			// Hide Menus.
			Menu.Hid("Main");
			Menu.Hid("Ticker");
			
			// Unparented and non-kinematic so Kick's velocities drive it as a physics body.
			Ball.transform.parent = null;
			Ball.rigidbody.isKinematic = false;
			
			// Flair direction.
			((ParticleEmitter)YourFlair.GetComponent(typeof(ParticleEmitter))).useWorldSpace = true;
			((ParticleEmitter)OppFlair.GetComponent(typeof(ParticleEmitter))).useWorldSpace = true;
			
			// Fix random seed if required.
			if(Menus.GameMode < 0) {Menus.GenerateRandom();}
			
			// Set names.
			if(IsSeason)
			{
				// Season matches take both names from the season's team list, overriding names set
				// by the match prefix.
				SetNames(Sport.teamNames[Sport.Ssn_YourTeam()] + "," + Sport.teamNames[Sport.Ssn_CurOpponent()]);
			}
			
			// The seed picks home and away and which scoreboard side is yours; the mirror rules in
			// SpawnBall and SpawnBallOpp use the same sign.
			if(Menus.RandomSeed < 0)
			{
				// You play an away game.
				ScoreFontYou = ScoreFontLeft;
				ScoreFontOpp = ScoreFontRight;
				NameFontLeft.text = YourName;
				NameFontRight.text = OppName;
			}
			else
			{
				// You play a home game.
				ScoreFontYou = ScoreFontRight;
				ScoreFontOpp = ScoreFontLeft;
				NameFontLeft.text = OppName;
				NameFontRight.text = YourName;
			}
			
			// Setup game properties.
			ShotClock.text = "45";
			Menu.Sho("Score");
			ScoreFontYou.text = "0";
			ScoreFontOpp.text = "0";
			// Starting pose for the first shot; SpawnBall immediately moves the camera to the spot
			// for score 0.
			transform.position = new Vector3(0, 3, 16);
			
			// Playing a match ding.
			Menu.Achievement("playAMatch", 100);
			
			// Show shadow and ball.
			Shadow.renderer.enabled = true;
			ShadowOpp.renderer.enabled = true;
			
			// Start routines.
			SpawnBall();
			// Both balls are placed before the countdown; HoldAction keeps input and the AI idle
			// until it ends.
			StartCoroutine(SpawnBallOpp());
			
			// Start countdown.
			StartCoroutine("Countdown");
		}
	}
	
	// START TUTORIAL.
	public virtual IEnumerator MenuTutorial()
	{
		// Waits for the welcome popup to close, then walks through three buttons in order,
		// allowing only the flashing one until Menus advances TutorialState.
		while(Popup.activeInHierarchy) {yield return null;}
		
		Menus.IsTutorial = true;
		Menus.TutorialAllow = "TickerGetMore";
		StartCoroutine("TutorialFlash", Menu.Get("TickerGetMore").guiTexture);
		// Menus advances TutorialState when the allowed button is used; each wait ends when the
		// state moves past the current step.
		while(Menus.TutorialState == 0) {yield return null;}
		StopCoroutine("TutorialFlash");
		Menu.Get("TickerGetMore").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		Menus.TutorialAllow = "StorePrize";
		StartCoroutine("TutorialFlash", Menu.Get("StorePrize").guiTexture);
		while(Menus.TutorialState == 1) {yield return null;}
		StopCoroutine("TutorialFlash");
		Menu.Get("StorePrize").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		Menus.TutorialAllow = "MainPlay";
		StartCoroutine("TutorialFlash", Menu.Get("MainPlay").guiTexture);
		while(Menus.TutorialState == 2) {yield return null;}
		StopCoroutine("TutorialFlash");
		Menu.Get("MainPlay").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		Menus.IsTutorial = false;
		ShowPlay();
	}
	
	/// <summary>
	/// Blinks the target between bright and dim every 0.25 s until stopped by name; the caller sets
	/// the final color after stopping it.
	/// </summary>
	public virtual IEnumerator TutorialFlash(GUITexture Target)
	{
		float Counter = 0;
		bool FlashOn = false;
		
		for(;;)
		{
			Counter += Time.deltaTime;
			if(Counter > 0.25f)
			{
				Counter = 0;
				FlashOn = !FlashOn;
				if(FlashOn) {Target.color = new Color(1, 1, 1, 0.8f);}
				else		{Target.color = new Color(0.3f, 0.3f, 0.3f, 0.5f);}
			}
			yield return null;
		}
	}
	
	// IN-GAME COUNTDOWN.
	public virtual IEnumerator Countdown()
	{
		// Shows "03", "02", "01" one second apart, then releases input, flashes GO three times and
		// starts the 45-second clock.
		for(int i = 0; i < 3; i++)
		{
			ShotClock.text = "0" + (3 - i);
			KickSource.PlayOneShot(BeepLow, 1f);
			yield return new WaitForSeconds(1);
		}
		
		// Start round.
		HoldAction = false;
		// The pause button only appears in season matches.
		if(IsSeason) {Menu.Sho("Pause");}
		
		KickSource.PlayOneShot(BeepHigh, 1f);
		KickSource.PlayOneShot(CrowdCheer, 1f);
		
		// Three on/off cycles of 0.2 s each, 1.2 s in all, before the clock starts.
		ShotClock.text = "GO";
		yield return new WaitForSeconds(0.2f);
		ShotClock.text = "";
		yield return new WaitForSeconds(0.2f);
		ShotClock.text = "GO";
		yield return new WaitForSeconds(0.2f);
		ShotClock.text = "";
		yield return new WaitForSeconds(0.2f);
		ShotClock.text = "GO";
		yield return new WaitForSeconds(0.2f);
		ShotClock.text = "";
		yield return new WaitForSeconds(0.2f);
		
		// A simulated match starts replaying the recorded opponent at the same moment the clock
		// starts.
		StartCoroutine("RunTimer", 45);
		if(Menus.IsSim == true) {StartCoroutine("SimMatch");}
	}
	
	// IN-GAME RUN TIMER.
	public virtual IEnumerator RunTimer(float Duration)
	{
		// Updates TimeRemaining and the shot clock every frame; when time runs out it waits
		// through overtime if scores are tied, then starts GameOver.
		float StartTime = Time.time;
		LastFire = Time.time;
		
		for(;;)
		{
			TimeRemaining = Duration + StartTime - Time.time;
			// Whole seconds left, shown with a leading zero below 10: 44.7 s shows "44" and 7.2 s
			// shows "07".
			int seconds = ((int)TimeRemaining % 60);
			
			// Once fewer than 20 seconds remain, the HalfWayDone preference is written a single
			// time per match; ResetVariables clears IsHalfWay.
			if(TimeRemaining < 20 && !IsHalfWay)
			{
				IsHalfWay = true;
				PlayerPrefs.SetString("HalfWayDone", "1");
			}
			
			if(TimeRemaining < 0)
			{
				// Game over.
				if(YourScore == OppScore)
				{
					// Over time.
					ShotClock.text = "O.T.";
					// Overtime has no clock: play continues until any score breaks the tie.
					while(YourScore == OppScore) {yield return null;}
				}
				
				StartCoroutine(GameOver());
				ShotClock.text = "00";
				TimeRemaining = 0;
				yield break;
			}
			else
			{
				if(seconds < 10)	{ShotClock.text = "0" + seconds;}
				else				{ShotClock.text = seconds.ToString();}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Writes the TryOvertime preference after a 1.5 s delay.
	/// </summary>
	public virtual IEnumerator TryOT() {yield return new WaitForSeconds(1.5f);
						PlayerPrefs.SetString("TryOvertime", "1");}
	
	/// <summary>
	/// Turns the rest of the match into a single-player game against a weak AI (difficulty
	/// 0.2–0.5), then respawns the opponent ball so the AI takes its next shot.
	/// </summary>
	public virtual void QuitOT(string message)
	{
		IsSingle = true;
		IsOTQuit = true;
		OppDifficulty = UnityEngine.Random.Range(0.2f, 0.5f);
		StartCoroutine(SpawnBallOpp());
	}
	
	// CHANGES COLOR OF BALL WHEN CHANGING EQUIPMENT.
	public virtual void ChooseBall(bool IsYou, int Type)
	{
		// Sets the ball texture, particle effect and trail for either player from an item index;
		// on non-pro iPhone builds indices 2–5 map to other textures and effects.
		if(!IsYou)
		{
			// Opponent item 6 shows the pro pack texture and is then treated as 5 for particles
			// and trail.
			if(Type == 6)
			{
				BallOppMat.mainTexture = ProPackTexture;
				Type = 5;
			}
			else if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// On this platform indices 2, 3 and 4 show items 3, 4 and 5, and 5 shows the pro
				// pack texture.
				if(Type == 2)		{BallOppMat.mainTexture = Sport.Equipment[0].Items[3].Texture;}
				else if(Type == 3)	{BallOppMat.mainTexture = Sport.Equipment[0].Items[4].Texture;}
				else if(Type == 4)	{BallOppMat.mainTexture = Sport.Equipment[0].Items[5].Texture;}
				else if(Type == 5)	{BallOppMat.mainTexture = ProPackTexture;}
				else				{BallOppMat.mainTexture = Sport.Equipment[0].Items[Type].Texture;}
			}
			else
			{
				BallOppMat.mainTexture = Sport.Equipment[0].Items[Type].Texture;
			}
			// All effects are cleared first so at most one stays active after switching balls.
			for(int i = 0; i < BallParticlesOpp.Length; i++) {if(BallParticlesOpp[i].active == true) {BallParticlesOpp[i].active = false;}}
			if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Type == 2)		{BallParticlesOpp[0].active = true;}
				else if(Type == 3)	{BallParticlesOpp[1].active = true;}
				else if(Type == 5)	{BallParticlesOpp[2].active = true;}
			}
			else if(Type > 2)	{BallParticlesOpp[Type - 3].active = true;}
			
			// Trail textures are indexed by the same type, so TrailTextures needs an entry for
			// every type passed in.
			OppTrailMat.mainTexture = TrailTextures[Type];
		}
		else
		{
			// Same index remapping as for the opponent, applied to your own ball.
			if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Type == 2)		{BallMat.mainTexture = Sport.Equipment[0].Items[3].Texture;}
				else if(Type == 3)	{BallMat.mainTexture = Sport.Equipment[0].Items[4].Texture;}
				else if(Type == 4)	{BallMat.mainTexture = Sport.Equipment[0].Items[5].Texture;}
				else if(Type == 5)	{BallMat.mainTexture = ProPackTexture;}
				else 				{BallMat.mainTexture = Sport.Equipment[0].Items[Type].Texture;}
			}
			else
			{
				BallMat.mainTexture = Sport.Equipment[0].Items[Type].Texture;
			}
			
			for(int i = 0; i < BallParticlesYou.Length; i++) {if(BallParticlesYou[i].active == true) {BallParticlesYou[i].active = false;}}
			// Here types 2–5 light effects 0–3; elsewhere any type above 2 lights effect Type - 3.
			if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Type == 2)		{BallParticlesYou[0].active = true;}
				else if(Type == 3)	{BallParticlesYou[1].active = true;}
				else if(Type == 4)	{BallParticlesYou[2].active = true;}
				else if(Type == 5)	{BallParticlesYou[3].active = true;}
			}
			else if(Type > 2) {BallParticlesYou[Type - 3].active = true;}
			
			// Owning ProPack overrides item 5's texture on any platform.
			if(Saver.GetBoolean("ProPack") && Type == 5) {BallMat.mainTexture = ProPackTexture;}
			YourTrailMat.mainTexture = TrailTextures[Type];
		}
	}
	
	// SLIDE BALL IN / OUT. 'w' - WHICH
	public virtual void SlideBall(string message)
	{
		// Ignores requests that match the current state, so repeated menu taps do not restart the
		// animation.
		if((BallIsIn == true && message == "1") || (!BallIsIn && message == "0")) {return;}
		
		StopCoroutine("BallSlideIn");
		StopCoroutine("BallSlideOut");
		if(message == "0")	{StartCoroutine("BallSlideOut");}
		else				{StartCoroutine("BallSlideIn");}
	}
	
	// SLIDE BALL IN.
	public virtual IEnumerator BallSlideIn()
	{
		// Drops the ball's local y from 0.8 toward 0 while rotating it, then spins it about z at
		// 60° per second until stopped.
		BallIsIn = true;
		float CurrentX = 0.8f;
		while(CurrentX > 0)
		{
			// Lerping toward -0.01 rather than 0 lets CurrentX actually go below zero and end the
			// loop.
			CurrentX = Mathf.Lerp(CurrentX, -0.01f, Time.deltaTime * 3);
			Ball.transform.localPosition = new Vector3(Ball.transform.localPosition.x, CurrentX, Ball.transform.localPosition.z);
			Ball.transform.localEulerAngles = new Vector3(Mathf.Sin(CurrentX) * 700 - 85, 0, 0);
			yield return null;
		}
		// Runs until SlideBall stops it by name.
		for(;;)
		{
			Ball.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 60));
			yield return null;
		}
	}
	
	// SLIDE BALL OUT.
	public virtual IEnumerator BallSlideOut()
	{
		BallIsIn = false;
		// Only animates if the ball is low enough to be on screen; a ball already above 0.5 is
		// left where it is.
		float CurrentX = Ball.transform.localPosition.y;
		if(CurrentX < 0.5f)
		{
			while(CurrentX > -0.8f)
			{
				// The target of -2 lies past the -0.8 exit so the loop ends in finite time.
				CurrentX = Mathf.Lerp(CurrentX, -2, Time.deltaTime * 2);
				Ball.transform.localPosition = new Vector3(Ball.transform.localPosition.x, CurrentX, Ball.transform.localPosition.z);
				Ball.transform.localEulerAngles = new Vector3(Mathf.Sin(CurrentX) * 800 - 45, 0, 0);
				yield return null;
			}
			CurrentX = 0.8f;
		}
	}
	
	// INCREMENT SCORE.
	public virtual void IncrementScore(int Points)
	{
		// Sends the same point count to the peer, which adds it on its side through OpponentScore.
		YourScore += Points;
		ScoreFontYou.text = YourScore.ToString();
		Menus.GameCenterSend("Camera", "OpponentScore", Points.ToString(), true);
	}
	
	// OPPONENT SCORED.
	public virtual void OpponentScore(string message)
	{
		// Opponent scores arrive as text, from the peer or from DetectResultOpp with "1".
		OppScore += int.Parse(message);
		ScoreFontOpp.text = OppScore.ToString();
	}
	
	// PLAY FIREWORKS.
	public virtual void TriggerFireworks()
	{
		// Crowd and popper.
		KickSource.PlayOneShot(FireworksSounds[UnityEngine.Random.Range(0, FireworksSounds.Length)], 1f);
		KickSource.PlayOneShot(CrowdCheer, 1f);
		
		// Emitter 0 is lifted to 54–64 and the others to 44–57 (integer Random.Range excludes the
		// top), then every color key gets random RGB with alpha kept.
		for(int i = 0; i < Fireworks.Length; i++)
		{
			// Different positions for the two emitters.
			if(i == 0)	{Fireworks[i].transform.position = new Vector3(Fireworks[i].transform.position.x, UnityEngine.Random.Range(54, 65), Fireworks[i].transform.position.z);}
			else		{Fireworks[i].transform.position = new Vector3(Fireworks[i].transform.position.x, UnityEngine.Random.Range(44, 58), Fireworks[i].transform.position.z);}
			
			// Random coloring of the fireworks.
			Color[] ColorCache = FireworksAnimator[i].colorAnimation;
			// colorAnimation is read as a copy, changed, then assigned back so the animator picks
			// up the new colors.
			for(int j = 0; j < ColorCache.Length; j++)
			{
				ColorCache[j].r = UnityEngine.Random.Range(0f, 1f);
				ColorCache[j].g = UnityEngine.Random.Range(0f, 1f);
				ColorCache[j].b = UnityEngine.Random.Range(0f, 1f);
			}
			
			// Explode!
			FireworksAnimator[i].colorAnimation = ColorCache;
			Fireworks[i].Emit();
		}
	}
	
	/// <summary>
	/// Adds the two saved popularity values and clamps to 0–100: 70 and 45 give 100.
	/// </summary>
	public virtual int PopularityiOS() {return Mathf.Clamp(Saver.GetInt("Popularity_iOS") + Saver.GetInt("Popularity"), 0, 100);}
	
	/// <summary>
	/// Ends the match: shows the result screen, updates records, season or playoff state and
	/// achievements, pays XP and coins, then waits until the scene changes for a one-time share.
	/// </summary>
	public virtual IEnumerator GameOver()
	{
		// Hide unnecessary menus.
		Menu.Hid("ALL");
		Menu.Hid("Main");
		Menu.Hid("Ticker");
		Menu.Sho("GameOver");
		// GameEnded stops DetectResultOpp from respawning the opponent ball.
		Menus.GameEnded = true;
		StartCoroutine(Menu.ReportYourSimData());
		
		// Setup game over.
		Menu.Get("GameOverRematch").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		// The rematch button starts dimmed with its text in the quit text's color.
		Menu.Get("GameOverRematchText").guiText.material.color = Menu.Get("GameOverQuitText").guiText.material.color;
		// The opponent is listed first, matching the score lines below.
		Menu.Get("GameOverNames").guiText.text = OppName + "\n" + YourName;
		Menu.Get("GameOverScores").guiText.text = OppScore.ToString() + "\n" + YourScore.ToString();
		
		// Are we playing in a season?
		if(IsSeason || IsPlayoffs)
		{
			// Season and playoff games only offer Continue; exhibitions offer Rematch and Quit and
			// start the rematch process.
			Menu.Hid("GameOverRematch");
			Menu.Hid("GameOverQuit");
			Menu.Sho("GameOverContinue");
			
			if(YourScore > OppScore)	{Menu.Get("GameOverSpeech").guiText.text = Loc.L("S_Congrats");}
			else						{Menu.Get("GameOverSpeech").guiText.text = Loc.L("Good Game");}
		}
		else
		{
			Menu.Sho("GameOverRematch");
			Menu.Sho("GameOverQuit");
			Menu.Hid("GameOverContinue");
			
			Menu.Get("GameOverSpeech").guiText.text = "...";
			
			StartCoroutine(Menu.RematchProcessBegan());
		}
		
		// Stop simulation.
		StopCoroutine("SimMatch");
		// Stopping by name works here because Countdown starts both of these by name.
		StopCoroutine("RunTimer");
		
		// Useful values.
		Menus.Score("gamesPlayed");
		int VictoryBonus = 0;
		int CoinsVictory = 0;
		// Read before Ssn_GameFinished advances the week, so the popups below can tell a missed
		// playoff from an elimination.
		int PreviousSeasonWeek = Sport.Ssn_CurWeek();
		GameOverVideoMenu.gameObject.SetActive(false);
		
		// A tie ends in the loss branch, though RunTimer only ends a tied match after overtime
		// breaks the tie.
		if(YourScore > OppScore)
		{
			// Victory.
			Menu.Sho("GameOverVictory");
			Menu.Hid("GameOverDefeat");
			
			WonLastGame = true;
			
			// Victory bonus.
			VictoryBonus = 100;
			
			// Coin bonus.
			if(!Settings.IsPro)	{CoinsVictory = 5;}
			else				{CoinsVictory = 15;}
			
			// Win streak/coin streak.
			Saver.Set("CoinsWinStreak", Saver.GetInt("CoinsWinStreak") + 1);
			
			// Save record.
			Menus.HighScore("highestScore", YourScore);
			
			// Statistics.
			Menus.Score("totalWins");
			
			// Calculate progress percentage.
			int Wins = Saver.GetInt("totalWins");
			// Progress is a percentage of each target: 5 wins give 50, 20 and 1.25 for the 10, 50
			// and 400 targets.
			Menu.Achievement("wins1", (Wins * 1f / 10) * 100);
			Menu.Achievement("wins2", (Wins * 1f / 50) * 100);
			Menu.Achievement("wins3", (Wins * 1f / 400) * 100);
			
			// IF FRIEND VICTORY. SAVE AND TRACK.
			if(!Menus.IsSim && Menus.IsFriendMatch)
			{
				// DON'T COUNT SIMMED GAMES.
				Menus.Score("friendWins");
				
				// Friend wins are only counted for live friend matches, not simulated ones.
				int FriendWins = Saver.GetInt("friendWins");
				Menu.Achievement("beatFriend1", (FriendWins * 1f / 1) * 100);
				Menu.Achievement("beatFriend2", (FriendWins * 1f / 10) * 100);
				Menu.Achievement("beatFriend3", (FriendWins * 1f / 50) * 100);
			}
			
			// Single player rematches.
			if(!IsSeason && !IsPlayoffs && Menus.IsRematch)
			{
				// Only exhibition rematches count toward the rematch achievements.
				Saver.Set("RematchWins", Saver.GetInt("RematchWins") + 1);
				
				int Wins2 = Saver.GetInt("RematchWins");
				Menu.Achievement("rematchWins1", (Wins2 * 1f / 2) * 100);
				Menu.Achievement("rematchWins2", (Wins2 * 1f / 10) * 100);
				Menu.Achievement("rematchWins3", (Wins2 * 1f / 50) * 100);
			}
			
			// Increment season/playoff W/L count.
			if(IsSeason)
			{
				// The incremented total is saved first so the achievement percentages use the new
				// count.
				int SeasonWins = Saver.GetInt("TotalSeasonWins") + 1;
				Saver.Set("TotalSeasonWins", SeasonWins);
				Menu.Achievement("seasonWins1", (SeasonWins * 1f / 10) * 100);
				Menu.Achievement("seasonWins2", (SeasonWins * 1f / 50) * 100);
				Menu.Achievement("seasonWins3", (SeasonWins * 1f / 400) * 100);
				
				// Ssn_GameFinished advances the season; a week one past the regular season plus
				// playoff rounds means the final was won.
				Sport.Ssn_GameFinished(true);
				// The season prize is doubled when the Doubler purchase is owned.
				if(Sport.Ssn_CurWeek() == Sport.kSsnWeeksReg + Sport.kSsnPlfRounds + 1)
				{
					// Won season.
					Menus.Score("seasonChampionships");
					Menu.Achievement("seasonChamp", 100);
					if(Saver.GetBoolean("Doubler")) {AddCurrency(Sport.kSsnPrize * 2);}
					else {AddCurrency(Sport.kSsnPrize);}
					Menu.Popup(Loc.L("S_Congrats"), Loc.L("S_WonSeason"));
				}
				else if(!Sport.Ssn_InProgress())
				{
					// Just missed playoffs.
					if(PreviousSeasonWeek == Sport.kSsnWeeksReg)					{Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));}
					else if(PreviousSeasonWeek > Sport.kSsnWeeksReg)				{Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));}
				}
			}
			else if(IsPlayoffs)
			{
				int PlayoffWins = Saver.GetInt("TotalPlayoffWins") + 1;
				Saver.Set("TotalPlayoffWins", PlayoffWins);
				Menu.Achievement("playoffWins1", (PlayoffWins * 1f / 10) * 100);
				Menu.Achievement("playoffWins2", (PlayoffWins * 1f / 50) * 100);
				Menu.Achievement("playoffWins3", (PlayoffWins * 1f / 400) * 100);
				
				// Won the playoffs.
				if(Sport.Plf_Win())
				{
					// Plf_Win reports whether this win completed the bracket; the playoff prize
					// follows the same doubler rule.
					Menus.Score("playoffChampionships");
					Menu.Achievement("playoffChamp", 100);
					if(Saver.GetBoolean("Doubler")) {AddCurrency(Sport.kPlfPrize * 2);}
					else {AddCurrency(Sport.kPlfPrize);}
					Menu.Popup(Loc.L("S_Congrats"), Loc.L("S_WonSeason"));
				}
			}
		}
		else
		{
			// Loss.
			Menu.Sho("GameOverDefeat");
			Menu.Hid("GameOverVictory");
			// Losses are saved here; the win streak resets so the next win pays 2 streak coins.
			Saver.Set("totalLosses", Saver.GetInt("totalLosses") + 1);
			WonLastGame = false;
			
			// Win streak.
			Saver.Set("CoinsWinStreak", 0);
			
			if(IsSeason)
			{
				// A season loss can end the season; the previous week tells whether it ended the
				// regular season or a playoff run.
				Sport.Ssn_GameFinished(false);
				if(!Sport.Ssn_InProgress())
				{
					// Just missed playoffs.
					if(PreviousSeasonWeek == Sport.kSsnWeeksReg)					{Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));}
					else if(PreviousSeasonWeek > Sport.kSsnWeeksReg)				{Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));}
				}
			}
			else if(IsPlayoffs)
			{
				// A playoff loss clears the bracket, so the next run starts from round one.
				Sport.Plf_Reset();
				Menu.Popup(Loc.L("S_Sorry"), Loc.L("P_Eliminated"));
			}
		}
		
		// Accuracy bonus.
		int AccuracyBonus;
		// Accuracy is the make percentage, truncated: 15 makes and 5 misses give 75 XP. No shots
		// gives 0 rather than dividing by zero.
		if(Makes + Misses > 0)	{AccuracyBonus = (int)(((Makes * 1f) / (Makes + Misses)) * 100);}
		else					{AccuracyBonus = 0;}
		
		// Popularity bonus.
		int CoinsWinStreak = Mathf.Clamp(Saver.GetInt("CoinsWinStreak") * 2, 0, 10);
		// Popularity XP is twice your lead over the opponent, clamped 0–200: 60 against 40 gives
		// 40, and trailing gives 0.
		int PopularityBonus;
		
		if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			PopularityBonus = Mathf.Clamp((PopularityiOS() - OpponentPopularity) * 2, 0, 200);
		}
		else
		{
			PopularityBonus = Mathf.Clamp((Saver.GetInt("Popularity") - OpponentPopularity) * 2, 0, 200);
		}
		// Season games pay no popularity XP and show an explanation instead of the two
		// percentages.
		if(IsSeason) {PopularityBonus = 0;}
		
		// Example: a win at 75% accuracy with a 20-point popularity lead adds 100 + 75 + 40 = 215
		// XP.
		AddXP(VictoryBonus + AccuracyBonus + PopularityBonus);
		
		// Display experience bar progress.
		StartCoroutine("GameOverXPBar");
		// The bar animates in a coroutine while the level number updates at once.
		Menu.Get("GameOverLevel").guiText.text = Menu.Level().ToString();
		
		Menu.Get("GameOverStatValues").guiText.text = VictoryBonus.ToString() + "\n" + AccuracyBonus.ToString() + "\n" + PopularityBonus.ToString() + "\n";
		if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer) {Menu.Get("GameOverStatExplanation").guiText.text = 
			Loc.L("YOU") + ": " + PopularityiOS().ToString() + "% - " + Loc.L("OPP") + ": " + OpponentPopularity.ToString() + "%";}
		else {Menu.Get("GameOverStatExplanation").guiText.text = 
			Loc.L("YOU") + ": " + Saver.GetInt("Popularity").ToString() + "% - " + Loc.L("OPP") + ": " + OpponentPopularity.ToString() + "%";}
		if(IsSeason) {Menu.Get("GameOverStatExplanation").guiText.text = Loc.L("PopularityEx");}
		
		// Display currency rewards.
		int BonusCoins;
		// Non-pro builds pay score / 26 × 5, rounded: a score of 20 gives round(3.85) = 4. Pro
		// builds always pay 10.
		if(!Settings.IsPro)	{BonusCoins = (int)(Mathf.Round(YourScore * 1f / 26 * 5));}
		else {BonusCoins = 10;}
		
		// Video generation.
		if(YourScore > OppScore && Menu.CachedVideo() && UnityEngine.Random.value < 0.33f)
		{
			// On a win with a cached video, about one time in three the video button offers the
			// same coin total again, undoubled, computed before the doubler below.
			GameOverVideoMenu.gameObject.SetActive(true);
			GameOverVideoCoins = CoinsVictory + CoinsWinStreak + BonusCoins;
			GameOverVideoValue.text = "+" + GameOverVideoCoins;
		}
		
		// Update actual rewards after randomized video check.
		if(Saver.GetBoolean("Doubler"))
		{
			// The doubler applies after the video offer was set, so only the match payout is
			// doubled.
			CoinsVictory *= 2;
			CoinsWinStreak *= 2;
			BonusCoins *= 2;
		}
		// The three lines match victory, streak and bonus coins; CoinsWinStreak was doubled from
		// the saved streak, which already includes this win, and capped at 10.
		Menu.Get("GameOverCoinValues").guiText.text = CoinsVictory + "\n" + CoinsWinStreak + "\n" + BonusCoins + "\n";
		
		// Play counting noises and add rewards.
		StartCoroutine("GameOverCoinCount", CoinsVictory + CoinsWinStreak + BonusCoins);
		
		// Just wait to wrap-up.
		bool HasShared = false;
		// Never exits; the coroutine runs until the scene reloads, watching for either share
		// button.
		for(;;)
		{
			// The share reward can only be claimed once per result screen.
			if(!HasShared && (Menus.SelectedButton == "GameOverShareTwitter" || Menus.SelectedButton == "GameOverShareFacebook"))
			{
				// Only enable sharing once for a bunch of XP.
				HasShared = true;
				Menu.Hid("GameOverShare");
				
				// Share SNS.
				if(Menus.SelectedButton == "GameOverShareFacebook")
				{
					Menu.ShareFacebook("http://studio.example/" + App.SitePath + "/");
				}
				else if(Menus.SelectedButton == "GameOverShareTwitter")
				{
					Menu.ShareTwitter("I beat " + WWW.EscapeURL(OppName) + " in " + App.Name + " for iOS and Android! " + Loc.L("FriendLast") + " http://studio.example/" + App.SitePath + "/");
				}
				
				// Reward.
				AddXP(100);
				// Restarting the bar redraws it from zero to the new progress after the bonus XP.
				StopCoroutine("GameOverXPBar");
				StartCoroutine("GameOverXPBar");
				Menu.Get("GameOverLevel").guiText.text = Menu.Level().ToString();
			}
			yield return null;
		}
	}
	
	public virtual IEnumerator GameOverCoinCount(int CoinsEarned)
	{
		// Credits the coins at once, then counts the on-screen total up by one every 0.1 s; 12
		// coins take about 1.7 s including the 0.5 s pause.
		int PreviousCoins = Saver.GetInt("Currency");
		GUIText CoinText = Menu.Get("GameOverCoinFinal").guiText;
		
		// Add to total.
		AddCurrency(CoinsEarned);
		
		// Count up.
		CoinAudio.volume = 0.7f;
		CoinText.text = PreviousCoins.ToString();
		yield return new WaitForSeconds(0.5f);
		CoinAudio.Play();
		// The coin sound plays once while the loop steps the number.
		for(int i = 0; i < CoinsEarned; i++)
		{
			yield return new WaitForSeconds(0.1f);
			CoinText.text = (PreviousCoins + i + 1).ToString();
		}
	}
	
	/// <summary>
	/// Grows the level bar from zero at DPI / 2.5 pixels per second until it reaches
	/// Menu.Progress() times the bar's 89.5-point full width.
	/// </summary>
	public virtual IEnumerator GameOverXPBar()
	{
		// Repeat until done.
		GUITexture GameOverFill = Menu.Get("GameOverLevelFill").guiTexture;
		
		// Snap to starting percentage.
		Rect FillInset = GameOverFill.pixelInset;
		// Starting from zero shows the whole progress every time, including after a share reward
		// restarts it.
		FillInset.width = 0;
		GameOverFill.pixelInset = FillInset;
		
		while(GameOverFill.pixelInset.width < Menu.Progress() * 89.5f * Settings.Scale)
		{
			FillInset = GameOverFill.pixelInset;
			// Clamped to the target so the last step lands exactly on the progress width.
			FillInset.width = Mathf.Clamp(GameOverFill.pixelInset.width + Time.deltaTime * Settings.DPI / 2.5f, 0, Menu.Progress() * 89.5f * Settings.Scale);
			GameOverFill.pixelInset = FillInset;
			yield return null;
		}
	}
	
	/// <summary>
	/// Credits the video reward from GameOverVideoCoins and stops the count-up, which has already
	/// credited the match coins, so the text jumps to the saved total.
	/// </summary>
	public virtual void CompletedRewardedVideo(int Amount)
	{
		AddCurrency(GameOverVideoCoins);
		StopCoroutine("GameOverCoinCount");
		Menu.Get("GameOverCoinFinal").guiText.text = Saver.GetInt("Currency").ToString();
	}
	
	// SET NAMES FOR THE MATCH.
	public virtual void SetNames(string message)
	{
		// Expects "yourName,opponentName"; a name containing a comma would split wrongly.
		UnityScript.Lang.Array AllData = message.Split(',');
		YourName = (string)AllData[0];
		OppName = (string)AllData[1];
	}
	
	// OPPONENT FIRE SETTING.
	public virtual void SetFire(string message)
	{
		// A peer's fire message: "1" lights the opponent's fire with sound, anything else puts it
		// out.
		if(message == "1")
		{
			OppFire.active = true;
			KickSource.PlayOneShot(FireLight, 0.8f);
		}
		else {OppFire.active = false;}
	}
	
	// ENABLE / DISABLE FIRE
	public virtual void Fire(GameObject WhichFire, bool EnableIt)
	{
		// Your fire plays louder (0.9) than the opponent's (0.6).
		WhichFire.active = EnableIt;
		if(EnableIt == true)
		{
			// Fire lighting sound.
			if(WhichFire == YourFire)	{KickSource.PlayOneShot(FireLight, 0.9f);}
			else						{KickSource.PlayOneShot(FireLight, 0.6f);}
		}
	}
	
	// APPLY FLAIR.
	public virtual void ApplyParticles(GameObject YourOrOpp, int FlairType)
	{
		// Builds a five-key fade from one flair color: the first two keys keep its alpha, then
		// 0.7, 0.4 and 0.1.
		Color[] CustomFlair = new Color[5];
		CustomFlair[0] = FlairColors[FlairType - 1];
		CustomFlair[1] = CustomFlair[0];
		CustomFlair[2] = CustomFlair[0];
		CustomFlair[3] = CustomFlair[0];
		CustomFlair[4] = CustomFlair[0];
		
		CustomFlair[2].a = 0.7f;
		CustomFlair[3].a = 0.4f;
		CustomFlair[4].a = 0.1f;
		
		((ParticleAnimator)YourOrOpp.GetComponent(typeof(ParticleAnimator))).colorAnimation = CustomFlair;
	}
	
	// RESET VARIABLES FOR A NEW MATCH.
	public virtual void ResetVariables()
	{
		// Fire.
		ConsecutiveMakesYou = 0;
		ConsecutiveMakesOpp = 0;
		YourFire.active = false;
		OppFire.active = false;
		
		// Trails.
		YourTrail.time = 0;
		OppTrail.time = 0;
		
		IsHalfWay = false;
		Kicked = false;
		OpponentBallKicked = false;
		BallIsIn = false;
		YourScore = 0;
		OppScore = 0;
		IsHalfWay = false;
		// Input stays blocked until the next countdown releases it.
		HoldAction = true;
		ConsecutiveMakesYou = 0;
		ConsecutiveMakesOpp = 0;
		// The opponent ball is not kickable until SpawnBallOpp re-arms this.
		AcceptOppKick = false;
	}
	
	// GENERATE PREFIX MESSAGE FOR MATCH.
	public virtual void MatchPrefixGenerate()
	{
		// Builds "ball,,,resistance,,,popularity" for the peer; MatchPrefixOpponent reads the
		// three fields back in that order.
		int[] CurrentEquipment = new int[Sport.Equipment.Length];
		for(int i = 0; i < Sport.Equipment.Length; i++)
		{
			CurrentEquipment[i] = Saver.GetInt("CurrentEquipment" + i);
			
			// With ProPack, the last item is sent as one past the end; the receiving ChooseBall
			// maps 6 to the pro pack texture.
			if(CurrentEquipment[i] == Sport.Equipment[i].Items.Length - 1 && Saver.GetBoolean("ProPack"))
			{
				CurrentEquipment[i]++;
			}
		}
		
		// iOS: Report independent popularity.
		if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Resistance uses the invariant culture so the peer's float.Parse reads it the same in
			// every locale.
			Menus.MatchPrefix = CurrentEquipment[0] + ",,," + YourResistance.ToString(CultureInfo.InvariantCulture) + ",,," + PopularityiOS();
		}
		else
		{
			Menus.MatchPrefix = CurrentEquipment[0] + ",,," + YourResistance.ToString(CultureInfo.InvariantCulture) + ",,," + Saver.GetInt("Popularity");
		}
	}
	
	// PREFIX EFFECT ON SELF.
	public virtual void MatchPrefixOpponent(UnityScript.Lang.Array OpponentPrefix)
	{
		// Only applied while in the menus, so a prefix arriving mid-match does not change balls or
		// names.
		if(Menus.GameMode == 0)
		{
			ChooseBall(false, int.Parse((string)OpponentPrefix[0]));
			OppResistance = float.Parse((string)OpponentPrefix[1], CultureInfo.InvariantCulture);
			OpponentPopularity = int.Parse((string)OpponentPrefix[2]);
			SetNames(Menus.PlayerName + "," + Menus.OpponentName);
		}
	}
	
	public virtual IEnumerator SimMatch()
	{
		// Replays a recorded opponent: entries split on ",," each hold "delay,lateralPower", fed
		// to ReceiveKickOpp once the opponent ball is ready.
		UnityScript.Lang.Array AllActions = System.Text.RegularExpressions.Regex.Split(Menus.MatchActionOpp,",,");
		UnityScript.Lang.Array Action;
		int i;
		
		// Loop through all available bits.
		for(i = 1; i < AllActions.length - 1; i++)
		{
			// The first pass skips entry 0 and stops before the last entry.
			Action = ((string)AllActions[i]).Split(',');
			
			// First kick gets a random delay.
			if(i == 1)
			{
				// The first kick gets a fresh delay: usually 0–0.3 s, and one time in about seven
				// up to 3 s.
				if(UnityEngine.Random.Range(0f, 1f) > 0.85f)	{yield return new WaitForSeconds(UnityEngine.Random.Range(0, 3f));}
				else											{yield return new WaitForSeconds(UnityEngine.Random.Range(0, 0.3f));}
			}
			else	{yield return new WaitForSeconds(float.Parse((string)Action[0], CultureInfo.InvariantCulture));}
			
			// Make sure the ball is ready to be kicked.
			while(!AcceptOppKick)
			{
				// Waits for the ball to be ready after the recorded delay, so a slow respawn
				// delays later kicks.
				yield return null;
			}
			
			// Fire!
			ReceiveKickOpp((string)Action[1]);
		}
		
		// After the first pass the recording repeats from entry 1 through the last entry until
		// GameOver stops the coroutine by name.
		for(;;)
		{
			// In case for some reason the sim gets off-kilter.
			i = 1;
			while(i < AllActions.length)
			{
				Action = ((string)AllActions[i]).Split(',');
			
				// Wait the recorded time.
				yield return new WaitForSeconds(float.Parse((string)Action[0], CultureInfo.InvariantCulture));
				
				// Make sure the ball is ready to be kicked.
				while(!AcceptOppKick)
				{
					yield return null;
				}
				
				// Fire!
				ReceiveKickOpp((string)Action[1]);
				i++;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Runs alongside FindMatch to animate the loading text as "matches/games" with randomly paced
	/// counters, until stopped by name.
	/// </summary>
	public virtual IEnumerator FakeFindMatch()
	{
		float Counter = 0;
		float Wait = UnityEngine.Random.Range(4f, 10f);
		float IncreaseSpeed = UnityEngine.Random.Range(0, 100f);
		float GamesFound = 0;
		int MatchesFound = 0;
		
		float InitialPause = UnityEngine.Random.Range(0.1f, 1f);
		int MatchesToFind = UnityEngine.Random.Range(2, 30);
		Menu.LoadingMatchTextSet("0/0");
		
		float MatchDelay = UnityEngine.Random.Range(InitialPause, 1.5f);
		float ChangeSpeedDelay = UnityEngine.Random.Range(InitialPause, 1f);
		
		for(;;)
		{
			Counter += Time.deltaTime;
			
			// Nothing changes until the random initial pause of 0.1–1 s has passed.
			if(Counter > InitialPause)
			{
				if(Counter > MatchDelay)
				{
					MatchesFound++;
					// Each new match count is followed by a random 0–2 s gap.
					MatchDelay = Counter + UnityEngine.Random.Range(0, 2f);
				}
				
				if(Counter > ChangeSpeedDelay)
				{
					ChangeSpeedDelay = Counter + UnityEngine.Random.Range(0, 0.5f);
					IncreaseSpeed = UnityEngine.Random.Range(0, 100f);
				}
				// The games counter climbs at a rate re-rolled between 0 and 100 per second every
				// 0–0.5 s.
				GamesFound += IncreaseSpeed * Time.deltaTime;
			}
			
			// The games count is rounded for display.
			Menu.LoadingMatchTextSet(MatchesFound + "/" + Mathf.Round(GamesFound));
			
			yield return null;
		}
	}
	
	/// <summary>
	/// For playoffs, records the found opponent and shows the updated bracket for a second before
	/// loading the match.
	/// </summary>
	public virtual IEnumerator BeginGame(int Mode)
	{
		if(IsPlayoffs)
		{
			Sport.Plf_FoundPerson(Menus.OpponentName);
			ShowPlayoffs();
			// Short delay so the found opponent is shown.
			yield return new WaitForSeconds(1);
		}
		
		StartCoroutine(Menu.LoadGame(Mode));
	}
	
	// STATS FOR FLURRY ANALYTICS ON GAME END.
	public virtual void FlurryStatsGenerate()
	{
		// Alternating label and value fields separated by commas.
		Menus.FlurryStats = "Currency," + Saver.GetInt("Currency") + ",Wins," + Saver.GetInt("totalWins") + ",Losses," + Saver.GetInt("totalLosses") + ",Practices," + Saver.GetInt("totalPractices");
	}
	
	// COMPLETE THE PURCHASE.
	public virtual void CompletePurchase(string message)
	{
		// Coin products credit fixed amounts; the doubler and pro pack set saved flags and dim
		// their store tiles at once.
		if(message == "coins1")			{AddCurrency(400);}
		else if(message == "coins2")	{AddCurrency(1200);}
		else if(message == "coins3")	{AddCurrency(6000);}
		else if(message == "coins4")	{AddCurrency(20000);}
		else if(message == "doubler")
		{
			// Saving right away keeps the purchase even if the app closes before the next save.
			Saver.Set("Doubler", true);
			
			Store4Price.enabled = false;
			float DimValue = 0.2f;
			StoreDoubler.color = new Color(StoreDoubler.color.r, StoreDoubler.color.g, StoreDoubler.color.b, DimValue);
			Saver.Save();
		}
		else if(message == "propack" || message == "proPack")
		{
			// Both spellings of the product id are accepted.
			Saver.Set("ProPack", true);
			
			StoreProPackPrice.enabled = false;
			float DimValue = 0.2f;
			StoreProPack.color = new Color(StoreProPack.color.r, StoreProPack.color.g, StoreProPack.color.b, DimValue);
			Saver.Save();
		}
	}
	
	// PRIZE WAS CLAIMED.
	public virtual void PrizeClaimed(bool FirstPrize)
	{
		// The first prize is 50 coins; later prizes are 20–29 because the integer Random.Range
		// excludes 30.
		if(FirstPrize)	{AddCurrency(50);}
		else			{AddCurrency(UnityEngine.Random.Range(20, 30));}
		CoinAudio.Play();
	}
	
	// ADD OR REMOVE CURRENCY.
	public virtual void AddCurrency(int Change)
	{
		// Changes the saved balance, updates the ticker and saves. Negative values spend coins;
		// nothing here stops the balance going below zero.
		int CurrentValue = Saver.GetInt("Currency");
		CurrentValue += Change;
		
		Saver.Set("Currency", CurrentValue);
		TickerCurrency.text = CurrentValue.ToString();
		
		Saver.Save();
	}
	
	// ADD EXPERIENCE.
	public virtual void AddXP(int Change)
	{
		// Adds experience through Menus, then redraws the level label and the fill.
		Menu.AddExperience(Change);
		TickerLevel.text = Loc.L("Level") + " " + Menu.Level();
		Rect LevelInset = TickerLevelFill.pixelInset;
		// The fill is Progress times a 51-point full width, scaled for the screen.
		LevelInset.width = Menu.Progress() * 51 * Settings.Scale;
		TickerLevelFill.pixelInset = LevelInset;
	}
	
	/// <summary>
	/// Re-reads the saved friend count to refresh the friends and popularity tickers.
	/// </summary>
	public virtual void PopularityRetrieved() {AddFriends(Saver.GetInt("friends"));}
	
	/// <summary>
	/// Shows the friend total and popularity, colors the popularity, and updates friend-code
	/// achievements.
	/// </summary>
	public virtual void AddFriends(int Total)
	{
		TickerFriends.text = Total.ToString();
		
		int Popularity;
		
		// Nasty Platformance.
		if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Uses the combined, clamped value on this platform, matching GameOver and
			// MatchPrefixGenerate.
			Popularity = PopularityiOS();
		}
		else
		{
			Popularity = Saver.GetInt("Popularity");
		}
		
		TickerPopularity.text = Popularity + "%";
		// Red fades out above 50 and green fades in up to 50: 25% gives red 1, green 0.5; 75%
		// gives red 0.5, green 1.
		TickerPopularity.material.color = new Color(1 - Mathf.Clamp((Popularity - 50) * 2 / 100f, 0, 1), 0 + Mathf.Clamp(Popularity / 50f, 0, 1), 0, .95f);
		
		int PlayedFriends;
		if(!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On this platform both code-entry counters add together.
			PlayedFriends = Saver.GetInt("NumberOfFriendsWhoEnteredYourCode") + Saver.GetInt("NumberOfFriendsWhoEnteredYourCode_iOS");
		}
		else
		{
			PlayedFriends = Saver.GetInt("NumberOfFriendsWhoEnteredYourCode");
		}
		// One, five and twenty friends complete the three tiers: 2 friends give 200, 40 and 10.
		Menu.Achievement("friend1", (PlayedFriends * 1f / 1) * 100);
		Menu.Achievement("friend2", (PlayedFriends * 1f / 5) * 100);
		Menu.Achievement("friend3", (PlayedFriends * 1f / 20) * 100);
	}
	
	// MAX EXP GAINED. TRACK.
	public virtual void GainedLevel(int Level) {Menus.HighScore("level", Menu.Level());}
	
	// YOU UNLOCKED AN ITEM THAT SHOWS HERE.
	public virtual void UnlockCompleted(string Instance) {ShowEquipment();}
	
	// DRAWER SLIDES.
	public virtual void SlideDrawers(int Drawer)
	{
		// Handle drawers opening.
		StopCoroutine("ExecuteDrawers");
		// Restarts by name so a new target cancels any slide already running.
		StartCoroutine("ExecuteDrawers", Drawer);
	}
	
	// SLIDE DRAWERS.
	public virtual IEnumerator ExecuteDrawers(int Drawer)
	{
		// How long were opening procedures.
		float Counter = 0;
		Rect Inset;
		
		// Moves every drawer for 3 seconds at 250 points per second, scaled, opening the chosen
		// one and closing the others; -1 closes them all.
		while(Counter < 3)
		{
			// Timer for target opening.
			for(int i = 0; i < Drawers.Length; i++)
			{
				// Clamping to the positions read in Start stops drawers from overshooting.
				Inset = Drawers[i].pixelInset;
				
				// The specific drawer.
				if(i == Drawer)
				{
					// Open.
					Inset.x = Mathf.Clamp(Drawers[i].pixelInset.x + 250 * Settings.Scale * Time.deltaTime, DrawerClosed, DrawerOpen);
				}
				else
				{
					// Close.
					Inset.x = Mathf.Clamp(Drawers[i].pixelInset.x - 250 * Settings.Scale * Time.deltaTime, DrawerClosed, DrawerOpen);
				}
				Drawers[i].pixelInset = Inset;
			}
			// Ticker opening.
			Inset = DrawerTickerLeft.pixelInset;
			// Drawer 7 also slides the left ticker open; any other value closes it.
			if(Drawer == 7)
			{
				// Open.
				Inset.x = Mathf.Clamp(DrawerTickerLeft.pixelInset.x - 250 * Settings.Scale * Time.deltaTime, -169 * Settings.Scale, -154 * Settings.Scale);
			}
			else
			{
				// Close.
				Inset.x = Mathf.Clamp(DrawerTickerLeft.pixelInset.x + 250 * Settings.Scale * Time.deltaTime, -169 * Settings.Scale, -154 * Settings.Scale);
			}
			DrawerTickerLeft.pixelInset = Inset;
			
			Inset = DrawerTickerRight.pixelInset;
			// Drawer 8 does the same for the right ticker.
			if(Drawer == 8)
			{
				// Open.
				Inset.x = Mathf.Clamp(DrawerTickerRight.pixelInset.x + 250 * Settings.Scale * Time.deltaTime, 153.5f * Settings.Scale, 168.5f * Settings.Scale);
			}
			else
			{
				// Close.
				Inset.x = Mathf.Clamp(DrawerTickerRight.pixelInset.x - 250 * Settings.Scale * Time.deltaTime, 153.5f * Settings.Scale, 168.5f * Settings.Scale);
			}
			DrawerTickerRight.pixelInset = Inset;
			
			// Counter.
			Counter += Time.deltaTime;
			yield return null;
		}
	}
	
	// MAIN MENU.
	public virtual void ShowPlay()
	{
		// Resets menus, shows the play page and opens drawer 0.
		Menu.RestartMenus();
		Menu.Sho("Play");
		SlideDrawers(0);
	}
	
	// PLAYOFFS MENU.
	public virtual void ShowPlayoffs()
	{
		// Loads the bracket, asks for more opponents when fewer than 10 remain, and shows the
		// prize, round and names.
		Menu.RestartMenus();
		Menu.Sho("Playoffs");
		
		// Populate with already found players.
		Sport.Plf_Load();
		
		// Fewer than 10 stored opponents triggers a request for 50 more.
		if(Sport.NumRs() < 10) {Sport.CallForRs(50);}
		
		int DoublerFactor = 1;
		if(Saver.GetBoolean("Doubler")) {DoublerFactor = 2;}
		// The doubler doubles the shown prize, matching the payout in GameOver.
		PlayoffsPrizeAmount.text = "+" + (Sport.kPlfPrize * DoublerFactor);
		
		int Round = Sport.Plf_GetRound();
		PlayoffsRound.text = Loc.L("Round") + ": " + Round + "/" + Sport.kPlfRounds;
		
		// Before the final round, names for each reached round are filled and later rows are
		// blank; in the final round the two finalists are shown.
		if(Round < Sport.kPlfRounds)
		{
			Menu.Sho("PlayoffsNonChampionship");
			Menu.Hid("PlayoffsChampionship");
			
			int i;
			for(i = 1; i < Sport.kPlfRounds; i++)
			{
				if(i <= Round)	{Menu.Get("PlayoffsNames" + i).guiText.text = Sport.Plf_NamesByRound(i);}
				else			{Menu.Get("PlayoffsNames" + i).guiText.text = string.Empty;}
			}
		}
		else
		{
			Menu.Hid("PlayoffsNonChampionship");
			Menu.Sho("PlayoffsChampionship");
			
			UnityScript.Lang.Array ChampPlayers = Sport.Plf_NamesByRound(4).Split(',');
			Menu.Get("PlayoffsNamesChamp1").guiText.text = (string)ChampPlayers[0];
			Menu.Get("PlayoffsNamesChamp2").guiText.text = (string)ChampPlayers[1];
		}
	}
	
	// SEASON MENU.
	public virtual void ShowSeason()
	{
		// Shows the new-season page when no season is running or the final week has passed;
		// otherwise it loads the season, sets opponent ball and difficulty, and shows standings or
		// the bracket.
		Menu.RestartMenus();
		if(!Sport.Ssn_InProgress() || Sport.Ssn_CurWeek() > Sport.kSsnWeeksReg + Sport.kSsnPlfRounds)
		{
			Menu.Sho("SeasonN");
		}
		else
		{
			Sport.Ssn_Load();
			// Opponent balls improve with the season: with 20 total weeks and 6 items, week 10
			// gives floor(0.5 × 6) - 1 = 2; early weeks clamp to 0.
			ChooseBall(false, (int)Mathf.Clamp(Mathf.Floor(((Sport.Ssn_CurWeek() * 1f) / (Sport.kSsnWeeksReg + Sport.kSsnPlfRounds)) * Sport.Equipment[0].Items.Length) - 1, 0, 999));
			OppDifficulty = Sport.Ssn_CurDifficulty();
			
			// Weeks up to the regular-season length show the standings page; later weeks show the
			// playoff bracket.
			if(Sport.Ssn_CurWeek() <= Sport.kSsnWeeksReg)
			{
				Menu.Sho("SeasonR");
				SeasonROppImage.texture = Menu.Get("SeasonNTeamImage" + Sport.Ssn_CurOpponent()).guiTexture.texture;
				SeasonRWeek.text = Loc.L("Week") + ": " + Sport.Ssn_CurWeek() + "/" + Sport.kSsnWeeksReg;
				
				int DoublerFactor = 1;
				if(Saver.GetBoolean("Doubler")) {DoublerFactor = 2;}
				SeasonRPrizeAmount.text = "+" + Sport.kSsnPrize * DoublerFactor;
				
				int OppRecord = Sport.Ssn_WinsForTeam(Sport.Ssn_CurOpponent());
				// Games played before this week are week - 1, so losses are week - 1 - wins: 4
				// wins in week 7 shows (4-2).
				SeasonROppRecord.text = "(" + OppRecord + "-" + (Sport.Ssn_CurWeek() - OppRecord - 1) + ")";
				
				string AllTeams = string.Empty;
				string AllRecords = string.Empty;
				int i, j, wins;
				int[] RanksByDivision;
				// Two standings slots; a slot past SeasonVisibleDivisions is blanked.
				for(i = 0; i < 2; i++)
				{
					if(i < SeasonVisibleDivisions)
					{
						AllTeams = string.Empty;
						AllRecords = string.Empty;
						
						// Divisions come from the current page, so the page must stay below the
						// division count; the arrow handler wraps it to 0.
						RanksByDivision = Sport.Ssn_OrderedDivision(i + SeasonStandingsPage);
						
						for(j = 0; j < Sport.kSsnTeamsPerDiv; j++)
						{
							if(j != 0) {AllTeams += "\n"; AllRecords += "\n";}
							AllTeams += Sport.teamNames[RanksByDivision[j]];
							
							wins = Sport.Ssn_WinsForTeam(RanksByDivision[j]);
							AllRecords += wins + "-" + (Sport.Ssn_CurWeek() - wins - 1);
						}
						
						SeasonRStandingsDivisions[i].text = Sport.kSsnDivisions[i + SeasonStandingsPage];
						SeasonRStandingsTeams[i].text = AllTeams;
						SeasonRStandingsRecords[i].text = AllRecords;
					}
					else
					{
						SeasonRStandingsDivisions[i].text = string.Empty;
						SeasonRStandingsTeams[i].text = string.Empty;
						SeasonRStandingsRecords[i].text = string.Empty;
					}
				}
			}
			else
			{
				Menu.Sho("SeasonP");
				// The playoff round is the week minus the regular-season weeks.
				Menu.Get("SeasonPRound").guiText.text = Loc.L("Round") + ": "  + (Sport.Ssn_CurWeek() - Sport.kSsnWeeksReg) + "/" + Sport.kSsnPlfRounds;
				
				int DoublerFactor = 1;
				if(Saver.GetBoolean("Doubler")) {DoublerFactor = 2;}
				Menu.Get("SeasonPPrizeAmount").guiText.text = "+" + Sport.kSsnPrize * DoublerFactor;
				
				for(int i = 1; i < Sport.kSsnPlfRounds + 1; i++)
				{
					// Bracket rows are filled for every round reached so far and blanked beyond
					// it.
					if(i <= Sport.Ssn_CurWeek() - Sport.kSsnWeeksReg)	{Menu.Get("SeasonPNames" + i).guiText.text = Sport.Ssn_PlayoffNames(i + Sport.kSsnWeeksReg);}
					else												{Menu.Get("SeasonPNames" + i).guiText.text = string.Empty;}
				}
			}
		}
	}
	
	/// <summary>
	/// Rounds the division down to its page start: with 2 divisions per page, division 3 gives page
	/// 2.
	/// </summary>
	public virtual void SeasonShowYourDivision()
	{
		// Render page around their division.
		SeasonStandingsPage = Sport.Ssn_DivisionForTeam(Sport.Ssn_YourTeam()) / SeasonVisibleDivisions * SeasonVisibleDivisions;
	}
	
	// ACHIEVEMENTS MENU.
	public virtual IEnumerator ShowAchievements()
	{
		// Shows a completion summary and three achievements for AchievementsPage, then sets arrow
		// opacity a frame later.
		Menu.RestartMenus();
		Menu.Sho("Achievements");
		
		// Completion percentage.
		int CompletedNumber = 0;
		for(int i = 0; i < App.Achievements.Length; i++) {if(App.Achievements[i].Progress == 100) {CompletedNumber++;}}
		// The completed share is rounded: 7 of 18 gives 39%.
		int CompletionPercentage = (int)Mathf.Round(CompletedNumber * 1f / App.Achievements.Length * 100);
		
		AchievementsAllTrophies.text = Loc.L("Trophies").ToUpper() + ": " + CompletedNumber + "/" + App.Achievements.Length;
		AchievementsAllProgress.text = Loc.L("Completion").ToUpper() + ": " + CompletionPercentage + "%";
		
		// Handle individual achievements.
		int VisibleAchievements = 0;
		
		// Slot i shows achievement AchievementsPage × 3 + i; slots past the list are hidden.
		for(int i = 0; i < 3; i++)
		{
			// The role we used to refer to in the 3 list view.
			int Index = AchievementsPage * 3 + i;
			
			// Is ths achievement in the list proportion?
			if(App.Achievements.Length > Index)
			{
				AchievementsDescriptions[i].gameObject.SetActive(true);
				AchievementsTitles[i].gameObject.SetActive(true);
				AchievementsTrophies[i].gameObject.SetActive(true);
				
				// Set description and name of achievement.
				AchievementsDescriptions[i].text = App.Achievements[Index].Description.ToUpper();
				AchievementsTitles[i].text = App.Achievements[Index].Name.ToUpper();
				AchievmentsPayouts[i].text = "+" + App.Achievements[Index].Value;
				
				// Set the progress of the achievement.
				float Progress = App.Achievements[Index].Progress;
				AchievementsProgresses[i].text = Mathf.Round(Progress) + "%";
				// Same red-to-green scale as the popularity ticker.
				AchievementsProgresses[i].material.color = new Color(1 - Mathf.Clamp((Progress - 50) * 2 / 100f, 0, 1), 0 + Mathf.Clamp(Progress / 50f, 0, 1), 0, .95f);
				
				// Set the trophy image.
				AchievementsTrophies[i].texture = Trophies[App.Achievements[Index].TrophyImage];
				
				// Dim if not done.
				if(App.Achievements[Index].Progress != 100)
				{
					// Dim out the name and explanation.
					AchievementsDescriptions[i].material.color = new Color(0.4f, 0.4f, 0.4f, 1f);
					// Unfinished achievements are dimmed and show payout and progress; finished
					// ones are brightened and hide both.
					AchievementsTitles[i].material.color = new Color(0.4f, 0.4f, 0.4f, 1f);
					
					// Dim the trophy.
					AchievementsTrophies[i].color = new Color(0.12f, 0.12f, 0.12f, 0.35f);
					
					// Show percentage.
					AchievementsCoins[i].gameObject.SetActive(true);
					AchievmentsPayouts[i].gameObject.SetActive(true);
					AchievementsProgresses[i].gameObject.SetActive(true);
				}
				else
				{
					// Brighten the name and explanation.
					AchievementsDescriptions[i].material.color = new Color(1f, 1f, 1f, 0.91f);
					AchievementsTitles[i].material.color = new Color(1f, 1f, 1f, 0.91f);
					
					// Brighten the trophy.
					AchievementsTrophies[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					
					// Don't show percentage.
					AchievementsCoins[i].gameObject.SetActive(false);
					AchievmentsPayouts[i].gameObject.SetActive(false);
					AchievementsProgresses[i].gameObject.SetActive(false);
				}
			}
			else
			{
				// The item is not available for this page. Hide it.
				AchievementsDescriptions[i].gameObject.SetActive(false);
				AchievementsTitles[i].gameObject.SetActive(false);
				AchievementsCoins[i].gameObject.SetActive(false);
				AchievmentsPayouts[i].gameObject.SetActive(false);
				AchievementsProgresses[i].gameObject.SetActive(false);
				AchievementsTrophies[i].gameObject.SetActive(false);
			}
		}
		
		// Arrow opacities.
		AchievementsArrowLeft.color = new Color(AchievementsArrowLeft.color.r, AchievementsArrowLeft.color.g, AchievementsArrowLeft.color.b, 0.5f);
		AchievementsArrowRight.color = new Color(AchievementsArrowRight.color.r, AchievementsArrowRight.color.g, AchievementsArrowRight.color.b, 0.5f);
		// Arrows first reset to 0.5 alpha; after one frame an arrow at the first or last page is
		// dimmed to 0.2.
		yield return null;
		if(AchievementsPage == 0)
		{
			AchievementsArrowLeft.color = new Color(AchievementsArrowLeft.color.r, AchievementsArrowLeft.color.g, AchievementsArrowLeft.color.b, 0.2f);
		}
		// The last page is (Length - 1) / 3: 18 achievements give pages 0–5.
		if(AchievementsPage == (App.Achievements.Length - 1) / 3)
		{
			AchievementsArrowRight.color = new Color(AchievementsArrowRight.color.r, AchievementsArrowRight.color.g, AchievementsArrowRight.color.b, 0.2f);
		}
	}
	
	// GAME CENTER/OPENFEINT/SOCIAL MENU.
	public virtual void ShowGames()
	{
		// Resets menus, shows the social page and opens drawer 3.
		Menu.RestartMenus();
		Menu.Sho("More");
		SlideDrawers(3);
	
	}
	
	// STORE MENU.
	public virtual void ShowStore()
	{
		// Opens the store and left ticker, dims owned items to 0.2 alpha and hides their prices,
		// and fills prices from Menus.
		Menu.RestartMenus();
		Menu.Sho("Store");
		SlideDrawers(7);
		
		// Handle unavailable items.
		if(Saver.GetBoolean("ProPack"))
		{
			// Owned items are dimmed, unowned ones shown at 0.5 alpha.
			StoreProPackPrice.enabled = false;
			float DimValue = 0.2f;
			StoreProPack.color = new Color(StoreProPack.color.r, StoreProPack.color.g, StoreProPack.color.b, DimValue);
		}
		else
		{
			StoreProPackPrice.enabled = true;
			float DimValue = 0.5f;
			StoreProPack.color = new Color(StoreProPack.color.r, StoreProPack.color.g, StoreProPack.color.b, DimValue);
		}
		if(Saver.GetBoolean("Doubler"))
		{
			Store4Price.enabled = false;
			float DimValue = 0.2f;
			StoreDoubler.color = new Color(StoreDoubler.color.r, StoreDoubler.color.g, StoreDoubler.color.b, DimValue);
		}
		else
		{
			Store4Price.enabled = true;
			float DimValue = 0.5f;
			StoreDoubler.color = new Color(StoreDoubler.color.r, StoreDoubler.color.g, StoreDoubler.color.b, DimValue);
		}
		
		// Setup item values.
		Store0Price.text = Menu.PurchasableItemCost("coins1");
		// Prices come from Menus by the same ids Purchase uses.
		Store1Price.text = Menu.PurchasableItemCost("coins2");
		Store2Price.text = Menu.PurchasableItemCost("coins3");
		Store3Price.text = Menu.PurchasableItemCost("coins4");
		Store4Price.text = Menu.PurchasableItemCost("doubler");
		StoreProPackPrice.text = Menu.PurchasableItemCost("propack");
	}
	
	// FRIENDS MENU.
	public virtual void ShowFriends()
	{
		// Shows the player's own code and opens the right ticker.
		Menu.RestartMenus();
		Menu.Sho("Friend");
		Menu.Get("FriendMyBoxCode").guiText.text = Saver.Get("code");
		SlideDrawers(8);
	}
	
	// SHOW EQUIPMENT.
	public virtual void ShowEquipment()
	{
		// Redraws the equipment page for the shown item: name, stat bars, lock state, upgrade
		// grades, then clears any upgrade preview.
		int KindValue = EquipmentVisible[EquipmentKind];
		
		// Hack.
		if(EquipmentKind == 0)
		{
			// Kind 0 is the ball, so it slides in and is retextured to preview the item.
			SlideBall("1");
			ChooseBall(true, KindValue);
		}
		
		// Show name of item.
		EquipmentName.text = Sport.Equipment[EquipmentKind].Items[EquipmentVisible[EquipmentKind]].Name.ToUpper();
		
		// Setup bars to show stats.
		for(int i = 0; i < Sport.Equipment[EquipmentKind].StatNames.Length; i++)
		{
			EquipmentStatNames[i].text = Loc.L(Sport.Equipment[EquipmentKind].StatNames[i]).ToUpper();
			
			float EffectiveStatValue = EquipmentStatsCalculate(EquipmentKind, KindValue, i);
			// Stats are shown times 1000: 0.45 shows 450.
			EquipmentStatValues[i].text = Mathf.Round(EffectiveStatValue * 1000).ToString();
			
			float Scale = 158.5f * Settings.Scale;
			Rect FillInset = EquipmentFills[i].pixelInset;
			// Bar width is 158.5 points per 1.0 of stat, scaled for the screen.
			FillInset.width = Scale * EffectiveStatValue;
			EquipmentFills[i].pixelInset = FillInset;
		}
		
		// Setup unlock button if needed.
		bool Locked = false;
		// Item 0 is always free; other items need unlocking unless ProPack is owned.
		if(KindValue != 0 && !Menus.Unlocked("Equipment" + EquipmentKind + "_" + KindValue) && !Saver.GetBoolean("ProPack"))
		{
			Locked = true;
			EquipmentUnlock.gameObject.SetActive(true);
			EquipmentUnlockCoin.gameObject.SetActive(true);
			EquipmentUnlockCost.gameObject.SetActive(true);
			EquipmentUnlockCost.text = "-" + Menus.UnlockValue("Equipment" + EquipmentKind + "_" + KindValue);
			EquipmentUnlockDrawer.gameObject.SetActive(true);
		}
		else
		{
			Locked = false;
			EquipmentUnlock.gameObject.SetActive(false);
			EquipmentUnlockCoin.gameObject.SetActive(false);
			EquipmentUnlockCost.gameObject.SetActive(false);
			EquipmentUnlockDrawer.gameObject.SetActive(false);
			// Browsing onto an unlocked item equips and saves it immediately.
			SetEquipment(EquipmentKind, KindValue);
		}
		
		// Setup upgrades.
		for(int i = 0; i < EquipmentUpgrades.Length; i++)
		{
			if(i < Sport.Equipment[EquipmentKind].UpgradeCategories.Length && !Locked)
			{
				EquipmentUpgrades[i].gameObject.SetActive(true);
				EquipmentUpgradeValues[i].gameObject.SetActive(true);
				// Each category shows its grade letter; locked items hide all upgrade slots.
				SetEquipmentUpgradeLevel(i, GetEquipmentUpgradeLevel(EquipmentKind, KindValue, i));
				EquipmentUpgrades[i].texture = (Texture)Resources.Load("Equipment" + Sport.Equipment[EquipmentKind].UpgradeCategories[i].Name + Settings.Suffix);
			}
			else
			{
				EquipmentUpgrades[i].gameObject.SetActive(false);
				EquipmentUpgradeValues[i].gameObject.SetActive(false);
			}
		}
		
		// Hide available stat upgrades.
		DeactivateEquipmentUpgrades();
	}
	
	/// <summary>
	/// Adds each category's per-level bonus once per owned level to the base stat; item 5 on
	/// non-pro iPhone builds always rates 1.
	/// </summary>
	public virtual float EquipmentStatsCalculate(int Kind, int Item, int Stat)
	{
		float Value = Sport.Equipment[Kind].Items[Item].BaseStats[Stat];
		for(int i = 0; i < Sport.Equipment[Kind].UpgradeCategories.Length; i++)
		{
			// With base 0.4 and a +0.05 bonus at level 2, the result is 0.5.
			for(int j = 0; j < GetEquipmentUpgradeLevel(Kind, Item, i); j++) {Value += Sport.Equipment[Kind].UpgradeCategories[i].UpgradeAmount[Stat];}
		}
		
		if(Settings.IsPro || Application.platform != RuntimePlatform.IPhonePlayer || Item != 5) {return Value;}
		else {return 1;}
	}
	
	public virtual int GetEquipmentUpgradeLevel(int Kind, int Item, int UpgradeCategory)
	{
		if(Settings.IsPro || Application.platform != RuntimePlatform.IPhonePlayer || Item != 5)
		{
			// ProPack counts every upgrade as level 3.
			if(Saver.GetBoolean("ProPack")) {return 3;}
			else {return Saver.GetInt("UpgradeLevel" + Kind + "_" + Item + "_" + UpgradeCategory);}
		}
		else {return 3;}
	}
	
	/// <summary>
	/// Saves the choice for the kind; for the ball it also recomputes YourResistance, which Kick
	/// uses.
	/// </summary>
	public virtual void SetEquipment(int Kind, int Item)
	{
		Saver.Set("CurrentEquipment" + Kind, Item);
		// Resistance is 1 - average(stat 0, stat 1) × 0.7: stats 0.4 and 0.6 give 1 - 0.35 = 0.65.
		if(Kind == 0)	{YourResistance = 1f - ((EquipmentStatsCalculate(Kind, Item, 0) + EquipmentStatsCalculate(Kind, Item, 1)) / 2f * 0.7f);}
		Saver.Save();
	}
	
	// SET THE UPGRADE BAR.
	public virtual void SetEquipmentUpgradeLevel(int UpgradeType, int Level)
	{
		// Maps level 0–3 to D, C, B, A, red to green; other levels leave no letter and a clear
		// color.
		string Letter = null;
		Color LetterColor = new Color();
		if(Level == 0)			{Letter = "D"; LetterColor = new Color(1, 0, 0, 1);}
		else if(Level == 1)		{Letter = "C"; LetterColor = new Color(1, 0.5f, 0, 1);}
		else if(Level == 2)		{Letter = "B"; LetterColor = new Color(0.5f, 1, 0, 1);}
		else if(Level == 3)		{Letter = "A"; LetterColor = new Color(0, 1, 0, 1);}
		
		EquipmentUpgradeValues[UpgradeType].text = Letter;
		EquipmentUpgradeValues[UpgradeType].material.color = LetterColor;
	}
	
	// FLASH UPGRADE LETTER.
	public virtual IEnumerator FlashEquipmentUpgrade(int UpgradeType)
	{
		// Toggles the upgrade overlay every 0.3 s until DeactivateEquipmentUpgrades stops it.
		for(;;)
		{
			yield return new WaitForSeconds(0.3f);
			EquipmentUpgradeOverlays[UpgradeType].gameObject.SetActive(false);
			yield return new WaitForSeconds(0.3f);
			EquipmentUpgradeOverlays[UpgradeType].gameObject.SetActive(true);
		}
	}
	
	public virtual void DeactivateEquipmentUpgrades()
	{
		// Clearing the highlight makes the next upgrade tap a preview again rather than a
		// purchase.
		EquipmentUpgradeHighlighted = -1;
		StopCoroutine("FlashEquipmentUpgrade");
		int i;
		for(i = 0; i < EquipmentUpgradeOverlays.Length; i++)
		{
			EquipmentUpgradeOverlays[i].gameObject.SetActive(false);
			EquipmentUpgradeCoins[i].gameObject.SetActive(false);
			EquipmentUpgradeCosts[i].gameObject.SetActive(false);
			EquipmentUpgradeDarks[i].gameObject.SetActive(false);
		}
		
		for(i = 0; i < Sport.Equipment[EquipmentKind].StatNames.Length; i++)
		{
			EquipmentUpgradeArrows[i].gameObject.SetActive(false);
			EquipmentStatUpgradeValues[i].gameObject.SetActive(false);
			EquipmentUpgradeFills[i].gameObject.SetActive(false);
		}
	}
	
	public virtual void YouDisconnected()
	{
		// Disconnecting mid-playoffs clears the bracket.
		if(IsPlayoffs) {Sport.Plf_Reset();}
	}
	
	/// <summary>
	/// Handles taps routed by Menus; Menu.Begins checks the button name's prefix, so branch order
	/// decides which prefix wins.
	/// </summary>
	public virtual void ButtonWasPressed(string Name)
	{
		// Popup buttons are checked first so an open popup takes priority over the pages under it.
		if(Menu.Begins("Popup"))
		{
			// Reset season.
			if(Name == "PopupTwo1")
			{
				// Confirms a new season or quits a paused match; a quit during a season is
				// recorded as a loss.
				if(Menus.PopupInstance == "NewSeason")
				{
					Sport.Ssn_Reset();
					ShowSeason();
				}
				else if(Menus.PopupInstance == "Paused")
				{
					// End season.
					if(IsSeason)
					{
						int PreviousSeasonWeek = Sport.Ssn_CurWeek();
						
						// The forfeit advances the season just like a lost game.
						Sport.Ssn_GameFinished(false);
						if(!Sport.Ssn_InProgress())
						{
							// Just missed playoffs.
							if(PreviousSeasonWeek == 16)					{Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));}
							else if(PreviousSeasonWeek > 16)				{Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));}
						}
					}
					
					// Reset match and return to main menu.
					StartCoroutine(Menu.LoadGame(0));
				}
			}
			else if(Name == "PopupTwo2")
			{
			}
		}
		else if(Menu.Begins("Main"))
		{
			// Leaving the equipment page slides the ball away before any main tab opens.
			SlideBall("0");
			if(Name == "MainPlay")				{ShowPlay();}
			else if(Name == "MainEquipment")
			{
				Menu.RestartMenus();
				Menu.Sho("Equipment");
				ShowEquipment();
				// The equipment page opens drawer 1, the accolades page drawer 2.
				SlideDrawers(1);
			}
			else if(Name == "MainTrophies")
			{
				Menu.RestartMenus();
				Menu.Sho("Accolades");
				SlideDrawers(2);
			}
			else if(Name == "MainGames")		{ShowGames();}
		}
		else if(Name == "PlayoffsPlay")		{StartCoroutine(Menu.FindMatch(1)); StopCoroutine("FakeFindMatch"); StartCoroutine("FakeFindMatch");}
		else if(Menu.Begins("Play"))
		{
			// Every play-page button first clears the season and playoff flags; PlaySeason and
			// PlayPlayoffs set their own back.
			IsSeason = false;
			IsPlayoffs = false;
			
			if(Name == "PlayExhibition")
			{
				// Modes need a signed-in player name; otherwise the login flow starts.
				if(Menus.PlayerName != string.Empty)
				{
					// Do we want to do realtime game center or simulated results?
					if(Menus.RealtimeMultiplayer())
					{
						// Realtime play shows the quick match and invite page; otherwise
						// matchmaking starts with the animated loading counters.
						Menu.Hid("Play");
						Menu.Sho("Match");
					}
					else
					{
						// Show fake loading screen.
						StartCoroutine(Menu.FindMatch(1));
						// Restarted by name so only one counter animation runs.
						StopCoroutine("FakeFindMatch");
						StartCoroutine("FakeFindMatch");
					}
				}
				else {Menu.Login();}
			}
			else if(Name == "PlaySeason")
			{
				if(Menus.PlayerName != string.Empty)
				{
					IsSeason = true;
					SeasonShowYourDivision();
					ShowSeason();
				}
				else {Menu.Login();}
			}
			else if(Name == "PlayPlayoffs")
			{
				if(Menus.PlayerName != string.Empty)
				{
					IsPlayoffs = true;
					ShowPlayoffs();
				}
				else {Menu.Login();}
			}
		}
		else if(Menu.Begins("Match"))
		{
			if(Name == "MatchQuick")			{StartCoroutine(Menu.FindMatch(1)); StopCoroutine("FakeFindMatch"); StartCoroutine("FakeFindMatch");}
			else if(Name == "MatchInvite")		{Menu.GameCenterInviteFriend(1);}
		}
		else if(Menu.Begins("SeasonN"))
		{
			if(Menu.Begins("SeasonNTeamButton"))
			{
				// A team button starts a new season with the team index taken from the button
				// name.
				Sport.Ssn_New(Menu.Trim());
				SeasonShowYourDivision();
				ShowSeason();
			}
		}
		else if(Menu.Begins("SeasonR"))
		{
			// Season games load mode -1, a single-player match against the AI.
			if(Name == "SeasonRPlay")			{StartCoroutine(Menu.LoadGame(-1));}
			else if(Name == "SeasonRArrow")
			{
				// Pages through divisions and wraps to the first page after the last.
				SeasonStandingsPage += SeasonVisibleDivisions;
				if(SeasonStandingsPage >= Sport.kSsnDivisions.Length) {SeasonStandingsPage = 0;}
				ShowSeason();
			}
			else if(Name == "SeasonRNew")		{Menu.Popup2(Loc.L("S_NewSeason"), Loc.L("S_NewSeasonEx"), "NewSeason");}
		}
		else if(Name == "SeasonPPlay")			{StartCoroutine(Menu.LoadGame(-1));}
		else if(Menu.Begins("GameOver"))
		{
			// Quit and Continue both return to the menus.
			if(Name == "GameOverQuit")			{StartCoroutine(Menu.LoadGame(0));}
			else if(Name == "GameOverContinue")	{StartCoroutine(Menu.LoadGame(0));}
			else if(Name == "GameOverVideo")
			{
				// The video button hides before playback so it cannot be used twice.
				GameOverVideoMenu.gameObject.SetActive(false);
				StartCoroutine(Menu.RunVideo());
			}
		}
		else if(Menu.Begins("Equipment"))
		{
			// Change equipment model.
			if(Name == "EquipmentArrowLeft")
			{
				// Equipment arrows wrap: left from 0 goes to the last item, right from the last
				// goes to 0.
				EquipmentVisible[EquipmentKind]--;
				if(EquipmentVisible[EquipmentKind] < 0) {EquipmentVisible[EquipmentKind] = Sport.Equipment[EquipmentKind].Items.Length - 1;}
				
				ShowEquipment();
			}
			else if(Name == "EquipmentArrowRight")
			{
				EquipmentVisible[EquipmentKind]++;
				if(EquipmentVisible[EquipmentKind] >= Sport.Equipment[EquipmentKind].Items.Length) {EquipmentVisible[EquipmentKind] = 0;}
				
				ShowEquipment();
			}
			else if(Name == "EquipmentUnlock")
			{
				// Menus handles the unlock; UnlockCompleted redraws the page afterwards.
				Menus.UnlockTry("Equipment" + EquipmentKind + "_" + EquipmentVisible[EquipmentKind]);
			}
			else if(Menu.Begins("EquipmentUpgrade"))
			{
				// The upgrade category comes from the trailing number of the button name.
				int Which = Menu.Trim();
				
				// Calculate cost and level.
				int Level = GetEquipmentUpgradeLevel(EquipmentKind, EquipmentVisible[EquipmentKind], Which);
				// Cost is (item + 2)^1.6 × (level + 3)^1.6 plus the category scale × (item + 1) /
				// 2, truncated: item 0 at level 0 gives about 17.6 plus half the scale.
				int Cost = (int)(Mathf.Pow(EquipmentVisible[EquipmentKind] + 2, 1.6f) * Mathf.Pow(Level + 3, 1.6f) + Sport.Equipment[EquipmentKind].UpgradeCategories[Which].UpgradeCostScale * (EquipmentVisible[EquipmentKind] + 1) / 2);
				
				// Maxed upgrades just redraw the page.
				if(Level == 3)
				{
					ShowEquipment();
					return;
				}
				
				// Show details.
				if(EquipmentUpgradeHighlighted != Which)
				{
					// Reset.
					ShowEquipment();
					
					// The first tap highlights the slot, shows cost and next grade, and previews
					// the gain on each affected stat bar.
					EquipmentUpgradeHighlighted = Which;
					StartCoroutine("FlashEquipmentUpgrade", EquipmentUpgradeHighlighted);
					EquipmentUpgradeOverlays[Which].gameObject.SetActive(true);
					EquipmentUpgradeCoins[Which].gameObject.SetActive(true);
					EquipmentUpgradeDarks[Which].gameObject.SetActive(true);
					EquipmentUpgradeCosts[Which].gameObject.SetActive(true);
					EquipmentUpgradeCosts[Which].text = "-" + Cost;
					SetEquipmentUpgradeLevel(Which, Level + 1);
					
					// Levels.
					for (int i = 0; i < Sport.Equipment[EquipmentKind].StatNames.Length; i++)
					{
						float UpgradeAmount = Sport.Equipment[EquipmentKind].UpgradeCategories[Which].UpgradeAmount[i];
						if (UpgradeAmount != 0)
						{
							EquipmentUpgradeArrows[i].gameObject.SetActive(true);
							EquipmentStatUpgradeValues[i].gameObject.SetActive(true);
							// Each gain shows times 1000 and extends the preview bar from the
							// current fill by 158.5 points per unit.
							EquipmentStatUpgradeValues[i].text = (UpgradeAmount * 1000).ToString();
							EquipmentUpgradeFills[i].gameObject.SetActive(true);
							float UpgradeWidth = EquipmentFills[i].pixelInset.width + UpgradeAmount * 158.5f * Settings.Scale;
							Rect UpgradeInset = EquipmentUpgradeFills[i].pixelInset;
							UpgradeInset.width = UpgradeWidth;
							EquipmentUpgradeFills[i].pixelInset = UpgradeInset;
						}
					}
				}
				else
				{
					// A second tap buys if coins cover the cost; otherwise a not-enough popup
					// appears.
					if(Saver.GetInt("Currency") >= Cost)
					{
						// Purchased.
						AddCurrency(-Cost);
						// The new level is saved under the same key GetEquipmentUpgradeLevel
						// reads.
						Saver.Set("UpgradeLevel" + EquipmentKind + "_" + EquipmentVisible[EquipmentKind] + "_" + Which, Level + 1);
						Saver.Save();
						
						// Hide stuff.
						ShowEquipment();
					}
					else
					{
						Menu.Popup2(Loc.L("NotEnough"), Loc.L("GetMoreNow"), "UnlockNotEnough");
					}
				}
			}
		}
		else if(Menu.Begins("Accolades"))
		{
			// The achievements list always opens on its first page.
			if(Name == "AccoladesAchievements")	{AchievementsPage = 0; StartCoroutine(ShowAchievements());}
			else if(Name == "AccoladesLeaderboards")	{Menu.ShowLeaderboards();}
		}
		else if(Menu.Begins("Ticker"))
		{
			if(Name == "TickerGetMore")	{ShowStore();}
			else if(Name == "TickerFriend") {ShowFriends();}
			// Ticker buttons also slide the ball out.
			SlideBall("0");
		}
		
		// Achievements.
		if(Menu.Begins("Achievements"))
		{
			// Achievement arrows clamp the page rather than wrap, then redraw.
			if(Name == "AchievementsArrowLeft")	{AchievementsPage = Mathf.Clamp(AchievementsPage - 1, 0, (App.Achievements.Length - 1) / 3);}
			else if(Name == "AchievementsArrowRight")	{AchievementsPage = Mathf.Clamp(AchievementsPage + 1, 0, (App.Achievements.Length - 1) / 3);}
			StartCoroutine(ShowAchievements());
		}
		
		// Store.
		else if(Menu.Begins("Store"))
		{
			if(Name == "StorePrize")
			{
				// The prize can only be claimed once the wait since the last prize has passed.
				if(Menu.TimeBetweenPrizes - Menus.TimeSinceLastPrize <= 0) {StartCoroutine(Menu.ClaimPrizeHit(true));}
				else {return;}
			}
			else if(Name == "StoreOverlay0")		{Menu.Purchase("coins1");}
			else if(Name == "StoreOverlay1")		{Menu.Purchase("coins2");}
			else if(Name == "StoreOverlay2")		{Menu.Purchase("coins3");}
			else if(Name == "StoreOverlay3")		{Menu.Purchase("coins4");}
			else if(Name == "StoreDoubler")			{if(!Saver.GetBoolean("Doubler"))		{Menu.Purchase("doubler");}}
			else if(Name == "StoreProPack")			{Menu.Purchase("propack");}
			else if(Name == "StoreRestore")			{Menu.Restore();}
		}
		// Pause game.
		else if(Name == "Pause")
		{
			// The paused popup's first button quits and its second resumes.
			Menu.Popup2(Loc.L("Paused"), Loc.L("QuitWarning"), "Paused", Loc.L("Quit"), Loc.L("Resume"));
		}
	}
	
	/// <summary>
	/// Empty entry point kept from the script's original structure.
	/// </summary>
	public virtual void Main() {}
}
