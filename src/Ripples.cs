/*
 * Draws rings that sweep across a planet's surface, one LineRenderer per ripple. Each ring is a
 * circle of latitude around the axis from the planet to this object. Each ripple has a phase in
 * radians that LateUpdate draws while it is positive and advances every frame. On reaching 2, the
 * phase restarts from a negative value, which works as a wait. Show and Hide follow the enabled
 * state, which PillarOfHopeEnding switches.
 */
using System;
using UnityEngine;

[Serializable]
public class RipplesParameters
{
    
	public int rippleNum = 2;
	public float period = 6;
	public float timeToWait;
	public float frequence = 0.2f;
	public float thickness = 0.2f;
	public float height = 0.15f;
	public int segments = 180;
    public float lenght = 1;
	public Color color = new Color(1,1,1,0.5f);
	
	public float[]  array;
	
	public LineRenderer[] renderer;
	
}

[Serializable]
public class Ripples : MonoBehaviour
{
	public RipplesParameters ripples = new RipplesParameters();
	
	public Transform planet;
	
	float alpha;
	
	public virtual void  Start ()
	{
		ripples.array =  new float[ripples.rippleNum] ;
		ripples.renderer = new LineRenderer[ripples.rippleNum];
		
		for (int i = 0; i < ripples.array.Length; i++) 
		{
			// Staggers the start phases: with frequence 0.2, the second ripple starts 0.2 radians
			// behind the first.
			ripples.array[i] = - (ripples.frequence) * i;
		}
		
		for (int i = 0; i < ripples.renderer.Length; i++) 
		{
			GameObject rippleObject = new GameObject("RippleRenderer");
			rippleObject.transform.parent = planet;
			ripples.renderer[i] = ( LineRenderer ) rippleObject.AddComponent(typeof ( LineRenderer ));
			ripples.renderer[i].material = new Material(Shader.Find("Particles/Additive"));
			ripples.renderer[i].SetColors(ripples.color , ripples.color );
			ripples.renderer[i].SetWidth(ripples.thickness , ripples.thickness );
			ripples.renderer[i].SetVertexCount(ripples.segments);
		}
		alpha = ripples.color.a;
	}
	
	public virtual void  OnEnable ()
	{
		Show ();
	}
	
	public virtual void  OnDisable ()
	{
		Hide ();
	}
	public virtual void  Show ()
	{
		// OnEnable can run before Start creates the renderers, hence the null checks.
		if(ripples.renderer != null) {
			for (int i = 0; i < ripples.renderer.Length; i++) 
			{
				if (ripples.renderer [i] != null) ripples.renderer [i].renderer.enabled = true;
			}
		}
	}
	
	public virtual void  Hide ()
	{
		if(ripples.renderer != null) {
			for (int i = 0; i < ripples.renderer.Length; i++) 
			{
				if (ripples.renderer[i] != null)
				ripples.renderer[i].renderer.enabled = false;
			}
		}
	}
	
	public virtual void  LateUpdate ()
	{
		
		float baseRadiusOffset =(planet).transform.lossyScale.x + ripples.height ;
		
		Vector3 normal = transform.position - planet.position;
		// With period 6, sinceMul = 5 / 6 / π ≈ 0.265 radians per second, so a phase reaches 2 in
		// about 7.5 s.
		float sinceMul = 5 / ripples.period / Mathf.PI ;
		float segFunc = Mathf.PI * 2 / (ripples.segments - 1 );
		int i = 0 ;
		
		Vector3 origin = transform.position;
		Vector3 right = transform.right;
		Vector3 forward = transform.forward;
		
		for (int ii = 0; ii < ripples.array.Length; ii++) 
		{
			
			if(ripples.array[ii] > 0)
			{
				float radius = Mathf.Sin(ripples.array[ii]) * baseRadiusOffset;
				float angle = 0;
				// Added to this object's position, centerPoint puts the ring centre at cos(phase)
				// * R from the planet centre along the axis, with ring radius sin(phase) * R, so
				// the ring lies on a sphere of radius R.
				Vector3 centerPoint = (Mathf.Cos(ripples.array[ii]) * baseRadiusOffset) * normal.normalized - normal;
				
				Color c1 = ripples.color;
				// With lenght 1, the alpha rises from 0 at phase 0 to full at 0.5, holds until
				// 0.7, then falls to 0 at 1.
				if(ripples.array[ii] < ripples.lenght - 0.5f ) c1.a = alpha * ( ripples.array[ii] / ( ripples.lenght - 0.5f ));
				else if(ripples.array[ii] > ripples.lenght - 0.3f ) c1.a = alpha * ( ripples.lenght - ripples.array [ii])/0.3f;
				else if(ripples.array[ii] > ripples.lenght  ) c1.a  = 0;
				
				i = 0;
				for ( ; i < ripples.segments ; i ++)
				{
					// Angles run from one to segments steps of 2π / (segments - 1), so the last
					// vertex lands just past the first and closes the ring.
					angle = ( (i + 1) * segFunc);
					if(i==0)
						angle -= 0.0002f;
                    
					
					
					Vector3 pos = origin;
					pos += right * Mathf.Cos(angle) * radius ;
					pos += forward * Mathf.Sin(angle) * radius ;
					
					pos += centerPoint;
					
					ripples.renderer[ii].SetPosition(i , pos);
					ripples.renderer[ii].SetColors( c1 , c1 );
				}// for i
			}
			
			
			ripples.array[ii] +=  Time.deltaTime * sinceMul;
			if(ripples.array[ii] >= 2)
				ripples.array[ii] = - ripples.timeToWait * sinceMul;
			
			
		}// for ii
	}
}
