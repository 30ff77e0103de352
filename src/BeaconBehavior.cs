/*
 * Draws a beacon as a two-point additive line, running from the object outward along the direction
 * away from its parent's centre. The line's length and width follow the two curves over the
 * beacon's age. Both colours fade toward transparent until the object destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class BeaconBehavior : MonoBehaviour {
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int beaconLenght = 10;
	[HideInInspector]
	public float decaySpeed = 0.1f;
	public AnimationCurve lenghtAnimation = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	public AnimationCurve widthAnimation = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));

	private LineRenderer lineRenderer;
	private float creationTime;
	
	public virtual void Start () {
		// The line renderer only exists once Start has run, and LateUpdate relies on it.
		lineRenderer = (LineRenderer)this.gameObject.AddComponent(typeof(LineRenderer));
		lineRenderer.material = new Material( Shader.Find("Particles/Additive") );
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetVertexCount(2);
		creationTime = Time.time;
	}
	
	public virtual void Decay () {
		lineRenderer.SetColors(c1,c2);
		// Each frame moves alpha toward 0 by the fraction decaySpeed times deltaTime; with
		// decaySpeed 4 at 60 fps, alpha drops about 6.7 percent per frame.
		c1.a = Mathf.Lerp (c1.a, 0,decaySpeed*Time.deltaTime);
		c2.a = Mathf.Lerp (c2.a, 0,decaySpeed*Time.deltaTime);
		// Only c1 is tested: the object is removed once its alpha falls below 0.003.
		if (c1.a < .003f)
			Destroy(this.gameObject);
	}
	
	public virtual void SetPosition () {
		// Length is beaconLenght times the curve value at the beacon's age in seconds; with the
		// default curve, 0.5 seconds gives a length of 5.
		float length = beaconLenght * lenghtAnimation.Evaluate(Time.time - creationTime);
		Vector3 beaconPosition = transform.position;
		Vector3 vectorTree = beaconPosition - transform.parent.position;
		vectorTree.Normalize();
		Vector3 beaconCollisionPosition = beaconPosition + vectorTree*length;
		
		float width = widthAnimation.Evaluate(Time.time - creationTime);
		
		// The start of the line takes the curve width, while the end stays fixed at 0.2.
		lineRenderer.SetWidth(width, 0.2f);
		lineRenderer.SetPosition(0, beaconPosition);
		lineRenderer.SetPosition(1, beaconCollisionPosition);
	}
	
	public virtual void LateUpdate () {
		SetPosition();
		Decay();
	}
	
	public virtual void Main () {
	}
}
