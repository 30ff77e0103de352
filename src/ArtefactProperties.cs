/*
 * Component holding per-artefact settings: a Rarity, a MirrorMoonIndicator and an int fromSeason.
 */
using UnityEngine;

[System.Serializable]
public class ArtefactProperties : MonoBehaviour {
    public Rarity rarity = Rarity.PuzzleCommon;
    public MirrorMoonIndicator indicator = MirrorMoonIndicator.No;
    public int fromSeason;
}
