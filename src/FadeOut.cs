/*
 * Fades out a two-layer overlay: one second after Start this object's GUITexture eases toward
 * clear, then bg eases out twice as fast, and once bg is nearly clear both objects are destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeOut : MonoBehaviour
{
	public bool erase;
	public GUITexture bg;
	
	public virtual void Start ()
	{
		StartCoroutine(wait());
	}

	public virtual void Update ()
	{
		if(erase)
		{
			Color fadeColor = (GetComponent(typeof(GUITexture)) as GUITexture).color;
			// Lerping by 2 * deltaTime toward 0 cuts a share of the remaining alpha each frame, so
			// it only nears zero; hence the 0.001 threshold below.
			fadeColor.a = Mathf.Lerp(fadeColor.a, 0, 2 * Time.deltaTime);
			(GetComponent(typeof(GUITexture)) as GUITexture).color = fadeColor;
		}
		
		if((GetComponent(typeof(GUITexture)) as GUITexture).color.a < 0.001f)
		{
			Color bgColor = bg.color;
			bgColor.a = Mathf.Lerp(bgColor.a, 0, 4 * Time.deltaTime);
			bg.color = bgColor;
		}
		
		if(bg.color.a < 0.001f)
		{
			Destroy(bg.gameObject);
			Destroy(gameObject);
		}
	}

	public virtual IEnumerator wait ()
	{
		yield return new WaitForSeconds(1);
		erase = true;
	}
}
