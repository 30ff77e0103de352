/*
 * Groups the input, selector and animation clips that PlanetData's cartridge states use.
 */
using UnityEngine;

[System.Serializable]
public class Cartridge
{
	public InputMachine input;
	public Selector selector;
	
	public Animation animation;
	public AnimationClip[] clips;
}
