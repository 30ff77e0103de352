using UnityEngine;

[System.Serializable]
public class StarBillboard : MonoBehaviour
{
	public Transform player;
	public float scaleFactor = 1.0f;
	public bool staticStar;
	
	/// <summary>
	/// Static stars are scaled once at start, when a player is assigned.
	/// </summary>
	public virtual void Start()
	{
		if(staticStar && player)
			UpdateScale();
	}
	
	public virtual void Update()
	{
		// Skipped when no player is assigned.
		if(!staticStar && player)
			UpdateScale();
	}
	
	public virtual void UpdateScale()
	{
		float distance = Vector3.Distance(transform.position, player.position);
		float finalScale = distance * scaleFactor;
		
		transform.localScale = new Vector3(finalScale, finalScale, finalScale);
	}
}
