using UnityEngine;

/// <summary>
/// The palace where the move key is left again: the moon can no longer be detached.
/// </summary>
[System.Serializable]
public class LeaveMove : MonoBehaviour {

	public MoonDetachMove detatchMoon;
	public MoonDetachMove detatchAtmosphere;
	public LeaveWeaponSwapAnimation weaponSwap;
	public Collider playerCollider;
	public bool left;

	public void OnTriggerEnter (Collider other) {
		if (other == playerCollider)
			StartCoroutine(RemoveMove(false));
	}

	// replay: the cheat or the save replay, which skips the swap's wait.
	public System.Collections.IEnumerator RemoveMove (bool replay) {
		if (!replay)
			yield return new WaitForSeconds(weaponSwap.swapDuration);
		detatchMoon.detatchActive = false;
		detatchAtmosphere.detatchActive = false;
		left = true;
	}
}
