/*
 * Links a planet artefact and its moon counterpart so that activating either opens both.
 * Activation unlocks an achievement, stores a PlayerPrefs flag, starts the open animation from
 * idle and gives the moon's renderers the open material. On the planet, once that clip ends,
 * Update loops the ping-pong clip and enables the planet's Constellations component. The moon side
 * triggers on collision, and the planet side can be forced on through startActive.
 */
using UnityEngine;

[System.Serializable]
public class ConstellationArtefact : MonoBehaviour {
    Animation animationComponent;
    Constellations constellations;

    public AnimationClip animationIdle;
    public AnimationClip animationOpen;
    public AnimationClip animationPingPong;

    public Transform planet;

    public ConstellationArtefact otherArtifact;

    public bool isOnMoon = false;
    public AudioSource audioActivate;

    public Material open;
    public Material closed;

    public bool startActive = false;
    private bool isActive;

    // Use this for initialization
    public virtual void Start() {
        animationComponent = (Animation)GetComponentInChildren(typeof(Animation));
        // Only the planet instance needs Constellations; the moon instance starts out showing the
        // closed material instead.
        if (!isOnMoon) {
            constellations = (Constellations) planet.GetComponentInChildren(typeof(Constellations));
        } else {
            foreach (Renderer renderer in GetComponentsInChildren(typeof(Renderer))) {
                renderer.material = closed;
            }
        }
    }

    // Update is called once per frame
    public virtual void Update() {
        // Activate returns early once isActive is set, so calling it every frame does work only on
        // the first call.
        if (startActive) {
            Activate();
        }

        // Fires once the open clip has stopped playing; switching the clip keeps this from running
        // again.
        if (!isOnMoon && animationComponent.clip == animationOpen && !animationComponent.isPlaying) {
            animationComponent.clip = animationPingPong;
            animationComponent.Play();
            constellations.enabled = true;
        }
    }

    public virtual void OnCollisionEnter() {
        if (isOnMoon && !isActive) {
            Activate();
            otherArtifact.Activate();
            audioActivate.Play();
        }
    }

    public virtual void Activate () {
        if (!isActive) {
            // Set before the partner is reached, so when the partner's Activate calls back into
            // this one, the call stops at the guard instead of recursing.
            isActive = true;

            MMSteamStats.UnlockAchievement(MMSteamStats.AchievementId.ACH_OBSERVER);
            PlayerPrefs.SetInt("OBS", 1);

            if (animationComponent.clip == animationIdle) {
                animationComponent.clip = animationOpen;
                animationComponent.Play();
            }

            if (!isOnMoon && otherArtifact) {
                otherArtifact.Activate();
            }

            if (isOnMoon) {
                audioActivate.Play();
                foreach (Renderer renderer in GetComponentsInChildren(typeof(Renderer))) {
                    renderer.material = open;
                }
            } else if (otherArtifact) {
                foreach (Renderer renderer in otherArtifact.GetComponentsInChildren(typeof(Renderer))) {
                    renderer.material = open;
                }
            }
        }
    }
}
