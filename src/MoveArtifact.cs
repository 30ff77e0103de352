/*
 * While the moon held by detatch has no parent, spins three key parts at random rates, jitters the
 * mirror scales and keeps audio1 playing. Otherwise it restores the scales captured in Start and
 * stops the audio. It runs in LateUpdate, after any detach toggle in that frame's Update.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveArtifact : MonoBehaviour
{	

	public MoonDetachMove detatch;

	public AudioSource audio1;

	public Transform mirror;
	
	public Transform mirrorTransform;
	
	public Transform mirrorAtm;
	
	/// <summary>
	/// Needs at least three entries.
	/// </summary>
	public Transform[] keyPart;
	
	float mirrorGlobalScale;
	
	float mirrorLocalScale;
	
	float mirrorAtmGlobalScale;
	
	float mirrorAtmLocalScale;
	
	public virtual void  Start ()
	{
		mirrorGlobalScale = mirror.lossyScale.x;
		mirrorLocalScale = mirror.localScale.x;
		
		mirrorAtmGlobalScale = mirrorAtm.lossyScale.x;
		mirrorAtmLocalScale = mirrorAtm.localScale.x;
	}
	
	public virtual void  LateUpdate ()
	{
		
		if(detatch.transform.parent == null )
		{
			keyPart[0].Rotate ( Vector3.right * Time.deltaTime * -100 * UnityEngine.Random.value);
			keyPart[1].Rotate ( Vector3.right * Time.deltaTime * -50 * UnityEngine.Random.value);
			keyPart[2].Rotate ( Vector3.right * Time.deltaTime * -200 * UnityEngine.Random.value);
			
			float randv = UnityEngine.Random.value/5;
			mirror.localScale = new Vector3(mirrorGlobalScale , mirrorGlobalScale , mirrorGlobalScale );
			// randv lies between 0 and 0.2, so with a mirror world scale of 2 the pulse reaches at
			// most 1 + 0.2 / 2 = 1.1.
			float pulseScale = 1+ ( randv/ mirrorGlobalScale);
			mirrorTransform.localScale = new Vector3 ( pulseScale , pulseScale , pulseScale );
			
			float atmPulse = ( randv/ mirrorAtmGlobalScale);
			mirrorAtm.localScale = new Vector3 ( mirrorAtmGlobalScale + atmPulse , mirrorAtmGlobalScale + atmPulse , mirrorAtmGlobalScale + atmPulse );
			
			if(!audio1.isPlaying)
				audio1.Play ();
				
		}
		else
		{
			mirror.localScale = new Vector3(mirrorLocalScale , mirrorLocalScale , mirrorLocalScale );
			mirrorTransform.localScale = new Vector3 ( 1f, 1f , 1f );
			mirrorAtm.localScale = new Vector3(mirrorAtmLocalScale , mirrorAtmLocalScale , mirrorAtmLocalScale );
			audio1.Stop ();
			
		}
		
	}
}
