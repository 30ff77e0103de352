/*
 * Scales the object uniformly by its distance to the player times scaleFactor. For example, a
 * distance of 200 with a factor of 0.5 gives 100 on each axis. Nothing in this class calls
 * UpdateScale.
 */
using UnityEngine;

[System.Serializable]
public class OuterStarBillboard : MonoBehaviour
{
    public Transform player;
    public float scaleFactor = 1.0f;
    
    public virtual void UpdateScale()
    {
    	float distance = Vector3.Distance(transform.position, player.position);
    	float finalScale = distance * scaleFactor;
    	
    	transform.localScale = new Vector3(finalScale, finalScale, finalScale);
    }
}
