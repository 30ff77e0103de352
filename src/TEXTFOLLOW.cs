using UnityEngine;

[System.Serializable]
public class TEXTFOLLOW : MonoBehaviour {
	public Transform target;

	public void LateUpdate () {
		// The constLabel prefab itself has no target until Constellations sets one on a copy.
		if (target == null)
			return;
		// A GUIText is placed in viewport coordinates, so the viewport point puts the label on the star.
		Vector3 viewportPoint = Camera.main.WorldToViewportPoint(target.position);
		transform.position = viewportPoint;
		// Behind the camera the projection lands mirrored on the screen, so the label is hidden there.
		guiText.enabled = viewportPoint.z > 0;
	}
}
