/*
 * Component that logs a message with its GameObject's name on Awake.
 */
using UnityEngine;

[System.Serializable]
public class dontdestroy : MonoBehaviour {
	public virtual void Awake (){
		print ("don't use this script! " + this.gameObject.name);
	}

	/// <summary>
	/// Main has an empty body, so calling it has no effect.
	/// </summary>
	public virtual void Main (){
	}
}
