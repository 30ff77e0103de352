/*
 * Component with no behaviour beyond an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class AudioOnOffInGame : MonoBehaviour {

	public virtual void Main () {
	}
}
