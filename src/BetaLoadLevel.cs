/*
 * Types a text onto a GUIText one letter at a time, with a random letter flickering at its end,
 * and then loads another level. Start runs the typing and the load timer as two parallel
 * coroutines. The level loads when waitTime runs out, or sooner on any key press once half of
 * waitTime has passed. The loading flag ensures that only one asynchronous load starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BetaLoadLevel : MonoBehaviour
{
	public GUIText myGuiText;
	public float waitTime= 10;
	public string level= "NAVIGATION";
	private float timer;
	private bool loading;
	
	public string text;
	public float letterPause= 0.03f;
	[System.NonSerialized]
	private static string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	
	public virtual void  Start (){
			
		StartCoroutine(TypeText(text));
		timer = Time.time;
		StartCoroutine(LoadLevel());
	}
	
	public virtual IEnumerator  LoadLevel (){
		
		yield return new WaitForSeconds(waitTime);
		// A key press may already have started the load.
		if (loading) yield break;
		loading = true;
		AudioListener.pause = true;
		Application.LoadLevelAsync(level);
	}
	
	public virtual void  Update (){
		// With waitTime 10, key presses are ignored for the first 5 seconds.
		if (Time.time - timer > waitTime/2){
			if (Input.anyKeyDown && !loading){
				loading = true;
				AudioListener.pause = true;
				Application.LoadLevelAsync(level);
			}
		}	
	}
	
	
	
	
	
	public virtual IEnumerator  TypeText ( string t  ){
			
		myGuiText.text = string.Empty;
		foreach (char d in t){
			// Replaces the previous random trailing letter with the real character.
			if (myGuiText.text.Length > 0) {
				
				myGuiText.text = myGuiText.text.Substring(0, myGuiText.text.Length-1);
				
				myGuiText.text += d;
			}
			else {
				myGuiText.text += d;
			}
			myGuiText.text += RandomLetter();
			yield return new WaitForSeconds(letterPause);
		}
		// Removes the last random letter so only the real text remains.
		if (myGuiText.text.Length > 0){
			
			myGuiText.text = myGuiText.text.Substring(0, myGuiText.text.Length-1);
		}
	}
		
	public static char RandomLetter (){
		// Random.Range with integers excludes the upper bound, so the index is 0 to 25.
		return letters[Random.Range(0, letters.Length)];
	}
	
	public virtual void  Main (){
	}
}
