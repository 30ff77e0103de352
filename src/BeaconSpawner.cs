/*
 * Flies a beacon projectile. With a landingPoint set, it follows a cubic Bezier from p1 over
 * travelTime seconds, down onto the landing point; without one, it is pushed forward by velocity.
 * On arrival it spawns a beacon under mirror at the landing point and a twin under planet at the
 * same local position. It then destroys itself and the landing point.
 */
using UnityEngine;

[System.Serializable]
public class BeaconSpawner : MonoBehaviour {
	public GameObject beacon;
	public Transform mirror;
	public Transform planet;
	public float travelTime = 1.5f;
	public Vector3 p1;
	public Vector3 p2;
	public Transform landingPoint;
	public float decaySpeed = 0.1f;
	
	[System.NonSerialized]
	public static UnityScript.Lang.Array planetBeaconArray = new UnityScript.Lang.Array();
	[System.NonSerialized]
	public static UnityScript.Lang.Array moonBeaconArray = new UnityScript.Lang.Array();

	private float time;
	private Vector3 prevVec;
	public virtual void Start () {
		prevVec = transform.position;
	}

	/// <summary>
	/// For t 0 this returns p0, for t 1 it returns p3, and for t 0.5 it returns (p0 + 3p1 + 3p2 +
	/// p3) / 8.
	/// </summary>
	public virtual Vector3 GetBezierPoint (float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
		float u = 1.0f - t;
		float tt = t * t;
		float uu = u * u;
		float uuu = uu * u;
		float ttt = tt * t;
		Vector3 p = uuu * p0;
		p += (3 * uu) * t * p1;
		p += 3 * u * tt * p2;
		p += ttt * p3;
		return p;
	}
	
	public virtual void LateUpdate () {
		if (landingPoint != null) {
			var colliderPos = landingPoint.position;
			var p3 = colliderPos + landingPoint.up * 10;
			// The control points are p2 and a point 10 units above the landing point, so the path
			// descends onto the landing point along its up axis.
			var point = GetBezierPoint(time,p1,p2,p3,colliderPos);
			transform.position = point;
			// Pointing up along the last step keeps the projectile aligned with its direction of
			// travel.
			transform.up = point - prevVec;
			prevVec = point;		
			time += Time.deltaTime/travelTime;
			// Clamping to 1 puts the final position exactly on the landing point; with travelTime
			// 1.5, this takes about 1.5 seconds.
			if (time > 1) {time = 1;OnCollision();}
		}
		else
			rigidbody.velocity = transform.TransformDirection(Vector3.forward * 3000*Time.deltaTime);
	}
	
	public virtual void OnCollision () {
		var moonBeacon = (GameObject)Instantiate(
			beacon, landingPoint.position, transform.rotation);

		var mirrorT = moonBeacon.transform;
		mirrorT.parent = mirror;
		mirrorT.localScale = new Vector3(0.1f,0.1f,0.1f);
		var mirrorBehaviour = (BeaconBehavior)moonBeacon.GetComponent(typeof(BeaconBehavior));
		mirrorBehaviour.decaySpeed = decaySpeed;

		var localPos = mirrorT.localPosition;
		var rot = mirrorT.rotation;
		
		var planetBeacon = (GameObject)Instantiate(
			beacon, planet.transform.position, rot);
		var planetT = planetBeacon.transform;
		planetT.parent = planet;
		planetT.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		planetT.localPosition = localPos;
		var localBehaviour = (BeaconBehavior)planetBeacon.GetComponent(typeof(BeaconBehavior));
		localBehaviour.decaySpeed = decaySpeed;
		
		if (planetBeaconArray.length > 0)
			if ( ((planetBeaconArray[0] as GameObject) == null) || ((GameObject)planetBeaconArray[0]).transform.position != planetT.position ) {
				planetBeaconArray.Clear();
				moonBeaconArray.Clear();
			}
		// When three pairs are already stored, the oldest pair is destroyed, so at most three
		// remain after the push.
		if (planetBeaconArray.length >= 3){
			var oldBeacon = planetBeaconArray.Shift();
			Destroy(oldBeacon as GameObject);
			oldBeacon = moonBeaconArray.Shift();
			Destroy(oldBeacon as GameObject);
		}
		
		planetBeaconArray.Push(planetBeacon);
		moonBeaconArray.Push(moonBeacon);
		
		Destroy(this.gameObject,0.01f);
		if (landingPoint != null)
			Destroy(landingPoint.gameObject);
	}
	
	public virtual void Main () {
	}
}
