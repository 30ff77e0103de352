using System;
using UnityEngine;

[System.Serializable]
public class ArtefactRarity
{
    //%probability of each artefact to be active
    public int common;
    public int uncommon;
    public int rare;
}

[System.Serializable]
public class DynamicRange
{
    public float rMin;
    public float rMax;
}

[System.Serializable]
public class MyFlare
{
    public LensFlare sunFlare;

    public Color color1;
    public Color color2;
}

[System.Serializable]
public class DynamicElement
{
    public bool isEnabled;
    public GameObject myObject;
    public DynamicRange myRange;
    //all syncronized stuff is done for a [-1,1] value, this is the value for default
    public float defaultValue;
    /// <summary>
    /// When set, values drawn in the range are rounded to whole numbers.
    /// </summary>
    public bool integerRange;

    //used specifically for asteroid fields to know in what dimension apply the movement
    public Vector3 myAxis = new Vector3(0, 0, 0);

    //if there is a mismatch between sideA and sideB mmDistances for this object, we adjust the range
    public DynamicRange mmDistanceRange;
}

[System.Serializable]
public class Palette
{
    public Color[] palette;
}

[System.Serializable]
public class ArtefactArity
{
    /// <summary>
    /// Which artefact this entry counts, with number as how many of it.
    /// </summary>
    public int artefactIndex;
    public int number;
}
