/*
 * Runs a per-frame state machine that lets the player name the star they reached. It loads star
 * names (online through galaxyUpdates, or offline) and checks whether the reached star already has
 * a saved name. It takes up to six letters or digits through an off-screen GUI text field, then
 * either saves the name locally or pushes it and interprets the reply. currentState is static and
 * is also advanced by the ShowError coroutine. While editing, switches and selectors are turned
 * off and later restored, and WhiteCamera fades an overlay in and out.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (TextMesh))]
public class EditableTextMesh : MonoBehaviour
{
	/// <summary>
	/// Starts as a single bar; OnGUI pads it to six characters, so an untouched field reads "|
	/// ", which is the value checked on confirm.
	/// </summary>
	private string stringToEdit = "|";
		
	/// <summary>
	/// Set by OnGUI on a Return key press and cleared at the end of Update, so it counts for one
	/// Update only.
	/// </summary>
	private bool hitEnter = false;
	
	private string changedString = "none";
	
	public Selector selector;
	public bool editField = false;
	
	public MissionManager starSystem;
	public GalaxyUpdates galaxyUpdates;
	
	public TextMesh textVisualizer;
	
	public bool nameInputting = false;
	public bool nameChanged = false;
	
	public string errorText = "ERROR-";
	
	public bool inhibitInterface = false;
	
	public PlanetData planetData;
	private int textScreenButtonIndex = 2;
	
	public MonitorSwitches monitorSwitches;
    public SystemOn systemOn;
	public Color activeColor;
	public Color unactiveColor;
	public Selector[] allSelectors;
	/// <summary>
	/// Slots follow the monitor switches by index, and slot 5 holds the system switch.
	/// </summary>
	public bool[] switchesToTurnBackOn;
	
	public GUIText instructionsGUIText;
	
	static public CurrentState currentState;
	
	public string currentStateDebug = string.Empty;
	
	public Renderer textMonitor;
	
	public Material monitorMaterial;
	public Material activeMonitorMaterial;	
	public Material monitorBlackMaterial;
	
	public AudioSource errorSound;
	public AudioSource confirmNameSound;
	
	public Color specialTextColor;
	
	private string StarID  = string.Empty;
	private string StarName = string.Empty;
	
	public Camera gameCamera;
	public GameObject whiteWall;
	
	private Camera newCamera;
	private GameObject cameraObject;
	private GameObject wall;
    /// <summary>
    /// Fade length in seconds, used for both directions of WhiteCamera.
    /// </summary>
    private float fadeOutTime = 0.2f;
	
	// Use this for initialization
	public virtual void Start ()
	{
		currentState = CurrentState.textOff;
		textVisualizer = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
		
		// Six slots: one per monitor switch, plus slot 5 for the system switch, so the monitor
		// switches must number at most five to keep slot 5 separate.
		switchesToTurnBackOn = new bool[6];
	}
	
	public virtual void OnGUI ()
    {
		// Only ASCII letters, digits and a Return key-down pass; every other character is blanked
		// before the text field sees the event.
		var e = Event.current.character;
		if((e >= 'a' && e <= 'z') || (e >= 'A' && e <= 'Z') || (e >= '0' && e <= '9') || (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return))
		{
			if(Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return)
			{
				hitEnter = true;	
			}
		}
		else
		{
			Event.current.character = '\0';
		}
		
		GUI.SetNextControlName("starName");
		
		// The field sits at a negative y, outside the visible area, and accepts at most six
		// characters; the text is shown through textVisualizer instead.
		stringToEdit = GUI.TextField(new Rect(10, -100, 200, 20), stringToEdit, 6);
		
		// Pads with spaces to exactly six characters; for example, "AB" becomes "AB    ".
		while(stringToEdit.Length < 6)
		{
			stringToEdit = stringToEdit + " ";	
		}
		
		// Keyboard focus goes to the field only while editing, so typing changes the name in no
		// other state.
		if(currentState == CurrentState.textEditing)
		{
			GUI.FocusControl("starName");
		}
		else
		{
			GUI.FocusControl(string.Empty);
		}
		
		// Upper-casing happens after the field call, so a lower-case key shows as upper case from
		// the next draw.
		stringToEdit = stringToEdit.ToUpper();
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{	
		// Runs before the switch below, so during textEditing the later
		// SetAllSelectorActive(false) still wins each frame.
		if(SelectorsActivationManager.stage == 7 && PlanetData.lockDisk == false)
			SetAllSelectorActive(true);

		currentStateDebug = currentState.ToString();
		
		// In error states the star name is not written, which leaves ShowError's error text on
		// screen.
		if(currentState != CurrentState.errorFatal && currentState != CurrentState.errorRetry && currentState != CurrentState.errorLoad)
		{
			if(starSystem.currentStar)
			{
				// Substring needs the current star's name to have at least six characters.
				textVisualizer.text = starSystem.currentStar.name.Substring(0, 6);
			}
			else
			{
				textVisualizer.text = "......";	
			}
		}
		
		// Cleared every frame; only textEditable turns it back on, and only for the reached star.
		selector.selectorActive = false;
		
		switch(currentState)
		{
			case CurrentState.textOff:
				
				StarID = string.Empty;	
				StarName = string.Empty;
				
				selector.selectorActive = false;
		
				renderer.material.color = Color.black;
				
				// The text-screen switch chooses between the lit and the black monitor material.
				if(monitorSwitches.switches[textScreenButtonIndex].output > 0)
				{
					textMonitor.material = monitorMaterial;
				}
				else
				{
					textMonitor.material = monitorBlackMaterial;
				}
				break;
			
			case CurrentState.textLoad:
				
				// Online, a coroutine loads names for the saved galaxy seed; offline, a direct
				// call updates them instead.
				if(CheckOnline.offlineMode == false)
					StartCoroutine(galaxyUpdates.Load(PlayerPrefs.GetString("GalaxySeed","000022")));
				else
					galaxyUpdates.UpdateStarNamesOffline();
				
				currentState = CurrentState.textLoading;
				break;
			
			case CurrentState.textLoading:
					
				// A random six-digit number acts as a busy display while loading.
				textVisualizer.text = Random.Range(123456, 999999).ToString ("000000");
				
				// Loading ends when galaxyUpdates reports done, or at once in offline mode. Naming
				// is offered only if a star was reached and both side-B flags are set.
				if(galaxyUpdates.finishedUpdatingGalaxy == true)
				{					
					if(starSystem.reachedStar && PlanetData.backFromSideB && PlanetData.sideBCompleted)
						currentState = CurrentState.textEditCheck;
					else
						currentState = CurrentState.textOff;
				}
                if(CheckOnline.offlineMode == true)
				{
					if(starSystem.reachedStar && PlanetData.backFromSideB && PlanetData.sideBCompleted)
						currentState = CurrentState.textEditCheck;
					else
						currentState = CurrentState.textOff;
				}
				
				break;
			
			case CurrentState.textEditCheck:
					
					// The key is the galaxy seed plus nine characters of the reached star's name
					// from index 6, prefixed with "offline" in offline mode. A key with no stored
					// string sends the player to editing.
					if(CheckOnline.offlineMode == true)
						StarID = "offline" + PlayerPrefs.GetString("GalaxySeed", "000022") + starSystem.reachedStar.name.Substring(6, 9);
					else 
						StarID = PlayerPrefs.GetString("GalaxySeed", "000022") + starSystem.reachedStar.name.Substring(6, 9);
				
					if(PlayerPrefs.GetString(StarID) == string.Empty)
					{
						currentState = CurrentState.textEditing;
						
						StartCoroutine(Instructions.TypeText(7));
		
						StartCoroutine(WhiteCamera(true));
					}
					else
					{						
						currentState = CurrentState.textOff;
					}
				break;
			
			case CurrentState.textEditable:
								
				// Resets the buffer every frame, so each edit session starts from a single bar.
				stringToEdit = "|";
				
				// Started every frame here; once the overlay camera has been destroyed, later
				// calls find nothing and do nothing.
				StartCoroutine(WhiteCamera(false));
				
				if(starSystem.currentStar)
				{
					if(starSystem.currentStar == starSystem.reachedStar )
					{
						renderer.material.color = specialTextColor;
						
						textMonitor.material = activeMonitorMaterial;
						
						selector.selectorActive = true;
						// Editing restarts only when this selector is the current one and the
						// action button is pressed.
						if(selector.isCurrentlySelected == true)
						{
							if(InputManager.IsActionButtonDown ())
							{
								currentState = CurrentState.textEditing;
								StartCoroutine(Instructions.TypeText(7));
								StartCoroutine(WhiteCamera(true));
							}
						}
					}
					else
					{
						selector.selectorActive = false;
						
						renderer.material.color = Color.black;
						
						if(monitorSwitches.switches[textScreenButtonIndex].output > 0)
						{
							textMonitor.material = monitorMaterial;
						}
						else
						{
							textMonitor.material = monitorBlackMaterial;
						}
					}
				}
				else
				{
					selector.selectorActive = false;
	
					renderer.material.color = Color.black;
					
					if(monitorSwitches.switches[textScreenButtonIndex].output > 0)
					{
						textMonitor.material = monitorMaterial;
					}
					else
					{
						textMonitor.material = monitorBlackMaterial;
					}					
				}
				
				break;
			
			case CurrentState.textEditing:
				
				// Remembers which monitor switches were on and turns them off, while keeping the
				// text-screen switch on.
				for(var x = 0; x < monitorSwitches.switches.Length; x++)
				{
					var output = monitorSwitches.switches[x].output;

					if(output == 1)
					{
						switchesToTurnBackOn[x] = true;
						monitorSwitches.switches[x].startValueX = 0;
					}
					
					monitorSwitches.switches[textScreenButtonIndex].startValueX = 1;
				}
			
			
				// Does the same for the system switch, stored in slot 5.
				if(systemOn.systemOn.output == 1)
				{
					switchesToTurnBackOn[5] = true;
					systemOn.systemOn.startValueX = 0;
				}
				
				textMonitor.material = monitorMaterial;
				systemOn.targetLight = 0;
				
				SetAllSelectorActive(false);
				
				// The cartridge is held stuck while editing and set back to readyToTravel on
				// confirm.
				planetData.cartStatus = CartridgeStatus.stuck;
				
				renderer.material.color = activeColor;
				
				inhibitInterface = true;

				textVisualizer.text = stringToEdit;
				
				// Alpha ping-pongs between 0 and 1 over each half second; at Time.time 0.25, t is
				// 0.5 and alpha is 0.5.
				var t = Mathf.PingPong(Time.time, 0.5f) / 0.5f;
				var increment = Mathf.Lerp(0, 1, t);
				var textColor = renderer.material.color;
				textColor.a = increment;
				renderer.material.color = textColor;
				
				instructionsGUIText.color = Color.black;
				
				// Confirms by action button or by Return from OnGUI; CursorManager's selection
				// then jumps to the first selector.
				if(InputManager.IsActionButtonDown() || hitEnter)
				{
					CursorManager.currentSelection = allSelectors[0];
					
					StartCoroutine(WhiteCamera(false));
					
					StartCoroutine(Instructions.TypeText(0));
		
					inhibitInterface = false;
					
					// Switches that were on before editing and are off now are switched back on,
					// and every remembered flag is cleared.
					for(var x = 0; x < monitorSwitches.switches.Length; x++)
					{
						var output = monitorSwitches.switches[x].output;
						
						if(output == 0 && switchesToTurnBackOn[x] == true)
						{
							monitorSwitches.switches[x].startValueX = 1;
						}
						switchesToTurnBackOn[x] = false;
					}
					
					if(systemOn.systemOn.output == 0 && switchesToTurnBackOn[5] == true)
					{
						systemOn.systemOn.startValueX = 1;
					}
					switchesToTurnBackOn[5] = false;
				
					planetData.cartStatus = CartridgeStatus.readyToTravel;	
					// Both strings are the padded forms of an untouched or blank field; either one
					// returns to textEditable without saving.
					if(stringToEdit != ("|     ") && stringToEdit != ("      "))
					{
						renderer.material.color = Color.black;
						
						if(CheckOnline.offlineMode == true)
						{
							// Offline, the name plus the same nine-character slice is saved under
							// the star key, and textLoad then reloads the names.
							var tempStarId =  "offline" + PlayerPrefs.GetString("GalaxySeed", "000022") + starSystem.reachedStar.name.Substring(6, 9);
							PlayerPrefs.SetString(tempStarId,  stringToEdit + starSystem.reachedStar.name.Substring(6, 9));
							
							currentState = CurrentState.textLoad;
						}
						else
							currentState = CurrentState.textPush;
					}
					else
						currentState = CurrentState.textEditable;
				}
				break;
			case CurrentState.textPush:
				
				// The online push uses the same key without the offline prefix, together with the
				// padded six-character name.
				StarID = PlayerPrefs.GetString("GalaxySeed", "000022") + starSystem.reachedStar.name.Substring(6, 9);
				StarName = stringToEdit;
				
				StartCoroutine(galaxyUpdates.Push(StarID, StarName));
				
				currentState = CurrentState.textPushing;
				
				break;
				
			case CurrentState.textPushing:
		
				textVisualizer.text = Random.Range(123456, 999999).ToString ("000000");
				
				errorText = "ERROR-";
				
				// "1" means success. "0", "2" and "3" show an error, then allow editing again. An
				// empty reply keeps waiting in this state. Any other reply shows an error, then
				// reloads the names.
				switch(galaxyUpdates.pushReturn)
				{
					case "0":
					
						errorText = "ERROR0";
						
						errorSound.Play();
						currentState = CurrentState.errorFatal;
						
						StartCoroutine(ShowError(CurrentState.textEditable));
					break;
					
					case "1":
						
						confirmNameSound.Play();
						currentState = CurrentState.textLoad;
						MMSteamStats.UnlockAchievement(MMSteamStats.AchievementId.ACH_ACTUALLY_BEING_USEFUL);
						MMSteamStats.AddNamedStar();
						
						// Records the star's index, then saves the whole named-star list to
						// PlayerPrefs.
						starSystem.namedStars.Add(((StarData)starSystem.reachedStar.GetComponent(typeof(StarData))).starIndex);

            			PlayerPrefsX.SetIntArray("NamedStars", starSystem.namedStars.ToArray());
						PlanetData.sideBCompleted = false;
						Debug.Log("push return equals 1");
					break;
									
					case "2":
								
						errorText ="ERROR2";
						
						errorSound.Play();
						currentState = CurrentState.errorRetry;
						
						StartCoroutine(ShowError(CurrentState.textEditable));
						
					break;
					
					case "3":
					
						errorText = "ERROR3";
						
						errorSound.Play();
						currentState = CurrentState.errorRetry;
						
						StartCoroutine(ShowError(CurrentState.textEditable));
						
					break;
					
					case "":
					break;
					
					default:
					
						errorText = "ERROR4";
						
						errorSound.Play();
						currentState = CurrentState.errorLoad;
						
						PlanetData.sideBCompleted = false;
						
						StartCoroutine(ShowError(CurrentState.textLoad));
					
					break;
				}
				
				
			break;
			
			
			// Nothing happens here; ShowError moves the state on after its wait.
			case CurrentState.errorFatal:
			case CurrentState.errorRetry:
			case CurrentState.errorLoad:
			break;
			
			default:
				
				print("out of enum");
			break;
		}
		
		hitEnter = false;
	}
	
	/// <summary>
	/// Shows errorText, waits one second, then sets the given next state.
	/// </summary>
	public virtual IEnumerator ShowError(CurrentState nextState)
	{
		textVisualizer.text = errorText;
			
		yield return new WaitForSeconds(1.0f);
		
		currentState = nextState;
	}
	
	public virtual void SetAllSelectorActive(bool active)
	{
		foreach(var selector in allSelectors)
			selector.selectorActive = active;
	}
	
	/// <summary>
	/// With true, builds an overlay camera and fades a white wall in. With false, fades the wall
	/// out and destroys both, but only if both exist.
	/// </summary>
	public virtual IEnumerator WhiteCamera(bool active)
	{
		float maxFadeOutTime = this.fadeOutTime;
		float fadeTime = maxFadeOutTime;
		
		if(active == true)
		{
			newCamera = null;
			cameraObject = new GameObject("WHITE CAMERA");
			cameraObject.AddComponent(typeof(Camera));
			cameraObject.AddComponent(typeof(GUILayer));
			
			newCamera = cameraObject.camera;
			
			// The overlay copies the game camera and sits at its origin as a child. It renders
			// after the game camera (higher depth), draws only layer 24, and clears only depth, so
			// the game view stays underneath.
			newCamera.CopyFrom(gameCamera);
			newCamera.transform.parent = gameCamera.transform;
			newCamera.transform.localPosition = new Vector3(0, 0, 0);
			newCamera.transform.localRotation = Quaternion.identity;
			newCamera.depth = (gameCamera.depth + 1);
			newCamera.cullingMask = 1 << 24;
			newCamera.clearFlags = CameraClearFlags.Depth;
			
			wall = (GameObject)(Instantiate(whiteWall, newCamera.transform.position, newCamera.transform.rotation));
			
			// Uses the same layer as the culling mask and sits three units further along local z.
			wall.layer = 24;
			wall.transform.parent = newCamera.transform;
			Vector3 wallPosition = wall.transform.localPosition;
			wallPosition.z = (wallPosition.z) + 3;
			wall.transform.localPosition = wallPosition;
				
			while(fadeTime > 0)
			{
				fadeTime -= Time.deltaTime;
				
				if(wall != null)
				{
					// Alpha rises linearly; with 0.2 s and a 0.05 s frame, fadeTime becomes 0.15
					// and alpha becomes (0.2 - 0.15) / 0.2 = 0.25.
					var alpha = Mathf.Lerp(0, 1f, (maxFadeOutTime - fadeTime) / maxFadeOutTime);
					
					var tempColor = wall.renderer.material.color;
					
					tempColor.a = alpha;
					wall.renderer.material.color = tempColor;

				}
				
				yield return null;
			}
		}
		else if(cameraObject && wall)
		{
			while(fadeTime > 0)
			{
				fadeTime -= Time.deltaTime;
				
				if(wall != null)
				{
					var alpha = Mathf.Lerp(1, 0, (maxFadeOutTime - fadeTime) / maxFadeOutTime);
					
					var tempColor = wall.renderer.material.color;
					
					tempColor.a = alpha;
					wall.renderer.material.color = tempColor;

				}
				
				yield return null;
			}
			
			// Sets zero alpha, then destroys the wall and the overlay camera.
			if(wall != null)
			{
				var alpha = 0;
				
				var tempColor = wall.renderer.material.color;
				
				tempColor.a = alpha;
				wall.renderer.material.color = tempColor;
				
				GameObject.Destroy(wall);
			}
			
			GameObject.Destroy(cameraObject);
			newCamera = null;
		}
	}
}
