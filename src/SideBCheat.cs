/*
 * Holds serializable override settings for generating side B. The CheatActive options default to
 * Random, and effect and planetRadius default to -1. The palette fields can force a numbered
 * palette or supply debug colours as hex strings or a Palette.
 */
using UnityEngine;

[System.Serializable]
public class SideBCheat
{
    //Randomness
    public bool showAllSpecialObjects;
    public CheatActive isMirror, satellites;

    //Environment
    public int effect;

    //Movement
    public CheatActive rotation, revolution;

    //For the Player
    //Distances
    public CheatActive near;

    //Size
    public int planetRadius;

    //Palette
    public bool forcePalette;
    public int forcePaletteNum;
    public bool debugPalette;
    public string[] paletteHex;
    public Palette paletteColors;

    public SideBCheat()
    {
        isMirror     = CheatActive.Random;
        satellites   = CheatActive.Random;

        effect       = -1;

        rotation     = CheatActive.Random;
        revolution   = CheatActive.Random;

        near         = CheatActive.Random;

        planetRadius = -1;
    }
}
