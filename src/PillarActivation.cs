/*
 * Activates the pillar once, when something enters its trigger outside an eclipse. It swaps in
 * activeMat, counts the pillar in LevelManager.activatedPillars and after 0.3 s starts the
 * object's own audio. Update then stops that audio during eclipses and restarts it afterwards for
 * used pillars.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PillarActivation : MonoBehaviour
{

	public Material activeMat;

	public LevelManager levelManager;
	
	public bool used;
	
	public Renderer pointer;
	
	public AudioSource audio1;
	
	public EclipseManager eclipseManager;

	
	public virtual void  OnTriggerEnter ()
	{
		if(used == false && eclipseManager.isEclipseNow() == false  )
			audio1.Play ();
		// ActivatePillar repeats the used and eclipse checks, so later entries do nothing.
		ActivatePillar();
	}
	
	public virtual void  ActivatePillar ()
	{
	
		if(used == false && eclipseManager.isEclipseNow()==false )
		{
			used = true;
			
			((Renderer) GetComponentInChildren(typeof(Renderer))).material = activeMat;
			LevelManager.activatedPillars ++;
			
			pointer.material = activeMat;
			
			StartCoroutine ( playAudio() );
		
		}
		
	}
	
	
    public virtual IEnumerator playAudio (){
		yield return new WaitForSeconds(0.3f);
		if(audio.isPlaying == false )
			audio.Play ();
	}

	public virtual void  Update (){

		if(eclipseManager.isEclipseNow() && audio.isPlaying )
			{
            audio.Stop();
			}
		if(eclipseManager.isEclipseNow()==false && used && !audio.isPlaying)
			audio.Play ();
	
	}
}
