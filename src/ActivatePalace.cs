/*
 * Keeps both palace objects hidden from start until all three ActivateRenderer triggers report ok,
 * then shows them; nothing here hides them again.
 */
using UnityEngine;

[System.Serializable]
public class ActivatePalace : MonoBehaviour {
	public ActivateRenderer palace1;
	public ActivateRenderer palace2;
	public ActivateRenderer palace3;
	
	public GameObject Palazzo;
	public GameObject PalazzoMirror;
	
	public virtual void Start () {
		Palazzo.SetActive(false);
		PalazzoMirror.SetActive(false);
	}	
	
	public virtual void Update () {
		if (palace1.ok && palace2.ok && palace3.ok) {
			Palazzo.SetActive(true);
			PalazzoMirror.SetActive(true);
		}
	}	
	
	public virtual void Main () {
	}
}
