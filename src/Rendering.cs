/*
 * Plain serializable data holder for two colors, two materials, renderers, index array and
 * override flag; it has no behavior.
 */
using UnityEngine;

[System.Serializable]
public class Rendering {
    public Color activeCol;
    public Color unactiveCol;
    public Material activeMat;
    public Material unactiveMat;
    public Renderer[] selectorRenderers;
    public int[] materialIndex;
    public bool overrideColor;
}
