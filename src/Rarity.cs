/*
 * Rarity tiers: three Puzzle and three Extra levels, common to rare.
 */
using UnityEngine;

[System.Serializable]
public enum Rarity {
	PuzzleCommon = 0,
	PuzzleUncommon = 1,
	PuzzleRare = 2,
	ExtraCommon = 3,
	ExtraUncommon = 4,
	ExtraRare = 5
}
