using UnityEngine;

[System.Serializable]
public class FadeIn : MonoBehaviour {
	// Seconds each fade takes; LoadLevel waits this long after fadeOut.
	public float fadeSpeed = 1.0f;
	// A GUITexture draws its colour doubled, so alpha 0.5 is fully opaque.
	private const float opaque = 0.5f;
	private float targetAlpha = 0;

	public void Start () {
		// The scene starts black and clears over fadeSpeed seconds.
		SetAlpha(opaque);
	}

	public void Update () {
		SetAlpha(Mathf.MoveTowards(guiTexture.color.a, targetAlpha, opaque * Time.deltaTime / fadeSpeed));
	}

	/// <summary>
	/// Fades the screen to black over fadeSpeed seconds.
	/// </summary>
	public void fadeOut () {
		targetAlpha = opaque;
	}

	private void SetAlpha (float alpha) {
		Color black = Color.black;
		black.a = alpha;
		guiTexture.color = black;
	}
}
