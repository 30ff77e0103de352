/*
 * Toggles one shared audio flag when the attached object is clicked, and shows its state as on or
 * off text.
 */
using UnityEngine;

[System.Serializable]
public class AudioOnOffMenu : MonoBehaviour
{

	/// <summary>
	/// Static, so every instance and any other class read the same flag.
	/// </summary>
	[System.NonSerialized]
	public static bool audioON= true;
	
	public virtual void  OnMouseOver (){
		// OnMouseOver runs each frame the cursor is over the collider, so this catches the press
		// frame.
		if (Input.GetMouseButtonDown(0)){
			audioON = !audioON;
		}
	}
	
	public virtual void  Update (){
		if (audioON){
			(GetComponent(typeof(GUIText)) as GUIText).text = "AUDIO ON";
		}
		else {
			(GetComponent(typeof(GUIText)) as GUIText).text = "AUDIO OFF";
		}
	}
	
	public virtual void  Main (){
	}
}
