/*
 * Turns on depth texture rendering for this object's camera, so shaders can read scene depth.
 */
using UnityEngine;

[System.Serializable]
public class CameraEffects : MonoBehaviour {
  public virtual void Start () {
    gameObject.camera.depthTextureMode = DepthTextureMode.Depth;
  }
}
