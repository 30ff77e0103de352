/*
 * Runs a title menu with Unity's immediate-mode GUI. Each pass draws a left and a right window
 * whose contents depend on menuState: main menu, credits, options or new game. Settings and
 * new-game state are read from and written back to PlayerPrefs. Update turns InputManager input
 * into an index into the current menu's control-name array, clamps and redirects that index past
 * hidden controls, and sets the action and back flags. OnGUI then focuses the control named by
 * indexString, and each window method fires a control on a mouse click or when KeyboardSelection
 * matches its name. Scene changes go through LoadLevel.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class TitleScreen : MonoBehaviour
{
	/// <summary>
	/// Appended to the credits text as "V." plus this value.
	/// </summary>
	public string version;
	/// <summary>
	/// sWidth and sHeight hold the screen size saved just before fullscreen is switched off to open
	/// a browser link, so Update can restore the same resolution.
	/// </summary>
	private int sWidth;
	private int sHeight;
	/// <summary>
	/// Both rects are 320x480. The left one ends at the screen centre and the right one starts
	/// there, and OnGUI rebuilds them each pass so they stay centred after a resize.
	/// </summary>
	private Rect leftWindowRect;
	private Rect rightWindowRect;
	/// <summary>
	/// Pixel layout units shared by every window method. Buttons are placed at multiples of
	/// whiteSpace, and the bottom row sits at 400 + whiteSpace.
	/// </summary>
	private int logoSpace;
	private int textThick;
	private int buttonThick;
	private int buttonSlim;
	private int buttonLength;
	private int whiteSpace;
	private int buttonHalfLength;
	public GUISkin VHSGUISkin;
	/// <summary>
	/// Chooses which pair of windows OnGUI draws and which name array Update navigates.
	/// </summary>
	public MenuState menuState;
	public string genericText;
	public string startText;
	public GetGlobalUrl getGlobalUrl;
	public GetAvailableSeasons getAvailableSeasons;
	/// <summary>
	/// A 1-based season number. It is used as the suffix of the "Season" PlayerPrefs keys and,
	/// minus one, as the index into seasonCompletion.
	/// </summary>
	public int selectedSeason;
	public float cursorSensitivity;
	public float soundLevel;
	public float musicLevel;
	public AudioSource musicAS;
	/// <summary>
	/// The inspector volume of musicAS, captured once in Start. The music slider scales this base
	/// instead of the current volume, so repeated changes don't compound.
	/// </summary>
	private float baseMusicVolume;
	public bool fullScreen;
	public bool useVsync;
	public bool useShadows;
	public bool playWithFriends;
	/// <summary>
	/// Text typed into the private-game seed field. Update hashes it into customSeed every frame
	/// while playWithFriends is on.
	/// </summary>
	private string seedString;
	public int customSeed;
	public FadeIn fade;
	public string message;
	/// <summary>
	/// Set when a link is opened from fullscreen. The first left click after the window is back in
	/// windowed mode restores fullscreen and clears the flag.
	/// </summary>
	private bool visitingLink;
	/// <summary>
	/// Delete-confirmation state: 0 shows the delete button, 1 shows the confirm and cancel pair, 2
	/// shows the done label. Every main-menu pass resets it to 0.
	/// </summary>
	private int deleting;
	public bool useOnlineGalaxies;
	public Texture2D lineTexture;
	public Texture2D logo;
	private bool showNewGameSettings;
	/// <summary>
	/// In each name array, an element's position is the index value that Update uses for that
	/// control, and the string is the GUI control name used for focus and KeyboardSelection.
	/// </summary>
	private string[] mainMenuNames;
	private string[] newGameNames;
	private string[] optionsNames;
	private string[] creditsNames;
	public Vector2 scrollPosition;
	public bool keyboardControls;
	/// <summary>
	/// Auto-repeat timer for held directions. It is reset to 0 when no direction is held, so the
	/// first frame of a press steps at once, and further steps come every 0.3 s while the direction
	/// is held.
	/// </summary>
	private float t;
	public int index;
	public string indexString;
	private bool myReturn;
	/// <summary>
	/// True on frames where InputManager reports a menu action. KeyboardSelection clears it when a
	/// matching control fires.
	/// </summary>
	public bool action;
	/// <summary>
	/// True on frames where InputManager reports menu back. Every BACK button treats it like a
	/// click, whichever control has focus.
	/// </summary>
	public bool back;
	public StarsContainer starContainer;
	/// <summary>
	/// Remembers that the private toggle was on, so that turning it off resets selectedSeason to 1
	/// once rather than on every pass.
	/// </summary>
	private bool fromPlayWithFriends;
	/// <summary>
	/// Set by Update when moving down from index 2 in season 1 lands on "&gt;" in place of the
	/// hidden "&lt;". It stops the later index-4 rule from carrying the same step on to 5, and
	/// every step clears it.
	/// </summary>
	private bool season1;
	[NonSerialized]
	public static int availableSeasonsNumber = 1;
	
	public TitleScreen()
	{
		this.version = "1.1";
		this.leftWindowRect = new Rect(Screen.width / 2 - 320, Screen.height / 2 - 240, 320, 480);
		this.rightWindowRect = new Rect(Screen.width / 2, Screen.height / 2 - 240, 320, 480);
		this.logoSpace = 200;
		this.textThick = 180;
		this.buttonThick = 80;
		this.buttonSlim = 40;
		this.buttonLength = 280;
		this.whiteSpace = 20;
		// 280 / 2 - 2 * 20 = 100 pixels, the width of the half-size buttons such as QUIT, BACK,
		// "<" and ">".
		this.buttonHalfLength = this.buttonLength / 2 - 2 * this.whiteSpace;
		this.genericText = string.Empty;
		this.startText = string.Empty;
		this.selectedSeason = 1;
		this.soundLevel = 1f;
		this.musicLevel = 1f;
		this.seedString = string.Empty;
		this.message = string.Empty;
		this.useOnlineGalaxies = true;
		// Update's main-menu rules refer to these positions: 0 continue, 4 quit and 5 news.
		this.mainMenuNames = new string[]
		{
			"0_0_continue",
			"0_1_newgame",
			"0_2_options",
			"0_3_credits",
			"0_4_quit",
			"0_5_news"
		};
		// Update's new-game rules use these positions: 1 settings, 2 and 5 the two toggles, 3 and
		// 4 the season arrows, 6 the seed field, 7 back and 8 terms.
		this.newGameNames = new string[]
		{
			"1_0_start",
			"1_1_settings",
			"1_2_online",
			"1_3_previous",
			"1_4_next",
			"1_5_private",
			"1_6_password",
			"1_7_back",
			"1_8_terms"
		};
		// Positions 3 to 5 are the three sliders on one row, 6 to 8 the delete controls, and 9 and
		// 10 the bottom row.
		this.optionsNames = new string[]
		{
			"2_0_fullscreen",
			"2_1_vsync",
			"2_2_shadows",
			"2_3_sensitivity",
			"2_4_sfx",
			"2_5_music",
			"2_6_delete",
			"2_7_yes",
			"2_8_no",
			"2_9_back",
			"2_10_reset"
		};
		this.creditsNames = new string[]
		{
			"3_0_back",
			"3_1_website"
		};
		this.scrollPosition = Vector2.zero;
		this.indexString = string.Empty;
	}
	
	/// <summary>
	/// Hides any StarsContainer in the scene while the title screen exists. OnDestroy shows it
	/// again, and the null checks cover a scene with none.
	/// </summary>
	public virtual void Awake()
	{
		this.starContainer = (StarsContainer)UnityEngine.Object.FindObjectOfType(typeof(StarsContainer));
		if (this.starContainer) this.starContainer.gameObject.SetActive(false);
	}
	
	public virtual void OnDestroy()
	{
		// Reactivates the StarsContainer hidden in Awake, then asks Unity to unload assets that
		// are no longer referenced.
		if (this.starContainer) this.starContainer.gameObject.SetActive(true);
		Resources.UnloadUnusedAssets();
	}
	
	public virtual void Start()
	{
		Screen.showCursor = true;
		Screen.lockCursor = false;
		// Resets the shared season count to "1" before the season loader starts. SetCurrentSeason
		// is then called right away, without waiting for LoadSeasons to finish.
		GetGlobalUrl.availableSeasons = "1";
		this.StartCoroutine(this.getAvailableSeasons.LoadSeasons());
		this.getAvailableSeasons.SetCurrentSeason();
		// A missing "vsync" key reads as 0, so vsync is off by default, and the quality setting is
		// applied at startup so it matches the stored choice.
		if (PlayerPrefs.GetInt("vsync", 0) == 0)
		{
			this.useVsync = false;
			QualitySettings.vSyncCount = 0;
		}
		else
		{
			this.useVsync = true;
			QualitySettings.vSyncCount = 1;
		}
		if (PlayerPrefs.GetInt("shadows", 0) == 0) this.useShadows = false; else this.useShadows = true;
		// The base volume must be captured before the stored musicLevel scales it. With a
		// musicLevel of 0.5 and an inspector volume of 0.8, playback starts at 0.4.
		this.baseMusicVolume = this.musicAS.volume;
		this.musicAS.volume = this.baseMusicVolume * PlayerPrefs.GetFloat("musicLevel", 1f);
		this.menuState = MenuState.mainmenu;
		this.index = 0;
		this.indexString = this.mainMenuNames[0];
		GUI.FocusControl(this.mainMenuNames[0]);
	}
	
	public virtual void OnGUI()
	{
		// OnGUI runs once for each GUI event, so these rects are rebuilt on every layout and
		// repaint pass to follow the current screen size.
		this.leftWindowRect = new Rect(Screen.width / 2 - 320, Screen.height / 2 - 240, 320, 480);
		this.rightWindowRect = new Rect(Screen.width / 2, Screen.height / 2 - 240, 320, 480);
		GUI.depth = 1;
		GUI.skin = this.VHSGUISkin;
		GUI.DrawTexture(new Rect(Screen.width / 2 - 295 + this.whiteSpace, Screen.height / 2 - 250, 260, 260), this.logo, ScaleMode.ScaleToFit);
		GUI.DrawTexture(new Rect(Screen.width / 2 + this.whiteSpace, Screen.height / 2 - 200, 280, 20), this.lineTexture);
		GUI.DrawTexture(new Rect(Screen.width / 2 - 300, Screen.height / 2 + 140, 600, 20), this.lineTexture);
		switch (this.menuState)
		{
		case MenuState.mainmenu:
			// Each main-menu pass clears the state of the other menus: the delete confirmation,
			// the private toggle, the new-game settings panel and the credits scroll. Re-entering
			// any of them starts fresh.
			this.genericText = this.getGlobalUrl.notification;
			this.deleting = 0;
			this.playWithFriends = false;
			this.showNewGameSettings = false;
			this.scrollPosition = Vector2.zero;
			// Every menu uses window ids 0 and 1, so switching menuState swaps the contents of the
			// same two windows.
			GUI.Window(0, this.leftWindowRect, delegate
			{
				this.MenuWindowLeft();
			}, string.Empty);
			GUI.Window(1, this.rightWindowRect, delegate
			{
				this.MenuWindowRight();
			}, "MAIN MENU" + this.message);
			break;
		case MenuState.credits:
			GUI.Window(0, this.leftWindowRect, delegate
			{
				this.CreditsWindowLeft();
			}, string.Empty);
			GUI.Window(1, this.rightWindowRect, delegate
			{
				this.CreditsWindowRight();
			}, "CREDITS");
			break;
		case MenuState.options:
			GUI.Window(0, this.leftWindowRect, delegate
			{
				this.OptionsWindowLeft();
			}, string.Empty);
			GUI.Window(1, this.rightWindowRect, delegate
			{
				this.OptionsWindowRight();
			}, "OPTIONS");
			break;
		case MenuState.start:
			GUI.Window(0, this.leftWindowRect, delegate
			{
				this.NewGameWindowLeft();
			}, string.Empty);
			GUI.Window(1, this.rightWindowRect, delegate
			{
				this.NewGameWindowRight();
			}, "MIRRORMOON EP SEASON " + this.selectedSeason);
			break;
		}
		// In keyboard mode, focus follows the indexString computed in Update, so the highlighted
		// control is always the one KeyboardSelection will fire.
		if (this.keyboardControls)
		{
			GUI.FocusControl(this.indexString);
		}
	}
	
	public virtual void MenuWindowLeft()
	{
		GUI.TextArea(new Rect(this.whiteSpace, this.logoSpace + this.whiteSpace, this.buttonLength, this.textThick), this.genericText);
		GUI.SetNextControlName(this.mainMenuNames[5]);
		// The news button is the left-window entry of the main menu, at index 5. Update reaches it
		// by pressing left from QUIT.
		if (GUI.Button(new Rect(this.whiteSpace, 400 + this.whiteSpace, this.buttonLength, this.buttonSlim), "SEE MORE NEWS IN YOUR BROWSER") || this.KeyboardSelection(this.mainMenuNames[5]))
		{
			// The game leaves fullscreen before opening the browser, so the browser can appear.
			// The size is saved so Update can restore it on the next left click.
			if (Screen.fullScreen)
			{
				this.visitingLink = true;
				this.sWidth = Screen.width;
				this.sHeight = Screen.height;
				Screen.fullScreen = false;
			}
			Application.OpenURL(this.getGlobalUrl.notificationLink);
		}
	}
	
	public virtual void MenuWindowRight()
	{
		// Continue appears only when a GalaxySeed is stored. Starting a new game sets one and
		// deleting saved states clears it. Without it, Update skips index 0.
		if (PlayerPrefs.GetString("GalaxySeed") != string.Empty)
		{
			GUI.SetNextControlName(this.mainMenuNames[0]);
			// For example, a stored Season of "2" gives "–––  CONTINUE SEASON 2  –––". Private
			// games store "0".
			string continueText = "–––  CONTINUE";
			string season = PlayerPrefs.GetString("Season", string.Empty);
			if (season != string.Empty)
			{
				continueText = continueText + " SEASON " + season;
			}
			continueText = continueText + "  –––";
			if (GUI.Button(new Rect(this.whiteSpace, 4 * this.whiteSpace, this.buttonLength, this.buttonThick), continueText) || this.KeyboardSelection(this.mainMenuNames[0]))
			{
				this.StartCoroutine(this.LoadLevel("NAVIGATION"));
			}
		}
		else
		{
			GUI.Label(new Rect(this.whiteSpace, 4 * this.whiteSpace, this.buttonLength, this.buttonThick), "WELCOME TO MIRRORMOON EP");
		}
		GUI.SetNextControlName(this.mainMenuNames[1]);
		if (GUI.Button(new Rect(this.whiteSpace, 5 * this.whiteSpace + this.buttonThick, this.buttonLength, this.buttonThick), "NEW GAME") || this.KeyboardSelection(this.mainMenuNames[1]))
		{
			// Refreshes the notification and reloads the season list before entering the new-game
			// menu, then shows availableSeasonsNumber as the starting season.
			this.StartCoroutine(this.getGlobalUrl.GetNotification());
			GetGlobalUrl.availableSeasons = "1";
			this.StartCoroutine(this.getAvailableSeasons.LoadSeasons());
			this.selectedSeason = TitleScreen.availableSeasonsNumber;
			this.menuState = MenuState.start;
			if (this.keyboardControls)
			{
				GUI.FocusControl(this.newGameNames[0]);
				this.index = 0;
			}
		}
		GUI.SetNextControlName(this.mainMenuNames[2]);
		if (GUI.Button(new Rect(this.whiteSpace, 6 * this.whiteSpace + 2 * this.buttonThick, this.buttonLength, this.buttonSlim), "OPTIONS") || this.KeyboardSelection(this.mainMenuNames[2]))
		{
			this.genericText = "If you are playing Offline, with Online Galaxy Maps deactivated, the game will only save Star Systems' names locally. " + "Local Star Systems names will be deleted if you delete saved states.";
			this.menuState = MenuState.options;
			if (this.keyboardControls)
			{
				GUI.FocusControl(this.optionsNames[0]);
				this.index = 0;
			}
		}
		GUI.SetNextControlName(this.mainMenuNames[3]);
		if (GUI.Button(new Rect(this.whiteSpace, 7 * this.whiteSpace + 2 * this.buttonThick + this.buttonSlim, this.buttonLength, this.buttonSlim), "CREDITS") || this.KeyboardSelection(this.mainMenuNames[3]))
		{
			this.menuState = MenuState.credits;
			if (this.keyboardControls)
			{
				GUI.FocusControl(this.creditsNames[0]);
				this.index = 0;
			}
		}
		GUI.SetNextControlName(this.mainMenuNames[4]);
		// QUIT is a half-width button on the bottom row, level with the news button in the left
		// window.
		if (GUI.Button(new Rect(this.whiteSpace, 400 + this.whiteSpace, this.buttonHalfLength, this.buttonSlim), "QUIT") || this.KeyboardSelection(this.mainMenuNames[4]))
		{
			Application.Quit();
		}
	}
	
	public virtual void CreditsWindowLeft()
	{
		// Builds the left credits panel from literal lines plus the version field.
		string creditsText = "\n\na game by" + "\nLUNA FORGE\n" + "\nLORENZO VALDI" + "\nMATTEO CORTI" + "\nGIANNI FERRO\n" + "\nV." + this.version;
		GUI.TextArea(new Rect(10, this.logoSpace, this.buttonLength, this.textThick), creditsText);
		GUI.SetNextControlName(this.creditsNames[1]);
		if (GUI.Button(new Rect(this.whiteSpace, 400 + this.whiteSpace, this.buttonLength, this.buttonSlim), "VISIT LUNA FORGE WEBSITE") || this.KeyboardSelection(this.creditsNames[1]))
		{
			if (Screen.fullScreen)
			{
				this.visitingLink = true;
				this.sWidth = Screen.width;
				this.sHeight = Screen.height;
				Screen.fullScreen = false;
			}
			Application.OpenURL("http://www.studio-site.example/");
		}
	}
	
	/// <summary>
	/// Writes the scrolling credits into genericText on every pass while in credits. The main menu
	/// overwrites it again with the notification on return.
	/// </summary>
	public virtual void CreditsWindowRight()
	{
		if (this.menuState == MenuState.credits)
		{
			this.genericText = "concept art   " + "\n ALBERTO FONTANI " + "\n\nextra code   " + "\n IL VIANDANTE  " + "\n\nextra copy   " + "\n OLIVER BRANDT " + "\n MIRA CALDWELL " + "\n LENA OSTROW "
				+ "\n\nsound design   " + "\n DANIEL PRESCOTT " + "\n RENZO CALVI "
				+ "\n\nsoundtrack   " + "\n\n GRANT WELLESBY " + "\n   \"Leukothea\"" + "\n   \"Into the Silence\"" + "\n   \"The Swarm\"" + "\n   \"The Signal\"" + "\n   \"Eunomia\"" + "\n   \"Fightback\"" + "\n   \"Skin Zone\"" + "\n   \"Serenesis\"" + "\n   \"Nectaris\"" + "\n   \"The Paradox System\""
				+ "\n\n HOWARD J. MERRICK " + "\n   \"ChoirBot Output L\""
				+ "\n\n FILIPPO MARENI " + "\n   \"Day 29\"" + "\n   \"Day 56, Dawn\"" + "\n   \"Day 63, Dawn\"" + "\n   \"Day 85\""
				+ "\n\n DANIEL PRESCOTT " + "\n   \"Ambview\"" + "\n   \"Eden\"" + "\n   \"Navigate\"" + "\n   \"Noise from the High Bridge\""
				+ "\n\n LOW TIDE " + "\n   \"Drift\""
				+ "\n\n RENZO CALVI " + "\n   \"The Message\""
				+ "\n\n PALE ORBIT " + "\n   \"Planet 193\"" + "\n   \"Planet 432\"" + "\n   \"Planet 768\""
				+ "\n\nextra graphic design   " + "\n DARIO ENRICO VESPA "
				+ "\n\nwebsite design   " + "\n TOBIAS KLEINERT "
				+ "\n\nspecial thanks to   " + "\n SAM DORSEY " + "\n BENCE HALMOS " + "\n KEVIN LIAO " + "\n NED FARLOW " + "\n PATRICK DOYLE " + "\n CORY MADDEN " + "\n IRA WESTON " + "\n CASEY LINDQVIST " + "\n AARON MELLOR " + "\n NICK SALVETTI " + "\n MEGAN HOLLIS " + "\n FREDRIK LUND " + "\n ENZO BERTOLA " + "\n SERGIO VALLI " + "\n CARLO PEDRINI  - Creator of \"Noctis\"" + "\n JONAS ALMQVIST " + "\n FELIX HAUSER " + "\n RENEE DELGADO " + "\n GIULIA MARCHETTO " + "\n MIRA CALDWELL " + "\n PIERO SANTONI " + "\n PIETER VOS " + "\n SIMONE PERIN " + "\n ANDREA FUMAGALLI " + "\n JOEY RIZZO " + "\n MARCELLO DONATI " + "\n TOMMASO LIVI " + "\n CONOR BRADY " + "\n ORNELLA, BRUNO E SILVIA " + "\n FABIO CERRUTI " + "\n TRAVIS KEMP " + "\n NIGHTLOOM  " + "\n KEVIN LIAO " + "\n SEAN MOLLOY " + "\n ELI BARROW " + "\n LENA OSTROW " + "\n PRIYA MEHTA " + "\n RŪDOLFS LIEPA " + "\n WILLEM BOTHA " + "\n DALE CARVER " + "\n DIEGO SALAZAR " + "\n VESNA HORVAT " + "\n LUCY FENWICK " + "\n MARK TILLMAN " + "\n RAÚL CABRERA " + "\n LUKAS BRUNNER " + "\n HENRI LACROIX " + "\n CARLA MORETTI & ELIO VALDI  " + "\n REID CALLOWAY " + "\n MAX DORAN " + "\n NATE AZZOPARDI " + "\n ROBERTO FERRERO " + "\n DAVIDE RUSSO " + "\n ERIC TAN " + "\n NONNA ROSA, FAMIGLIA CORTI "
				+ "\n DOUBLE FINE  Productions" + "\n GLOBAL GAME JAM  Staff" + "\n INDIECADE  Staff" + "\n FANTASTIC ARCADE  Staff" + "\n INDEPENDENT GAMES FESTIVAL  Staff" + "\n OUYA  Inc."
				+ "\n\nMOLENGO font by   " + "\n ÉMILE DURAND "
				+ "\n\nExtra sounds by   " + "\n HOWARD J. MERRICK, QTX, RUUD VAN LEER, MISTRAL K  " + "\n SONORO, VELMORN, GARY PIKE, TOMRAKE  "
				+ "\n\n © 2013 Luna Forge  " + "\n\nThank you for playing!   ";
			// The view is 340 pixels tall over 2300 pixels of content. Update drives
			// scrollPosition.y, which scrolls the text over time.
			this.scrollPosition = GUI.BeginScrollView(new Rect(20, 60, 280, 340), this.scrollPosition, new Rect(0, 0, 260, 2300));
			GUI.Label(new Rect(0, 0, 260, 2300), this.genericText);
			GUI.EndScrollView();
		}
		GUI.SetNextControlName(this.creditsNames[0]);
		// BACK fires on a click, on keyboard selection or on the back flag from Update.
		if (GUI.Button(new Rect(this.whiteSpace, 400 + this.whiteSpace, this.buttonHalfLength, this.buttonSlim), "BACK") || this.KeyboardSelection(this.creditsNames[0]) || this.back)
		{
			this.menuState = MenuState.mainmenu;
			if (this.keyboardControls)
			{
				GUI.FocusControl(this.mainMenuNames[0]);
				this.index = 0;
			}
		}
	}
	
	/// <summary>
	/// The left panel shows the explanatory text set when Options was opened.
	/// </summary>
	public virtual void OptionsWindowLeft()
	{
		GUI.TextArea(new Rect(this.whiteSpace, this.logoSpace + this.whiteSpace, this.buttonLength, this.textThick), this.genericText);
		GUI.SetNextControlName(this.optionsNames[10]);
		if (GUI.Button(new Rect(this.whiteSpace, 400 + this.whiteSpace, this.buttonLength, this.buttonSlim), "RESET DEFAULT SETTINGS") || this.KeyboardSelection(this.optionsNames[10]))
		{
			// Reset writes defaults only to PlayerPrefs and the fields. OptionsWindowRight
			// re-reads each preference on its next pass, so the toggles and sliders follow.
			PlayerPrefs.SetInt("shadows", 0);
			PlayerPrefs.SetInt("vsync", 0);
			this.cursorSensitivity = 0.017f;
			PlayerPrefs.SetFloat("MouseSensitivity", this.cursorSensitivity);
			this.soundLevel = 1f;
			PlayerPrefs.SetFloat("soundLevel", 1f);
			this.musicLevel = 1f;
			PlayerPrefs.SetFloat("musicLevel", 1f);
		}
	}
	
	/// <summary>
	/// Each setting follows the same steps per pass. It reads the stored value, draws the control,
	/// applies any keyboard toggle or step, wraps or clamps the result, then writes it back.
	/// PlayerPrefs stays the source of truth between passes.
	/// </summary>
	public virtual void OptionsWindowRight()
	{
		if (this.menuState == MenuState.options)
		{
			string fullScreenText = string.Empty;
			// The fullscreen toggle starts from the real screen state each pass, and its result is
			// applied to Screen.fullScreen right away. It is never stored in PlayerPrefs.
			if (Screen.fullScreen)
			{
				this.fullScreen = true;
				fullScreenText = "FULL SCREEN ENABLED";
			}
			else
			{
				this.fullScreen = false;
				fullScreenText = "FULL SCREEN OFF";
			}
			GUI.SetNextControlName(this.optionsNames[0]);
			this.fullScreen = GUI.Toggle(new Rect(this.whiteSpace, 4 * this.whiteSpace, 30, this.whiteSpace), this.fullScreen, fullScreenText);
			if (this.KeyboardSelection(this.optionsNames[0]))
			{
				this.fullScreen = !this.fullScreen;
			}
			if (this.fullScreen)
			{
				Screen.fullScreen = true;
			}
			else
			{
				Screen.fullScreen = false;
			}
			string vsyncText = string.Empty;
			// The toggle's starting state comes from the stored "vsync" value, not from useVsync,
			// so an external change such as the reset button shows up on the next pass.
			if (PlayerPrefs.GetInt("vsync", 0) == 0)
			{
				this.useVsync = false;
				vsyncText = "V-SYNC OFF";
			}
			else
			{
				this.useVsync = true;
				vsyncText = "V-SYNC ENABLED";
			}
			GUI.SetNextControlName(this.optionsNames[1]);
			this.useVsync = GUI.Toggle(new Rect(this.whiteSpace, 6 * this.whiteSpace, 30, this.whiteSpace), this.useVsync, vsyncText);
			if (this.KeyboardSelection(this.optionsNames[1]))
			{
				this.useVsync = !this.useVsync;
				this.index = 1;
			}
			if (this.useVsync)
			{
				QualitySettings.vSyncCount = 1;
				PlayerPrefs.SetInt("vsync", 1);
			}
			else
			{
				QualitySettings.vSyncCount = 0;
				PlayerPrefs.SetInt("vsync", 0);
			}
			string shadowsText = string.Empty;
			if (PlayerPrefs.GetInt("shadows", 0) == 0)
			{
				this.useShadows = false;
				shadowsText = "SHADOWS OFF";
			}
			else
			{
				this.useShadows = true;
				shadowsText = "SHADOWS ENABLED";
			}
			GUI.SetNextControlName(this.optionsNames[2]);
			this.useShadows = GUI.Toggle(new Rect(this.whiteSpace, 8 * this.whiteSpace, 30, this.whiteSpace), this.useShadows, shadowsText);
			if (this.KeyboardSelection(this.optionsNames[2]))
			{
				this.useShadows = !this.useShadows;
				this.index = 2;
			}
			if (this.useShadows) PlayerPrefs.SetInt("shadows", 1); else PlayerPrefs.SetInt("shadows", 0);
			GUI.Label(new Rect(this.whiteSpace, 10 * this.whiteSpace, 80, this.buttonSlim), "CURSOR SENSITIVITY");
			this.cursorSensitivity = PlayerPrefs.GetFloat("MouseSensitivity", 0.017f);
			GUI.SetNextControlName(this.optionsNames[3]);
			// Slider range is 0.005 to 0.035. A keyboard action adds 0.005, and releasing space on
			// the focused slider adds 0.0025.
			this.cursorSensitivity = GUI.HorizontalSlider(new Rect(this.whiteSpace, 12 * this.whiteSpace, 80, this.whiteSpace), this.cursorSensitivity, 0.005f, 0.035f);
			if (this.KeyboardSelection(this.optionsNames[3]))
			{
				this.cursorSensitivity += 0.005f;
			}
			else if (this.indexString == this.optionsNames[3] && Input.GetKeyUp("space"))
			{
				this.cursorSensitivity += 0.0025f;
			}
			// A keyboard step past the top wraps to the bottom: 0.035 + 0.005 = 0.04 becomes 0.005.
			if (!(this.cursorSensitivity <= 0.035f))
			{
				this.cursorSensitivity = 0.005f;
			}
			PlayerPrefs.SetFloat("MouseSensitivity", this.cursorSensitivity);
			GUI.Label(new Rect(this.whiteSpace + 100, 10 * this.whiteSpace, 80, this.buttonSlim), "SOUND VOLUME");
			this.soundLevel = PlayerPrefs.GetFloat("soundLevel", 1f);
			GUI.SetNextControlName(this.optionsNames[4]);
			// A keyboard action adds 0.2 and a space release adds 0.1. The checks below then wrap
			// or clamp the result.
			this.soundLevel = GUI.HorizontalSlider(new Rect(this.whiteSpace + 100, 12 * this.whiteSpace, 80, this.whiteSpace), this.soundLevel, 0.01f, 1f);
			if (this.KeyboardSelection(this.optionsNames[4]))
			{
				this.soundLevel += 0.2f;
			}
			else if (this.indexString == this.optionsNames[4] && Input.GetKeyUp("space"))
			{
				this.soundLevel += 0.1f;
			}
			// Above 1.01 wraps to the minimum and (1, 1.01] clamps to 1. For example, 0.9 + 0.2 =
			// 1.1 becomes 0.01, while 0.905 + 0.1 = 1.005 becomes 1.
			if (!(this.soundLevel <= 1.01f))
			{
				this.soundLevel = 0.01f;
			}
			else if (!(this.soundLevel <= 1f))
			{
				this.soundLevel = 1f;
			}
			PlayerPrefs.SetFloat("soundLevel", this.soundLevel);
			GUI.Label(new Rect(this.whiteSpace + 200, 10 * this.whiteSpace, 80, this.buttonSlim), "MUSIC VOLUME");
			this.musicLevel = PlayerPrefs.GetFloat("musicLevel", 1f);
			GUI.SetNextControlName(this.optionsNames[5]);
			this.musicLevel = GUI.HorizontalSlider(new Rect(this.whiteSpace + 200, 12 * this.whiteSpace, 80, this.whiteSpace), this.musicLevel, 0.01f, 1f);
			// The volume is applied from the slider value before the keyboard step. A step
			// therefore reaches the AudioSource on the next pass, once the stored value is
			// re-read.
			this.musicAS.volume = this.baseMusicVolume * this.musicLevel;
			if (this.KeyboardSelection(this.optionsNames[5]))
			{
				this.musicLevel += 0.2f;
			}
			else if (this.indexString == this.optionsNames[5] && Input.GetKeyUp("space"))
			{
				this.musicLevel += 0.1f;
			}
			// Same wrap and clamp as the sound level: above 1.01 goes to 0.01, and just over 1
			// becomes 1.
			if (!(this.musicLevel <= 1.01f))
			{
				this.musicLevel = 0.01f;
			}
			else if (!(this.musicLevel <= 1f))
			{
				this.musicLevel = 1f;
			}
			PlayerPrefs.SetFloat("musicLevel", this.musicLevel);
			if (this.deleting == 0)
			{
				GUI.SetNextControlName(this.optionsNames[6]);
				if (GUI.Button(new Rect(this.whiteSpace, 14 * this.whiteSpace, this.buttonLength, this.buttonSlim), "DELETE SAVED STATES") || this.KeyboardSelection(this.optionsNames[6]))
				{
					this.deleting = 1;
				}
			}
			else if (this.deleting == 1)
			{
				GUI.Label(new Rect(this.whiteSpace, 14 * this.whiteSpace, this.buttonLength, this.buttonSlim), "CONFIRM DELETION ?");
				GUI.SetNextControlName(this.optionsNames[7]);
				if (GUI.Button(new Rect(this.whiteSpace, 17 * this.whiteSpace, this.buttonHalfLength, this.buttonSlim), "DELETE") || this.KeyboardSelection(this.optionsNames[7]))
				{
					// DeleteAll clears every stored key, settings included, and then
					// GetAvailableSeasons.SetPlayerPrefsSeasons is called. The two flags are set
					// to match the cleared vsync and shadows keys, and GalaxySeed is gone, so
					// Continue disappears.
					PlayerPrefs.DeleteAll();
					this.getAvailableSeasons.SetPlayerPrefsSeasons();
					this.useVsync = false;
					this.useShadows = false;
					this.deleting = 2;
				}
				GUI.SetNextControlName(this.optionsNames[8]);
				if (GUI.Button(new Rect(2 * this.whiteSpace + this.buttonHalfLength, 17 * this.whiteSpace, 3 * this.whiteSpace + this.buttonHalfLength, this.buttonSlim), "NO!") || this.KeyboardSelection(this.optionsNames[8]))
				{
					this.deleting = 0;
				}
			}
			else if (this.deleting == 2)
			{
				// State 2 stays until the main menu resets deleting to 0, so only one deletion can
				// happen per visit to Options.
				GUI.Label(new Rect(this.whiteSpace, 14 * this.whiteSpace, this.buttonLength, this.buttonSlim), "SAVE STATES DELETED");
			}
		}
		// BACK is outside the menuState check, so it is drawn even on a pass where the state has
		// just changed.
		GUI.SetNextControlName(this.optionsNames[9]);
		if (GUI.Button(new Rect(this.whiteSpace, 400 + this.whiteSpace, this.buttonHalfLength, this.buttonSlim), "BACK") || this.KeyboardSelection(this.optionsNames[9]) || this.back)
		{
			this.menuState = MenuState.mainmenu;
			if (this.keyboardControls)
			{
				GUI.FocusControl(this.mainMenuNames[0]);
				this.index = 0;
			}
		}
	}
	
	public virtual void NewGameWindowLeft()
	{
		// Default explanatory text while the settings panel is hidden. Once the panel is open,
		// NewGameWindowRight writes startText.
		if (!this.showNewGameSettings)
		{
			this.startText = "During the game, Star Systems will be named by you and players from all over the World. " + "You will only be able to name stars while you are online.";
		}
		GUI.TextArea(new Rect(this.whiteSpace, this.logoSpace + this.whiteSpace, this.buttonLength, this.textThick), this.startText);
		GUI.SetNextControlName(this.newGameNames[8]);
		if (GUI.Button(new Rect(this.whiteSpace, 400 + this.whiteSpace, this.buttonLength, this.buttonSlim), "TERMS AND CONDITIONS OF USE") || this.KeyboardSelection(this.newGameNames[8]))
		{
			if (Screen.fullScreen)
			{
				this.visitingLink = true;
				this.sWidth = Screen.width;
				this.sHeight = Screen.height;
				Screen.fullScreen = false;
			}
			Application.OpenURL("http://www.game-site.example/tacou_mmep.html");
		}
	}
	
	/// <summary>
	/// The settings panel draws the private toggle, the seed field, the online-maps toggle and the
	/// season picker. START, the settings button and BACK are always drawn.
	/// </summary>
	public virtual void NewGameWindowRight()
	{
		if (this.showNewGameSettings)
		{
			string seasonText;
			GUI.SetNextControlName(this.newGameNames[5]);
			this.playWithFriends = GUI.Toggle(new Rect(this.whiteSpace, 18 * this.whiteSpace, 30, this.whiteSpace), this.playWithFriends, "PRIVATE GAME");
			// Toggling by keyboard also resets the season to 1. A mouse click does not, but the
			// fromPlayWithFriends branch below resets it when private is turned off.
			if (this.KeyboardSelection(this.newGameNames[5]))
			{
				this.playWithFriends = !this.playWithFriends;
				this.selectedSeason = 1;
			}
			if (this.playWithFriends)
			{
				// The seed text round-trips through the "CustomSeed" key each pass, with at most
				// 16 characters. If nothing is stored, the placeholder text itself becomes the
				// seed text.
				this.seedString = PlayerPrefs.GetString("CustomSeed", "TYPE GALAXY SEED");
				GUI.SetNextControlName(this.newGameNames[6]);
				this.seedString = GUI.TextField(new Rect(10 * this.whiteSpace, 18 * this.whiteSpace, 5 * this.whiteSpace, this.buttonSlim), this.seedString, 16);
				PlayerPrefs.SetString("CustomSeed", this.seedString);
				this.fromPlayWithFriends = true;
			}
			else if (this.fromPlayWithFriends)
			{
				this.fromPlayWithFriends = false;
				this.selectedSeason = 1;
			}
			seasonText = "Season " + this.selectedSeason.ToString();
			GUI.SetNextControlName(this.newGameNames[2]);
			this.useOnlineGalaxies = GUI.Toggle(new Rect(this.whiteSpace, 12 * this.whiteSpace, 30, this.whiteSpace), this.useOnlineGalaxies, "USE ONLINE GALAXY MAPS");
			if (this.KeyboardSelection(this.newGameNames[2]))
			{
				this.useOnlineGalaxies = !this.useOnlineGalaxies;
			}
			if (!this.playWithFriends)
			{
				this.startText = "If you choose to play with Online Galaxy Maps, the Star Systems will be named by you and players from all over the World. " + "You will only be able to name stars while you are online. " + "Playing without Online Galaxy Maps will let you save names for Star Systems locally. " + "You can't switch to playing with or without Online Galaxy Maps once you start your game.";
				// ">" appears only when a seed for the next season is stored under "Season" + (n +
				// 1). Otherwise season 1 is labelled "First Season" and any later season
				// "Latest*".
				if (PlayerPrefs.GetString("Season" + (this.selectedSeason + 1).ToString()) != string.Empty)
				{
					GUI.SetNextControlName(this.newGameNames[4]);
					if (GUI.Button(new Rect(5 * this.whiteSpace + this.buttonHalfLength, 14 * this.whiteSpace, this.buttonHalfLength, this.buttonSlim), ">") || this.KeyboardSelection(this.newGameNames[4]))
					{
						this.selectedSeason++;
					}
				}
				else if (this.selectedSeason == 1)
				{
					seasonText = "First Season";
				}
				else
				{
					seasonText = "Latest*";
					GUI.Label(new Rect(this.whiteSpace, 12 * this.whiteSpace + this.buttonThick, this.buttonLength, this.buttonSlim), "* 'Latest' Season recommended for newcomers");
				}
				// Appends the completion string for this season, minus its last character,
				// followed by "%". This needs seasonCompletion to hold at least selectedSeason
				// entries, each of them non-empty.
				if (this.useOnlineGalaxies && !object.ReferenceEquals(GetAvailableSeasons.seasonCompletion, null))
				{
					string completion = GetAvailableSeasons.seasonCompletion[this.selectedSeason - 1];
					string completionText = "\n" + completion.Substring(0, completion.Length - 1) + "%";
					seasonText = seasonText + completionText;
				}
			}
			else
			{
				seasonText = "Season " + this.selectedSeason.ToString() + "*";
				this.startText = "If you choose to play with Online Galaxy Maps, the Star Systems will be named by you and your friends. " + "You will only be able to name stars while you are online. " + "Playing without Online Galaxy Maps will let you save names for Star Systems locally. " + "You can't switch to playing with or without Online Galaxy Maps once you start your game.";
				GUI.Label(new Rect(this.whiteSpace, 12 * this.whiteSpace + this.buttonThick, this.buttonLength, this.buttonSlim), "* Private seasons based on the custom galaxy seed");
				// Private games use numbered seasons capped at 10, since ">" is hidden from 10
				// upward.
				if (this.selectedSeason < 10)
				{
					GUI.SetNextControlName(this.newGameNames[4]);
					if (GUI.Button(new Rect(5 * this.whiteSpace + this.buttonHalfLength, 14 * this.whiteSpace, this.buttonHalfLength, this.buttonSlim), ">") || this.KeyboardSelection(this.newGameNames[4]))
					{
						this.selectedSeason++;
					}
				}
			}
			// "<" appears only above season 1, so selectedSeason never goes below 1 through this
			// picker.
			if (this.selectedSeason > 1)
			{
				GUI.SetNextControlName(this.newGameNames[3]);
				if (GUI.Button(new Rect(this.whiteSpace, 14 * this.whiteSpace, this.buttonHalfLength, this.buttonSlim), "<") || this.KeyboardSelection(this.newGameNames[3]))
				{
					this.selectedSeason--;
				}
			}
			GUI.Label(new Rect(this.whiteSpace + this.buttonHalfLength, 14 * this.whiteSpace, 4 * this.whiteSpace, this.buttonSlim), seasonText);
		}
		GUI.SetNextControlName(this.newGameNames[0]);
		if (GUI.Button(new Rect(this.whiteSpace, 4 * this.whiteSpace, this.buttonLength, this.buttonThick), "START NEW GAME") || this.KeyboardSelection(this.newGameNames[0]))
		{
			// A public game takes its seed from the stored "Season" + n key, falling back to the
			// literal default when the key is missing.
			string galaxySeed = PlayerPrefs.GetString("Season" + this.selectedSeason.ToString(), "000022");
			if (!this.playWithFriends)
			{
				PlayerPrefs.SetString("GalaxySeed", galaxySeed);
				PlayerPrefs.SetString("Season", this.selectedSeason.ToString());
			}
			else
			{
				// customSeed built in Update always has six digits, so the "000000" format leaves
				// it unchanged. Season "0" marks a private game.
				PlayerPrefs.SetString("GalaxySeed", this.customSeed.ToString("000000"));
				PlayerPrefs.SetString("Season", "0");
			}
			// Starting a game clears the stored progress keys. The visited and named star lists
			// become one-element arrays holding -1.
			PlayerPrefs.SetInt("Stage", 0);
			if (this.useOnlineGalaxies)
			{
				PlayerPrefs.SetString("GalaxyMaps", "online");
			}
			else
			{
				PlayerPrefs.SetString("GalaxyMaps", string.Empty);
			}
			PlayerPrefs.SetInt("SIDEA", 0);
			PlayerPrefs.SetInt("SIDEB", 0);
			PlayerPrefs.SetInt("sounds", 0);
			PlayerPrefs.SetInt("musics", 0);
			PlayerPrefs.SetString("exitLid", string.Empty);
			PlayerPrefs.SetString("ppos", "noPositionSaved");
			PlayerPrefs.SetString("FuelUnits", string.Empty);
			PlayerPrefsX.SetIntArray("VisitedStars", new int[]
			{
				-1
			});
			PlayerPrefsX.SetIntArray("NamedStars", new int[]
			{
				-1
			});
			PlayerPrefs.SetInt("OBS", 0);
			// Static flags shared with other scenes are reset before loading, so the message scene
			// starts with first-game state.
			PlanetData.backFromSideB = false;
			PlanetData.backFromSideA = false;
			SystemOn.systemIsOn = false;
			MessageLoadLevel.messageType = MessageEnum.firstMessage;
			this.StartCoroutine(this.LoadLevel("MESSAGE"));
		}
		GUI.SetNextControlName(this.newGameNames[1]);
		// Once the panel is open, the settings button becomes a plain label. Update skips index 1
		// because the label cannot be selected.
		if (!this.showNewGameSettings)
		{
			if (GUI.Button(new Rect(this.whiteSpace, 5 * this.whiteSpace + this.buttonThick, this.buttonLength, this.buttonSlim), "NEW GAME SETTINGS") || this.KeyboardSelection(this.newGameNames[1]))
			{
				this.showNewGameSettings = true;
			}
		}
		else
		{
			GUI.Label(new Rect(this.whiteSpace, 5 * this.whiteSpace + this.buttonThick, this.buttonLength, this.buttonSlim), "NEW GAME SETTINGS");
		}
		GUI.SetNextControlName(this.newGameNames[7]);
		if (GUI.Button(new Rect(this.whiteSpace, 400 + this.whiteSpace, this.buttonHalfLength, this.buttonSlim), "BACK") || this.KeyboardSelection(this.newGameNames[7]) || this.back)
		{
			this.menuState = MenuState.mainmenu;
			if (this.keyboardControls)
			{
				GUI.FocusControl(this.mainMenuNames[0]);
				this.index = 0;
			}
		}
	}
	
	/// <summary>
	/// Restores fullscreen after link visits, computes customSeed, scrolls the credits, samples the
	/// menu flags, turns directional input into index steps, then remaps index for the current menu
	/// and hidden controls.
	/// </summary>
	public virtual void Update()
	{
		// The first left click after returning from the browser in windowed mode restores the
		// saved resolution in fullscreen.
		if (InputManager.IsMouseButtonLeftDown() && this.visitingLink && !Screen.fullScreen)
		{
			this.visitingLink = false;
			Screen.SetResolution(this.sWidth, this.sHeight, true);
		}
		if (this.playWithFriends)
		{
			string season = this.selectedSeason.ToString("0");
			// Builds a six-digit number: "9", then digits 2 to 5 of the zero-padded absolute hash,
			// then the last digit of the season. For example, a hash of 1234567 in season 3 gives
			// "9" + "3456" + "3" = 934563.
			this.customSeed = UnityBuiltins.parseInt("9" + Mathf.Abs(this.seedString.GetHashCode()).ToString("000000").Substring(2, 4) + season.Substring(season.Length - 1, 1));
		}
		if (this.menuState == MenuState.credits)
		{
			// The credits creep down at 10 pixels per second, and the interaction axis scrolls
			// them at 500 pixels per second per unit, with positive input moving up.
			this.scrollPosition.y = this.scrollPosition.y + (10 * Time.deltaTime + -500 * InputManager.GetInteractionY() * Time.deltaTime);
		}
		if (InputManager.IsMenuAction())
		{
			this.action = true;
			Debug.Log("Action!");
		}
		else
		{
			this.action = false;
		}
		if (InputManager.IsMenuBack())
		{
			this.back = true;
		}
		else
		{
			this.back = false;
		}
		bool up = InputManager.IsUp();
		bool down = InputManager.IsDown();
		bool right = InputManager.IsRight();
		bool left = InputManager.IsLeft();
		bool step = false;
		// Any directional input switches to keyboard mode and hides and locks the cursor. Entering
		// that mode from mouse mode starts the selection at index 0.
		if (InputManager.IsMovingDirection())
		{
			Screen.showCursor = false;
			Screen.lockCursor = true;
			if (!this.keyboardControls)
			{
				this.index = 0;
			}
			this.keyboardControls = true;
			this.t -= Time.deltaTime;
			if (this.t < 0)
			{
				step = true;
				this.t = 0.3f;
			}
		}
		else
		{
			this.t = 0;
		}
		// Only up and down change index here. Left and right just leave step set; each menu's
		// map below uses it for sideways jumps and clears it once used, so one step makes at most
		// one jump.
		if (step)
		{
			// Every new step clears season1, so it only suppresses the index-4 rule within the
			// frame that set it.
			this.season1 = false;
			step = false;
			if (up)
			{
				this.index--;
			}
			if (down)
			{
				this.index++;
			}
			if (left)
			{
				step = true;
			}
			if (right)
			{
				step = true;
			}
		}
		if (this.menuState == MenuState.mainmenu)
		{
			// Clamp to the six main-menu entries. Down past QUIT stops at 5, and up past the top
			// stops at 0.
			if (this.index < 0)
			{
				this.index = 0;
			}
			if (this.index > this.mainMenuNames.Length - 1)
			{
				this.index = this.mainMenuNames.Length - 1;
			}
			// With no saved game, the Continue button is absent, so index 0 is moved to 1.
			if (PlayerPrefs.GetString("GalaxySeed") == string.Empty && this.index == 0)
			{
				this.index = 1;
			}
			// QUIT (4) and news (5) share the bottom row in different windows. Left from QUIT goes
			// to news and right from news goes back, each using up the step.
			if (this.index == 4)
			{
				if (left)
				{
					if (step)
					{
						this.index = 5;
						step = false;
					}
				}
			}
			if (this.index == 5)
			{
				if (right)
				{
					if (step)
					{
						this.index = 4;
						step = false;
					}
				}
			}
			this.indexString = this.mainMenuNames[this.index];
		}
		else if (this.menuState == MenuState.credits)
		{
			// Credits has two controls: left from BACK (0) goes to the website button (1), and
			// right goes back.
			if (this.index < 0)
			{
				this.index = 0;
			}
			if (this.index > this.creditsNames.Length - 1)
			{
				this.index = this.creditsNames.Length - 1;
			}
			if (this.index == 0)
			{
				if (left)
				{
					if (step)
					{
						this.index = 1;
						step = false;
					}
				}
			}
			if (this.index == 1)
			{
				if (right)
				{
					if (step)
					{
						this.index = 0;
						step = false;
					}
				}
			}
			this.indexString = this.creditsNames[this.index];
		}
		else if (this.menuState == MenuState.options)
		{
			if (this.index < 0)
			{
				this.index = 0;
			}
			if (this.index > this.optionsNames.Length - 1)
			{
				this.index = this.optionsNames.Length - 1;
			}
			// While confirmation is shown, the hidden delete button (6) is skipped to DELETE (7),
			// or to the sliders (3) when moving up. NO! (8) leads down to BACK and up to DELETE.
			if (this.deleting == 1)
			{
				if (this.index == 6)
				{
					this.index = 7;
					if (up)
					{
						this.index = 3;
					}
				}
				else if (this.index == 7)
				{
					if (right)
					{
						if (step)
						{
							this.index = 8;
							step = false;
						}
					}
				}
				else if (this.index == 8)
				{
					if (left)
					{
						if (step)
						{
							this.index = 7;
							step = false;
						}
					}
					if (down)
					{
						this.index = 9;
					}
					if (up)
					{
						this.index = 7;
					}
				}
			}
			// After deletion, 6 to 8 are all hidden, so the index goes to BACK (9), or to 3 when
			// moving up.
			if (this.deleting == 2)
			{
				if (this.index == 6 || this.index == 7 || this.index == 8)
				{
					this.index = 9;
					if (up)
					{
						this.index = 3;
					}
				}
			}
			// Before confirmation, 7 and 8 are hidden, so moving down lands on BACK and moving up
			// lands on the delete button.
			if (this.deleting == 0)
			{
				if (this.index == 7 || this.index == 8)
				{
					this.index = 9;
					if (up)
					{
						this.index = 6;
					}
				}
			}
			// The three sliders, 3 to 5, form one row. Sideways steps move along it, down from the
			// middle slider reaches delete (6), and up from the music slider returns to 3.
			if (this.index == 3)
			{
				if (right)
				{
					if (step)
					{
						this.index = 4;
						step = false;
					}
				}
			}
			else if (this.index == 4)
			{
				if (down)
				{
					this.index = 6;
				}
				if (left)
				{
					if (step)
					{
						this.index = 3;
						step = false;
					}
				}
				if (right)
				{
					if (step)
					{
						this.index = 5;
						step = false;
					}
				}
			}
			else if (this.index == 5)
			{
				if (up)
				{
					this.index = 3;
				}
				if (left)
				{
					if (step)
					{
						this.index = 4;
						step = false;
					}
				}
			}
			// RESET (10) and BACK (9) share the bottom row in different windows. Right from RESET
			// goes to BACK, and left from BACK goes to RESET.
			if (this.index == 10)
			{
				if (right)
				{
					if (step)
					{
						this.index = 9;
						step = false;
					}
				}
			}
			else if (this.index == 9)
			{
				if (left)
				{
					if (step)
					{
						this.index = 10;
						step = false;
					}
				}
			}
			this.indexString = this.optionsNames[this.index];
		}
		else if (this.menuState == MenuState.start)
		{
			if (this.index < 0)
			{
				this.index = 0;
			}
			if (this.index > this.newGameNames.Length - 1)
			{
				this.index = this.newGameNames.Length - 1;
			}
			// With the panel open, the settings label (1) can't be selected, so the index goes to
			// 2, or to START (0) when moving up.
			if (this.showNewGameSettings)
			{
				if (this.index == 1)
				{
					this.index = 2;
					if (up)
					{
						this.index = 0;
					}
				}
			}
			// With the panel closed, indices 2 to 6 are hidden. Moving down from 1 lands on BACK
			// (7), and moving up from 7 lands on 1.
			if (!this.showNewGameSettings)
			{
				if (this.index > 1)
				{
					if (this.index < 7)
					{
						this.index = 7;
						if (up)
						{
							this.index = 1;
						}
					}
				}
			}
			// The seed field (6) exists only in private games. Otherwise the index skips to BACK,
			// or to the private toggle (5) when moving up.
			if (!this.playWithFriends)
			{
				if (this.index == 6)
				{
					this.index = 7;
					if (up)
					{
						this.index = 5;
					}
				}
			}
			// With no stored seed for the next season, ">" (4) is hidden, so the index falls back
			// to "<" (3), or to the private toggle when moving down.
			if (!this.playWithFriends)
			{
				if (PlayerPrefs.GetString("Season" + (this.selectedSeason + 1).ToString()) == string.Empty)
				{
					if (this.index == 4)
					{
						this.index = 3;
						if (down)
						{
							this.index = 5;
						}
					}
				}
			}
			// Private seasons above 9 hide ">" as well, so the same fallback applies.
			if (this.playWithFriends)
			{
				if (this.selectedSeason > 9)
				{
					if (this.index == 4)
					{
						this.index = 3;
						if (down)
						{
							this.index = 5;
						}
					}
				}
			}
			// In season 1, "<" (3) is hidden, so the index goes to ">" (4), or to 2 when moving
			// up. Moving down sets season1, so the index-4 rule below doesn't carry on to 5 in the
			// same frame.
			if (this.selectedSeason < 2)
			{
				if (this.index == 3)
				{
					this.index = 4;
					if (up)
					{
						this.index = 2;
					}
					if (down)
					{
						this.season1 = true;
						this.index = 4;
					}
				}
			}
			// In public season 1 with no next season, both arrows are hidden, so moving up lands
			// on the online toggle (2) and moving down lands on the private toggle (5).
			if (!this.playWithFriends)
			{
				if (this.selectedSeason < 2)
				{
					if (PlayerPrefs.GetString("Season" + (this.selectedSeason + 1).ToString()) == string.Empty)
					{
						if (this.index == 3 || this.index == 4)
						{
							if (up)
							{
								this.index = 2;
							}
							if (down)
							{
								this.index = 5;
							}
						}
					}
				}
			}
			// These sideways pairs (5 and 6, 3 and 4, 7 and 8) react to held direction flags
			// without waiting for a step, so the change happens on the first frame of the press.
			if (this.index == 6)
			{
				if (down)
				{
					this.index = 7;
				}
				if (up)
				{
					this.index = 5;
				}
				if (left)
				{
					this.index = 5;
				}
			}
			else if (this.index == 5)
			{
				if (right)
				{
					this.index = 6;
				}
			}
			else if (this.index == 3)
			{
				if (right)
				{
					this.index = 4;
				}
			}
			else if (this.index == 4)
			{
				if (left)
				{
					this.index = 3;
				}
				if (up)
				{
					if (this.selectedSeason > 1)
					{
						this.index = 3;
					}
				}
				if (down)
				{
					if (!this.season1)
					{
						this.index = 5;
					}
				}
			}
			else if (this.index == 7)
			{
				if (left)
				{
					this.index = 8;
				}
			}
			else if (this.index == 8)
			{
				if (right)
				{
					this.index = 7;
				}
			}
			this.indexString = this.newGameNames[this.index];
		}
		// Any mouse movement returns to mouse mode. The cursor is shown and unlocked, and OnGUI
		// stops forcing focus.
		if (Input.GetAxis("MouseX") != 0 || Input.GetAxis("MouseY") != 0)
		{
			this.keyboardControls = false;
			Screen.showCursor = true;
			Screen.lockCursor = false;
		}
	}
	
	/// <summary>
	/// Starts the fade and pauses all audio, waits one second so the fade can play, then loads the
	/// scene asynchronously. It is started as a coroutine by Continue and Start New Game.
	/// </summary>
	public virtual IEnumerator LoadLevel(string level)
	{
		this.fade.fadeOut();
		AudioListener.pause = true;
		yield return new WaitForSeconds(1f);
		Application.LoadLevelAsync(level);
	}
	
	/// <summary>
	/// Returns true only when mName is the keyboard-selected control and an action is pending, and
	/// it clears the action when it returns true. OnGUI runs for several events per frame, so
	/// clearing the flag stops one action from firing on both the layout and the repaint pass.
	/// </summary>
	public virtual bool KeyboardSelection(string mName)
	{
		int selected;
		if (this.indexString == mName)
		{
			if (this.action)
			{
				this.action = false;
				selected = 1;
			}
			else
			{
				selected = 0;
			}
		}
		else
		{
			selected = 0;
		}
		return selected != 0;
	}
	
	public virtual void Main()
	{
	}
}
