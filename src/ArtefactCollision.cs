/*
 * Turns an artefact into a one-shot trigger that plays a sound, notifies sideBGenerator and then
 * pulses its colour every frame. Start gathers the renderers on this object, its children and the
 * optional otherPlanetArtefact hierarchy whose material matches ingameMaterial, and caches the two
 * endpoint colours. OnTriggerEnter sets activated, after which Update blends all gathered
 * renderers between those colours.
 */
using UnityEngine;

[System.Serializable]
public class ArtefactCollision : MonoBehaviour {
    public Material ingameMaterial;
    public Material activeMaterial;
    public AudioSource activationSound;
    public SideBGenarator sideBGenerator;
    public Transform otherPlanetArtefact;
    public bool activated = false;

    public Renderer[] renderers;
    public Color startColor;
    public Color endColor;
    public float pingPongSpeed = 2.05f;

    public virtual void Start() {
        UnityScript.Lang.Array renders = new UnityScript.Lang.Array();

        // Matching by name prefix lets instanced material copies, whose names gain a suffix, still
        // count as the in-game material.
        if (renderer && renderer.material.name.StartsWith(ingameMaterial.name)) {
            renders.Add(renderer);
        }

        foreach (Renderer childRenderer in GetComponentsInChildren(typeof(Renderer))) {
            if (childRenderer.material.name.StartsWith(ingameMaterial.name)) {
                renders.Add(childRenderer);
            }
        }

        if (otherPlanetArtefact) {
            if (otherPlanetArtefact.renderer && otherPlanetArtefact.renderer.material.name.StartsWith(ingameMaterial.name)) {
                renders.Add(otherPlanetArtefact.renderer);
            }

            foreach (Renderer childRenderer in otherPlanetArtefact.gameObject.GetComponentsInChildren(typeof(Renderer))) {
                if (childRenderer.material.name.StartsWith(ingameMaterial.name)) {
                    renders.Add(childRenderer);
                }
            }
        }

        renderers = (Renderer[])renders.ToBuiltin (typeof(Renderer));

        startColor = ingameMaterial.color;
        endColor = activeMaterial.color;
    }

    public virtual void OnTriggerEnter(Collider other) {
        // The flag makes the sound and the generator notification happen once, however many
        // colliders enter later.
        if (!activated) {
            activationSound.Play();
            sideBGenerator.ArtefactActivated();
            activated = true;
        }
    }

    public virtual void Update() {
        if (activated) {
            // PingPong runs 0..1..0 and squaring it eases the blend, e.g. 0.5 gives 0.25 of the
            // way to endColor; at speed 2.05 one full cycle lasts about 0.98 s.
            Color c = Color.Lerp(startColor,endColor,Mathf.PingPong(Time.time * pingPongSpeed, 1.0f) * Mathf.PingPong(Time.time * pingPongSpeed, 1.0f));

            foreach (Renderer activeRenderer in renderers) {
                activeRenderer.material.color = c;
            }
        }
    }
}
