using UnityEngine;

/// <summary>
/// The palace where the beacon key is left again. Leaving it turns on the death ray; the moon is
/// then aligned with the ray and pulled in, and the rocks float (SIDEA 5). On the side A reprisal
/// leaving it releases the moon instead.
/// </summary>
[System.Serializable]
public class LeaveBeacon : MonoBehaviour {

	public ShootBeacon shoot;
	public LeaveWeaponSwapAnimation weaponSwap;
	public Collider playerCollider;
	public LevelManager levelManager;
	public Rocks rocks;
	public bool left;

	private bool leaving;

	public void OnTriggerEnter (Collider other) {
		if (other == playerCollider)
			StartCoroutine(RemoveBeacon(false));
	}

	// replay: the cheat or the save replay runs SetAligned itself, so only the key is taken.
	public System.Collections.IEnumerator RemoveBeacon (bool replay) {
		if (!leaving) {
			// Set before the wait so touches during the swap start nothing more.
			leaving = true;
			yield return new WaitForSeconds(weaponSwap.swapDuration);
			shoot.shootingActive = false;
			left = true;
			if (!replay) {
				if (PlanetData.sideAReprisal)
					StartCoroutine(levelManager.ReleaseMoon());
				else
					StartCoroutine(SetAligned(true));
			}
		}
	}

	// align: move the moon into the ray first; false keeps the moon where it is.
	public System.Collections.IEnumerator SetAligned (bool align) {
		yield return StartCoroutine(levelManager.PullMoon(align));
		rocks.ActivateGravity();
		if (PlayerPrefs.GetInt("SIDEA", 0) < 5)
			PlayerPrefs.SetInt("SIDEA", 5);
	}
}
