/*
 * Watches a row of activators that must be switched on in order, and builds a bridge once all of
 * them are on. Update switches off any activator that comes on before its predecessor; when all
 * are active, it locks them on, starts GenerateBridge, sets the ending flag and turns the beacon
 * local. GenerateBridge fades mirror and planet pieces in as pairs, one pair every
 * bridgePieceDelay. UndoBridge reverses this from the last pair to the first, then re-enables the
 * check.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BridgeEnding : MonoBehaviour {
  public Activator[] activators;
  private bool sequenceDone;
  public float pitchVariation = 0.1f;
  public GameObject[] toMirrorPieces;
  public GameObject[] toPlanetPieces;
  public ShootBeacon shootBeacon;
  public bool generatingBridge;
  private float bridgePieceDelay = 0.2f;
  
  public virtual void Start () {
    for (int i = 0; i < activators.Length; i++) {
      // Pitch rises with index; with the default 0.1, the third activator (i = 2) plays 0.2
      // higher.
      activators[i].GetComponent<AudioSource>().pitch += i * pitchVariation;
    }
  }

  public virtual void Update () {
    if (!sequenceDone) {
      bool allActivated = true;
      for (int i = 0; i < activators.Length; i++) {
        // An activator switched on while the one before it is off is switched back off after one
        // second.
        if (i > 0 && activators[i-1] && !activators[i-1].activated && activators[i].activated) {
          StartCoroutine(activators[i].Deactivate(1f));
        }
        if (!activators[i].activated) {
          allActivated = false;
        }
      }
      if (allActivated) {
        foreach (Activator activator in activators) {
          activator.stayActive = true;
        }
        generatingBridge = true;
        StartCoroutine(GenerateBridge());
        EndingAnimation.endingStart = true;
        shootBeacon.beaconType = BeaconType.Local;
        sequenceDone = true;
      }
    }
  }
  
  public virtual IEnumerator GenerateBridge () {
    // toPlanetPieces is indexed with the same i, so it needs at least as many entries as
    // toMirrorPieces.
    for (int i = 0; i < toMirrorPieces.Length; i++) {
      // Checked before each pair, so UndoBridge clearing the flag stops any further pieces from
      // appearing.
      if (generatingBridge) {
        StartCoroutine(ShowPiece(toMirrorPieces[i], 0, 0.92f));
        StartCoroutine(ShowPiece(toPlanetPieces[i], 0, 0.92f));
        yield return new WaitForSeconds(bridgePieceDelay);
      }
    }
  }
  
  public virtual IEnumerator UndoBridge () {
    generatingBridge = false;
    foreach (Activator activator in activators) {
      activator.stayActive = false;
      StartCoroutine(activator.Deactivate(0f));
    }
    for (int i = toMirrorPieces.Length - 1; i > -1; i--) {
      StartCoroutine(ShowPiece(toMirrorPieces[i], 0.92f, 0));
      StartCoroutine(ShowPiece(toPlanetPieces[i], 0.92f, 0));
      yield return new WaitForSeconds(bridgePieceDelay);
    }
    // Set only after every pair has started fading out, so Update cannot restart the bridge
    // midway.
    sequenceDone = false;
  }
  
  public virtual IEnumerator ShowPiece (GameObject piece, float from, float to) {
    piece.SetActive(true);
    float t = 0.0f;
    // On the last frame t / bridgePieceDelay can pass 1; Lerp clamps it, so alpha ends at exactly
    // 'to'.
    while (t < bridgePieceDelay) {
      t += Time.deltaTime;
      float newAlpha = Mathf.Lerp(from, to, t / bridgePieceDelay);
      Color color = piece.renderer.material.color;
      color.a = newAlpha;
      piece.renderer.material.color = color;
      yield return null;
    }
    piece.transform.localScale = new Vector3(1, 1, 1);
  }

}
