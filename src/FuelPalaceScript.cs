/*
 * Maps a FuelSize to a fuel amount and to the number of building tiers shown. getFuelToRecharge
 * indexes the table by the enum's integer value, and SetFuelSize both stores the size and toggles
 * the bottom, middle and top renderers to match.
 */
using UnityEngine;

[System.Serializable]
public class FuelPalaceScript : MonoBehaviour {
    /// <summary>
    /// Indexed by (int)fuelSize, so the enum's integer values must stay within 0–3.
    /// </summary>
    int[] fuelToRecharge = new int[] { 10, 25, 50, 75 };

    [SerializeField]
    FuelSize fuelSize;
    public Transform buildingBottom;
    public Transform buildingMiddle;
    public Transform buildingTop;

    public virtual int getFuelToRecharge () {
		return fuelToRecharge[(int) fuelSize];
	}

    public virtual void SetFuelSize(FuelSize size) {
        fuelSize = size;
        if (fuelSize == FuelSize.sphere) {
            buildingBottom.renderer.enabled = false;
            buildingMiddle.renderer.enabled = false;
            buildingTop.renderer.enabled = false;

        } else if (fuelSize == FuelSize.small) {
            buildingBottom.renderer.enabled = true;
            buildingMiddle.renderer.enabled = false;
            buildingTop.renderer.enabled = false;

        } else if (fuelSize == FuelSize.medium) {
            buildingBottom.renderer.enabled = true;
            buildingMiddle.renderer.enabled = true;
            buildingTop.renderer.enabled = false;

        } else {
            buildingBottom.renderer.enabled = true;
            buildingMiddle.renderer.enabled = true;
            buildingTop.renderer.enabled = true;
        }
    }
}
