/*
 * Drives a staged exit to the menu from an exit button that has a protective lid. Each frame the
 * exit button's selector is active only while the lid reads 1. Menu back or the exit button starts
 * the ExitToMenu coroutine. That coroutine turns every monitor and the system off, fades out,
 * pauses audio and waits a second. It then saves, stores stats and loads the menu scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ExitToMenuDevice : MonoBehaviour {
	public InputMachine exitButton;
	public InputMachine exitLidButton;
	public MonitorSwitches monitorSwitches;
	public SystemOn systemOn;
	public FadeIn fade;
	/// <summary>
	/// Set when the exit coroutine starts and never cleared here, so the sequence runs at most once
	/// per instance.
	/// </summary>
	private bool exitingToMenu;
	
	public virtual void Start () {
		// Any saved non-empty exitLid value unlocks the lid again on later runs.
		if (PlayerPrefs.GetString("exitLid") != string.Empty)
			exitLidButton.selector.selectorActive = true;
	}
	
	public virtual void Update () {
		if (exitLidButton.output == 1)
			exitButton.selector.selectorActive = true;
		else
			exitButton.selector.selectorActive = false;
			
	    // Menu back works in stages. A locked lid is unlocked and the unlock saved. An unlocked
	    // lid reading 0 has its value set to 1. A lid reading 1 starts the exit.
	    if ((InputManager.IsMenuBack()) && !exitLidButton.selector.selectorActive){
			exitLidButton.selector.selectorActive = true;
			PlayerPrefs.SetString("exitLid", "open");
		} else if ((InputManager.IsMenuBack()) && (exitLidButton.selector.selectorActive) && (exitLidButton.output == 0))
			exitLidButton.startValueX = 1;
		else if ((InputManager.IsMenuBack()) && (exitLidButton.output == 1) && !exitingToMenu){
			StartCoroutine(ExitToMenu());
			exitingToMenu = true;
		}
			
		// exitingToMenu keeps the coroutine from starting again on later frames while exitButton
		// stays at 1, or after menu back has started it.
		if ((exitButton.output == 1) && !exitingToMenu){
			StartCoroutine(ExitToMenu());
			exitingToMenu = true;
		}
	}
	
	public virtual IEnumerator ExitToMenu(){
		for (int index = 0; index < monitorSwitches.switches.Length; index++){
			monitorSwitches.switches[index].startValueX = 0;
			MonitorSwitches.activeMonitors[index] = false;
		}
			
		systemOn.systemOn.startValueX = 0;
		SystemOn.systemIsOn = false;
		
		fade.fadeOut();
		
		AudioListener.pause = true;
		yield return new WaitForSeconds(1.0F);
		
		SaveOnQuit.SaveCurrentDateSting();
		MMSteamStats.StoreStats();
		
		
		Application.LoadLevelAsync("MMEP_MENU");
	}
}
