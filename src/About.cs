/*
 * Clicking the object flips showAbout and the enabled state of both extra texts. Each frame, the
 * object's own GUIText shows either the credits block with doubled line spacing or the single
 * label.
 */
using UnityEngine;

[System.Serializable]
public class About : MonoBehaviour {
	public GUIText text1;
	public GUIText text2;
	public bool showAbout;

	public virtual void OnMouseOver () {
		if (Input.GetMouseButtonDown(0)) {
			// text1 and text2 are flipped on their own, so they stay in step with showAbout only
			// if they start in step.
			showAbout = !showAbout;
			text1.enabled = !text1.enabled;
			text2.enabled = !text2.enabled;
		}
	}
	
	public virtual void Update () {
		if (showAbout) {
			((GUIText)GetComponent(typeof(GUIText))).text = "A AlraLin game\nJANE ROE\nJOHN DOE\nALEX POE\nIndependent Game Festival 2013\n©AlraLin 2012-2013";
			guiText.lineSpacing = 2.0f;
		}
		else {
			((GUIText)GetComponent(typeof(GUIText))).text = "ABOUT";
			guiText.lineSpacing = 1.0f;
		}
	}
	
	public virtual void Main () {
	}
}
