using UnityEngine;

/// <summary>
/// Random is 0, so an unset field means Random rather than No.
/// </summary>
[System.Serializable]
public enum CheatActive {
	Random = 0,
	Yes = 1,
	No = 2
}
