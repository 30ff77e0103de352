/*
 * Once all pillars are active, reveals the ending objects and the moon pointer's ripples only
 * during eclipses, switches music from audio2 to audio1 and enables its own ripples. Each frame it
 * measures the player's distance to the sphere. It sets ending.end when, during a revealed
 * eclipse, the sphere is on camera, ahead of the player and within 0.5 units.
 */
using System;
using UnityEngine;

[Serializable]
public class PillarOfHopeEnding : MonoBehaviour
{
	public AudioSource audio1;
	
	public AudioSource audio2;
	
	public EclipseManager eclipseManager;
	
	public Renderer POHrenderer;
	public Renderer POHrenderer2;
	public Renderer SFERArenderer2;
	
	public Transform moonPointer;
	
	public Ending ending;
	
	public float distanza ;
	public Transform player;
	public Camera cam;
	public virtual void  Start ()
	{
		POHrenderer.enabled = false;
		POHrenderer2.enabled = false;
		SFERArenderer2.enabled = false;
	}
	
	public virtual void  Update ()
	{
		if(LevelManager.allPillarsActive() == true)
		{
			
			if(eclipseManager.isEclipseNow() ==true   )
			{
				POHrenderer.enabled = true;
				POHrenderer2.enabled = true;
				SFERArenderer2.enabled = true;
				((Ripples) moonPointer.GetComponent(typeof(Ripples) )).enabled = true;
			}
			else
			{
				POHrenderer.enabled = false;
				POHrenderer2.enabled = false;
				SFERArenderer2.enabled = false;
				((Ripples) moonPointer.GetComponent(typeof(Ripples) )).enabled = false;
			}
		
			// This runs only when audio1 has stopped, and audio2 is stopped every time audio1
			// starts again.
			if(audio1.isPlaying == false )
			{
				audio1.Play ();
				audio2.Stop ();
			}
			
			((Ripples) GetComponent(typeof(Ripples) )).enabled = true;
		
			
		}
		
		Vector3 target = SFERArenderer2.gameObject.transform.position;
	
		distanza =   Vector3.Distance(target , player.position);
    
    	if(eclipseManager.isEclipseNow() ==true &&  POHrenderer.enabled )
		{
			Vector3 viewportPos = cam.WorldToViewportPoint(target );
			
			// The ahead test uses the player's forward, while the viewport test uses cam.
			float dot = Vector3.Dot ( target - player.transform.position , player.transform.forward );
   			
   			bool vis = viewportPos.x  > 0f
			&& 	viewportPos.x  < 1f
			&&	viewportPos.y  > 0.3f
			&&  viewportPos.y  < 1
			&&  dot > 0;
			
			if(vis && distanza < 0.5f)
			ending.end = true;
		}
	
	}
	
	
}
