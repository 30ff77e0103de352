/*
 * Shows a story message with a typewriter effect, picked once in Start from the static
 * messageType, then loads a scene after waitTime seconds or on a key or action press once half
 * that time has passed. For endSideB it plays credits music instead, and Update types each credits
 * entry in turn, holding each for a time based on its length; after the last entry SideBComplete
 * clears credits mode, writes progress and schedules the load. TypeText and LoadLevel are
 * coroutines shared by both paths: stopTyping lets a newer TypeText cut off an older one, and the
 * loading flag lets only the first LoadLevel start a scene load.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MessageLoadLevel : MonoBehaviour {
	/// <summary>
	/// Every message and credits entry is typed into this text, and Awake sizes its font.
	/// </summary>
	public GUIText myGuiText;
	 /// <summary>
	 /// Delay before the automatic load; the input check in Update waits half of it. In credits
	 /// mode Update replaces it for each entry, which also changes that input delay.
	 /// </summary>
	 public float waitTime = 10.0f;
	 /// <summary>
	 /// Start picks entries by index (0, 1 and 3), so reordering changes which scene each message
	 /// leads to.
	 /// </summary>
	 private string[] levels = {"NAVIGATION","SIDEA","SIDEB", "MMEP_MENU", "SPLASH"};
	 /// <summary>
	 /// Start uses the entries at indexes 2 to 5, so their order matters.
	 /// </summary>
	 private string[] messages = {"BETA MESSAGE 1","BETA MESSAGE 2", "I have a terrible headache.\nThe bridge must be a miscalculation of the Boatswain.\nDespite my growing comprehension of her work, every configuration on compatible planets" + "\nseems like a random model grafted onto a problem that is too complex." + "\n\nI can only hope that things will be different when I reach the anomaly.", "Dedicated to all space travelers", "I am slowly learning to travel in space.\nTime is a meaningless variable that slips through my fingers." + "\nStopping requires a lot of energy while moving feels almost like staying still." + "\n\nBreathing is hard inside this machine.\nI need to stay calm.", "I have found it.\nI know what to do." + "\nMy work will soon be over."};
	 /// <summary>
	 /// Time.time when Start ran; Update measures the input delay from it.
	 /// </summary>
	 private float timer;
	
	/// <summary>
	/// Scene name passed to LoadLevelAsync; Start replaces the empty default for the four handled
	/// message types.
	/// </summary>
	public string level = "";
	public string text;
	public float letterPause = 0.03f;
	/// <summary>
	/// Static, so it keeps its value across scene loads and must be set before this scene starts,
	/// because Start reads it only once.
	/// </summary>
	[System.NonSerialized]
	static public MessageEnum messageType;
	/// <summary>
	/// With this single character, RandomLetter always returns a space, so the trailing cursor
	/// added by TypeText is blank.
	/// </summary>
	[System.NonSerialized]
	static string letters = " ";
	
	/// <summary>
	/// Set in Start for endSideB; it switches Update into credits stepping, and SideBComplete
	/// clears it.
	/// </summary>
	public bool playCredits = false;
	public AudioSource creditsMusic;
	/// <summary>
	/// Each entry is typed as one screen, and its length sets how long it stays up.
	/// </summary>
	string[] credits = {"\nMIRROR MOON EP   "
	, "\na game by   " + "\n SANTA ZALRATO  ", "\n ALAN FORSTE ", "\n BRUNO KELLAN ", "\n CARL DEMPTON "
	, "\nconcept art   " + "\n DARIA VOLSK "
	, "\nextra code   " + "\n THE LANTERN  " 
	
	, "\nextra copy   " + "\n EVAN TROSK " + "\n FIONA MERRET " + "\n GRETA OLLAND " 
	, "\nsound design   " + "\n HUGO BRANTLEY " + "\n IVAN CORREL " 
	, "\nsoundtrack   "
	, "\n JONAS WEBBE " + "\n   \"Leukothea\"" + "\n   \"Into the Silence\"" + "\n   \"The Swarm\"" + "\n   \"The Signal\"" + "\n   \"Eunomia\"" + "\n   \"Fightback\"" + "\n   \"Skin Zone\"" + "\n   \"Serenesis\"" + "\n   \"Nectaris\"" + "\n   \"The Paradox System\""
	, "\n KARL T. MOORFIELD " + "\n   \"ChoirBot Output L\""
	, "\n LEON VARDE " + "\n   \"Day 29\"" + "\n   \"Day 56, Dawn\"" + "\n   \"Day 63, Dawn\"" + "\n   \"Day 85\""
	, "\n HUGO BRANTLEY " + "\n   \"Ambview\"" + "\n   \"Eden\"" + "\n   \"Navigate\"" + "\n   \"Noise from the High Bridge\""
	, "\n NORTH TIDE " + "\n   \"Drift\""
	, "\n IVAN CORREL " + "\n   \"The Message\""
	, "\n ORA PELLIN " + "\n   \"Planet 193\"" + "\n   \"Planet 432\"" + "\n   \"Planet 768\""
	
	, "\nextra graphic design   " + "\n PAUL ARNO DEVLIN " 
	
	, "\nindie cameos thanks to   " + "\n BLENDO GAMES  - \"Thirty Flights Of Loving\"" + "\n TALE OF TALES  - \"The Graveyard\", \"The Path\", \"Bientôt l'été\"" + "\n FRICTIONAL GAMES  - \"Amnesia: the Dark Descent\"" + "\n GALACTIC CAFE  - \"Stanley Parable\"" + "\n QUINN HALVERS  - \"At a Distance\"" + "\n RAY OSTLER & SAM TREVELL  - \"Proteus\"" + "\n THE CHINESE ROOM  - \"Dear Esther\"" + "\n PHOSPHIEND SYSTEMS  - \"FRACT\""
	, "\n CARDBOARD COMPUTER  - \"Kentucky Route Zero\"" + "\n DATATRAGEDY  - \"Memory Of A Broken Dimension\"" + "\n RADIATOR  - \"Zobeide\"" + "\n WOLFIRE  - \"Overgrowth\"" + "\n C. NYSTRAND & NIGHTCALLER  - \"Eleven\"" + "\n TOM ALDRIDGE  - \"Kachina\""
	, "\n VICTOR LOMAS & SAM TREVELL  - \"Panoramical\"" + "\n ORTHOGONAL GAMES  - \"The Novelist\"" + "\n NECROPHONE GAMES  - \"Jazzpunk\"" + "\n THE FULLBRIGHT COMPANY  - \"Gone Home\"" + "\n KESSLING STUDIO  - \"Drei\""
	
	, "\nwebsite design   " + "\n WALTER BRENN "
	, "\nspecial thanks to   " + "\n ADAM CROSLEY " + "\n BELA HORVATIN " + "\n CHRIS LANDON " + "\n RAY OSTLER " + "\n DEREK MOLLOY " + "\n ELLIS GARNER "
	, "\n FELIX DUNMORE " + "\n GINA PALMER " + "\n HENRY CALLOW " + "\n IAN PROSSER " + "\n JUNE WHITFORD " + "\n KLAUS BERGEN " + "\n LORENZO VASTI "
	, "\n MATTEO CALDERI " + "\n NINO SPERANTE  - Creator of \"Noctis\"" + "\n CASPER NYSTRAND " + "\n OTTO REINHALT " + "\n PAULA MORENTE " + "\n ROSA VENTILE " + "\n FIONA MERRET " + "\n SERGIO FALCHI "
	, "\n TOBIAS VERHAAG " + "\n UMBERTO LISSO " + "\n VALERIO SANDRI " + "\n TOM ALDRIDGE " + "\n AMEDEO CORTINI " + "\n CESARE MONTAL " + "\n DANIEL KORVEN " + "\n GIULIA, OTTAVIO E MARTA " + "\n ENZO TRAVANI "
	, "\n FRANK HOLLIS " + "\n GREYFIELD  " + "\n CHRIS LANDON " + "\n QUINN HALVERS " + "\n HARVEY QUILL " + "\n GRETA OLLAND " + "\n ISHA MERAND " + "\n JANIS OZOLTE " + "\n KOBUS VAN DEREN "
	, "\n LYLE PARKMAN " + "\n MIGUEL ARROYAN " + "\n NADIA KOVAR " + "\n OLIVIA STRAND " + "\n PETER MALLORY " + "\n VICTOR LOMAS " + "\n RUDI KESSLING "
	, "\n SIMON LAFARGE " + "\n TERESA VOLPI & ALBERTO FORSTE  " + "\n VINCE HARLOW " + "\n WES GALLAND " + "\n ADRIAN DESSO " + "\n BRUNELLO PIAVE " + "\n CARLO MENTANI " + "\n DEVON LU "
	, "\n ELENA MARISA, FAMIGLIA KELLAN " + "\n DOUBLE FINE  Productions" + "\n GLOBAL GAME JAM  Staff" + "\n INDIECADE  Staff" + "\n FANTASTIC ARCADE  Staff" + "\n INDEPENDENT GAMES FESTIVAL  Staff" + "\n OUYA  Inc."
	
	, "\nMOLENGO font by   " + "\n FABIEN MORTIER "
	, "\nExtra sounds by   " + "\n KARL T. MOORFIELD, QRV, GERRIT HOLSTAAN, ISLANDA M  " + "\n VOXTRA, BELMIRAN, HAROLD PINE, RONSTEEL  "
	, "\n © 2013 Santa Zalrato  "
	, "\nThank you for playing!   "
	};	
	/// <summary>
	/// Seconds since the current credits entry started; when it passes waitTime, the next entry is
	/// typed.
	/// </summary>
	float t;
	/// <summary>
	/// Index of the next credits entry; it stops at the last index and does not run past it.
	/// </summary>
	int creditsIndex;
	bool loading;

	// scale font based on resolution
	public void Awake () {
		// Font size follows screen height, so 1080 pixels gives 27.
		myGuiText.fontSize = Screen.height / 40;
	}
	
	public void Start () {
		switch (messageType) {
			case MessageEnum.firstMessage: text = messages[4]; level = levels[0]; break;
			case MessageEnum.endSideA: text = messages[2]; level = levels[0]; break;
			case MessageEnum.foundMM: text = messages[5]; level = levels[1]; break;
			// Credits mode skips AutoLoadLevel, so here the load only comes from SideBComplete.
			case MessageEnum.endSideB: text = messages[3]; level = levels[3]; playCredits = true; creditsMusic.Play(); break;
		}
		StartCoroutine(TypeText(text));
		timer = Time.time;
		if (!playCredits)
			StartCoroutine(AutoLoadLevel());
	}
	
	// Wait for a certain amount of time and then switch to the given level.
	public System.Collections.IEnumerator AutoLoadLevel () {
		// Wait for a little bit.
		yield return new WaitForSeconds(waitTime);
		
		MMSteamStats.StoreStats ();
		// Start the load of the level.
		StartCoroutine (LoadLevel (0));
	}

	public void Update () {
		// Keys and clicks are ignored until half of waitTime has passed since Start.
		if (Time.time - timer > waitTime / 2) {
			// Check for any key presses or mouse clicks.
	        if (Input.anyKeyDown || InputManager.IsActionButtonDown()) {
				// Outside credits, a press starts the load at once; repeated presses do nothing
				// more because of the loading flag.
				if (!playCredits) 
					StartCoroutine(LoadLevel(0));
				else {
					if(creditsIndex <= credits.Length - 1) { // if credits are not over go to next message
						myGuiText.text = string.Empty;
						// A value this large makes the credits block below pass its waitTime check
						// in this same Update call, so the next entry appears at once.
						t = 10000;
					}
					else { // if credits are over go to menu
						// The index stops at the last entry, so a key always shows the next one; once
						// the last is shown playCredits is cleared, and a key loads the level above
						// straight away rather than waiting for the scheduled load.
						AudioListener.pause = true;
						SideBComplete(0);
					}
				}
	        }
		}
		
		if (playCredits) {
			t += Time.deltaTime;
			if (t > waitTime) {
				// Integer division: a 40-character entry gives 3 + 2 = 5 seconds before the next
				// entry.
				waitTime = 3 + (credits[creditsIndex].Length / 16);
				// Credits type a little slower than the default 0.03 seconds per letter.
				letterPause = 0.04f;
				t = 0;
				StartCoroutine(TypeText(credits[creditsIndex]));
				// When the last entry starts, SideBComplete(waitTime) clears playCredits and
				// schedules the load for after that entry's display time.
				if(creditsIndex < credits.Length - 1)
					creditsIndex ++;
				else
					SideBComplete(waitTime);
			}
		}
    }
	
	//you completed side B
	public void SideBComplete (float t) {
		// With credits mode off, Update stops stepping entries, and a later key press takes the
		// plain LoadLevel(0) branch.
		playCredits = false;
		AudioListener.pause = true;
		
		PlayerPrefs.SetInt ("SIDEA", 8);
		MMSteamStats.UnlockAchievement (MMSteamStats.AchievementId.A11);
		MMSteamStats.StoreStats ();
		StartCoroutine (LoadLevel(t)); 
	}
	
	// Typewriter effect logic.
	public System.Collections.IEnumerator TypeText (string text) {
		// Setting the flag makes any TypeText that is already running quit at its next step;
		// waiting one letterPause gives it time to see the flag before it is cleared.
		stopTyping = true;
		yield return new WaitForSeconds(letterPause);
		stopTyping = false;
		
		myGuiText.text = string.Empty;
		int i = 0;
		char[] chars = text.ToCharArray();
		
		while (i < chars.Length) {
			if (stopTyping)
				yield break;
			// Each step drops the trailing random letter from the last step, adds the real
			// character, then adds a new random letter: typing "AB" shows "A?", then "AB?".
			if(myGuiText.text.Length > 0) {
				myGuiText.text = myGuiText.text.Substring(0, myGuiText.text.Length - 1);
				myGuiText.text += chars[i];
			}
			else {
				myGuiText.text += chars[i];
			}
			
			myGuiText.text += RandomLetter();
			yield return new WaitForSeconds(letterPause);
			i ++;
		}
		// Removes the last random letter, so "AB?" ends as "AB"; an empty text leaves nothing to
		// remove.
		if(myGuiText.text.Length > 0)
			myGuiText.text = myGuiText.text.Substring(0, myGuiText.text.Length - 1);
	}
	
	public static char RandomLetter() {
		return letters[UnityEngine.Random.Range(0, letters.Length)];
	}
	
	//auto load level wrapper
	public bool stopTyping = false;
	/// <summary>
	/// Waits the given seconds, then loads the scene named in level, once however many of these
	/// run; with an empty level name the load is not valid.
	/// </summary>
	public System.Collections.IEnumerator LoadLevel (float wait) {
		yield return new WaitForSeconds(wait);
		// The flag is never reset here, so only the first LoadLevel to get past its wait starts a
		// load.
		if (!loading) {
			loading = true;
			Application.LoadLevelAsync (level);
		}
	}
	
}
