using UnityEngine;

/// <summary>
/// The palace where the rotation key is left again: the mouse no longer turns the moon.
/// </summary>
[System.Serializable]
public class LeaveRotate : MonoBehaviour {

	public MoonRotation mirrorRotate;
	public LeaveWeaponSwapAnimation weaponSwap;
	public Collider playerCollider;
	public bool left;

	public void OnTriggerEnter (Collider other) {
		if (other == playerCollider)
			StartCoroutine(RemoveRotate());
	}

	public System.Collections.IEnumerator RemoveRotate () {
		yield return new WaitForSeconds(weaponSwap.swapDuration);
		// MoonRotation stays enabled: LevelManager's bridge waits for its reachedTarget. Automatic
		// at zero speed ignores the mouse.
		mirrorRotate.autoXAxis = 0;
		mirrorRotate.autoZAxis = 0;
		mirrorRotate.automatic = true;
		left = true;
	}
}
