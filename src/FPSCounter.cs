/*
 * Shows frames per second on the attached GUIText: each frame adds Time.timeScale / deltaTime, and
 * every updateInterval the average is printed and the sums reset. Without a GUIText it disables
 * itself.
 */
using UnityEngine;

[System.Serializable]
public class FPSCounter : MonoBehaviour
{
	public float updateInterval = 0.5f;

	private float accum;
	private int frames;
	private float timeleft;

	public virtual void Start()
	{
		if(!guiText)
		{
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}

	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		if( timeleft <= 0.0 )
		{
			guiText.text = string.Empty + (accum/frames).ToString("f2");

			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
