/*
 * Animates a row of loader bars that slide right, shrink and darken each tick, then wrap back to
 * the start. Start sizes the elements array and computes maxDistance, the wrap point. LaunchLoader
 * runs for updateLenght seconds, spawns one element per tick until the array is full and moves
 * every existing one. The fields t and updateLenght are shared state: t accumulates frame time
 * between ticks, and updateLenght is counted down and restored when the coroutine ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoaderAnimation : MonoBehaviour {
	public float updateTime = 0.1f;
	public float updateLenght = 5f;
	public float stretchFactor = 0.02f;
	public int elementsNumber = 5;
	
	public GameObject[] elements;
	public GameObject loadElement;
	public bool debugLoad;
	public float startScaleX = 1f;
	public float maxDistance;
	public float variance = 0.2f;
	public bool overrideColor = true;
	public float maxHeight = 0.5f;
	private float t;

// Use this for initialization
	public void Start () {
		maxDistance = 0;
		int count = elementsNumber;
		
		elements = new GameObject[count];
		float scaleX = startScaleX;
		for (int i = 0; i < count; i++)
		{
			if (!(i == 0))
			{
				// Sums the shrinking widths of the elements after the first. With startScaleX 1,
				// stretchFactor 0.02 and 5 elements, i = 1..4 gives 4 × 1.01 − 0.02 × 10 = 3.84.
				maxDistance += scaleX - (stretchFactor * i) + (stretchFactor / 2);
			}
		}
	}

// Update is called once per frame
	public void Update () {	
		if (debugLoad == true){
			StartCoroutine(LaunchLoader());
			debugLoad = false;
		}
	}
	public IEnumerator LaunchLoader ()
	{
		float maxLength = updateLenght;
		// The spawn height is a random walk, stepped by up to ±0.02 per element and clamped to
		// 0.1..maxHeight, so neighbouring bars sit at similar heights.
		float randomHeight = 0.2f;
		while (updateLenght > 0) {
			t += Time.deltaTime;
			int movementX = 0;
			// Work happens only once per updateTime seconds, not every frame.
			if (t > updateTime)
			{
				int i = 0;
				GameObject[] loaderElements = elements;
				int elementCount = loaderElements.Length;
				while (i < elementCount)
				{
					randomHeight += Random.Range (-0.02f, 0.02f);
					if (randomHeight < 0.1f){
						randomHeight = 0.1f;
					}
					if (randomHeight > maxHeight){
						randomHeight = maxHeight;
					}
					if (elements[i] == null)
					{
						elements[i] = (GameObject) Instantiate(loadElement, new Vector3(0, 0, 0), transform.rotation);

						elements[i].transform.parent = transform;
						elements[i].transform.localScale = new Vector3(startScaleX, 0.1f, 1);
						elements[i].transform.localPosition = new Vector3(0, randomHeight, 0);
						
						if (overrideColor){
							Color xClr = elements[i].renderer.material.color;
							xClr.r = 1f;
							elements[i].renderer.material.color = xClr;
							Color yClr = elements[i].renderer.material.color;
							yClr.g = 1f;
							elements[i].renderer.material.color = yClr;
							Color zClr = elements[i].renderer.material.color;
							zClr.b = 1f;
							elements[i].renderer.material.color = zClr;
						}
						// Leaving the loop here means only one new element appears per tick, and
						// elements after the first empty slot are not moved this tick.
						break;
					}
					else
					{
						if (overrideColor){
							Color xClr2 = elements[i].renderer.material.color;
							// Each tick darkens every channel by variance: with 0.2, white becomes
							// 0.8, then 0.6, until the bar is reset.
							xClr2.r = elements[i].renderer.material.color.r - variance;
							elements[i].renderer.material.color = xClr2;
							Color yClr2 = elements[i].renderer.material.color;
							yClr2.g = elements[i].renderer.material.color.g - variance;
							elements[i].renderer.material.color = yClr2;
							Color zClr2 = elements[i].renderer.material.color;
							zClr2.b = elements[i].renderer.material.color.b - variance;
							elements[i].renderer.material.color = zClr2;
						}
						// The bar steps right by its current width minus half the stretch, then
						// shrinks. From x 0 and width 1, x becomes 0.99 and width 0.98, then x
						// 1.96 and width 0.96.
						float newPosX = elements[i].transform.localPosition.x + (elements[i].transform.localScale.x - (stretchFactor / 2));
						Vector3 newPosition = elements[i].transform.localPosition;
						newPosition.x = newPosX;
						elements[i].transform.localPosition = newPosition;
						float newScaleX = elements[i].transform.localScale.x - stretchFactor;
						Vector3 newScale = elements[i].transform.localScale;
						newScale.x = newScaleX;
						elements[i].transform.localScale = newScale;
						// Past the wrap point the bar returns to the origin at full width and the
						// current random height, and turns white again.
						if (elements[i].transform.localPosition.x > maxDistance)
						{
							elements[i].transform.localScale = new Vector3(startScaleX, 0.1f, 1);
							elements[i].transform.localPosition = new Vector3(0, randomHeight, 0);
							
							if (overrideColor){
								float fullRed = 1f;
								Color bClr = elements[i].renderer.material.color;
								bClr.r = fullRed;
								elements[i].renderer.material.color = bClr;
								
								float fullGreen = 1f;
								Color bClr2 = elements[i].renderer.material.color;
								bClr2.g = fullGreen;
								elements[i].renderer.material.color = bClr2;
								
								float fullBlue = 1f;
								Color bClr3 = elements[i].renderer.material.color;
								bClr3.b = fullBlue;
								elements[i].renderer.material.color = bClr3;
							}							
						}
					}
					i++;
				}
				movementX++;
				t = 0;
				}
			updateLenght -= Time.deltaTime;
			yield return null;
		}
		updateLenght = maxLength;
		}
	}
