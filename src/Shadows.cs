/*
 * On Awake, sets this renderer's shadow casting and receiving from the "shadows" preference: 0 or
 * unset turns both off, and any other value turns both on.
 */
using UnityEngine;

[System.Serializable]
public class Shadows : MonoBehaviour
{
    public virtual void Awake()
    {
        if (PlayerPrefs.GetInt("shadows", 0) == 0)
        {
            renderer.castShadows = false;
            renderer.receiveShadows = false;
        }
        else
        {
            renderer.castShadows = true;
            renderer.receiveShadows = true;
        }
    }
}
