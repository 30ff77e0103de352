/*
 * Moves an empty carrier object around the planet, from start toward target, and shoots a local
 * beacon from it every beaconTime seconds. The carrier turns about the axis perpendicular to the
 * start and target directions from the planet centre. Within 0.5 units of target it jumps back to
 * start and raises targetHit. Each beacon is snapped to a sphere of radius planet scale x minus
 * 0.3. On side A or in mirror mode, a twin beacon is placed under mirror.
 */
using UnityEngine;

[System.Serializable]
public class AutoBeaconTrail : MonoBehaviour {
	public Transform start;
	public Transform target;
	public Transform planet;
	public Transform mirror;
	public UnityScript.Lang.Array beaconArray;
	public LevelManager levelManager;
	public float beaconTime = 0.1f;
	public float carrierSpeed = 0.7f;
	public float decaySpeed = 4.0f;
	public GameObject localBeacon;
	public AudioClip shootLocalAudio;
	public bool targetHit;

	private GameObject carrier;
	private Vector3 axis;
	private float timer;
	
	public virtual void Start () {
		carrier = new GameObject("BEACON CARRIER");
		// Parenting to planet makes the carrier follow the planet's own movement.
		carrier.transform.parent = planet;
		carrier.transform.position = start.position;
		timer = 0;
	}

	public virtual void OnDestroy(){
		Destroy(carrier);
	}
	
	public virtual void Update () {
		var carrierT = carrier.transform;
		var targetPos = target.position;
		// targetHit is true only on the frame of arrival, because the carrier is moved straight
		// back to start.
		if (Vector3.Magnitude(carrierT.position - targetPos) < 0.5f){
			carrierT.position = start.position;
			targetHit = true;
		}
		else
			targetHit = false;		
		var planetPos = planet.position;
		axis = Vector3.Cross(start.position - planetPos, targetPos - planetPos);
		// RotateAround takes degrees, so a carrierSpeed of 0.7 turns the carrier 0.7 degrees per
		// second.
		carrierT.RotateAround(planetPos, axis, carrierSpeed * Time.deltaTime);
		
		// With beaconTime 0.1, a beacon is shot on the first frame where the accumulated time
		// exceeds 0.1, and the timer then restarts from zero.
		if (timer > beaconTime) {
			ShootBeacon();
			timer = 0;
		}
		timer += Time.deltaTime;
	}
	
	public virtual void ShootBeacon () {
		var planetBeacon = (GameObject)Instantiate(localBeacon, carrier.transform.position, Quaternion.identity);
		var planetBeaconT = planetBeacon.transform;
		var localBeaconPosition = planetBeaconT.position;
		var planetPosition = planet.transform.position;
		planetBeaconT.parent = planet;
		// Example: with the planet at the origin, scale x 5 and the carrier at (10,0,0), the
		// beacon lands at (4.7,0,0).
		planetBeaconT.position = planetPosition + (localBeaconPosition - planetPosition).normalized * (planet.transform.localScale.x - 0.3f);
		planetBeaconT.localScale = new Vector3(0.1f,0.1f,0.1f);
		var localBeaconBehavior = (LocalBeaconBehavior)planetBeacon.GetComponent(typeof(LocalBeaconBehavior));
		localBeaconBehavior.decaySpeed = decaySpeed;
		localBeaconBehavior.shootLocalAudio = shootLocalAudio;

		if (levelManager.sideA || SideBGenarator.isMirror) {
			var mirrorBeacon = (GameObject)Instantiate(localBeacon, mirror.position, Quaternion.identity);
			var mirrorBeaconT = mirrorBeacon.transform;
			mirrorBeaconT.parent = mirror;
			mirrorBeaconT.localScale = new Vector3(0.1f,0.1f,0.1f);
			// Copying the local position places the twin at the same spot relative to mirror as
			// the beacon has relative to planet.
			mirrorBeaconT.localPosition = planetBeaconT.localPosition;
			var mirrorBeaconBehavior = (LocalBeaconBehavior)mirrorBeacon.GetComponent(typeof(LocalBeaconBehavior));
			mirrorBeaconBehavior.decaySpeed = decaySpeed;
			mirrorBeaconBehavior.onMoon = true;
		}
	}
	
	public virtual void Main () {
	}
}
