/*
 * Empty MonoBehaviour with no fields or methods; it adds nothing.
 */
using UnityEngine;

[System.Serializable]
public class ExitToMenu : MonoBehaviour
{
}
