/*
 * Creates a STARSET object under starParent and fills it with 200 star copies. Each copy is scaled
 * to 30 and placed on layer 16.
 */
using UnityEngine;

[System.Serializable]
public class fd : MonoBehaviour
{
	
	public Transform star;
	public Transform starParent;
	
	
	
	
	
	public virtual void  Start (){
		GameObject starSet = new GameObject();
		starSet.name = "STARSET";	
		starSet.transform.parent = starParent;
		
		for (int k = 0;k < 200;k++){
			// Each star lands 8000 units from the world origin in a random direction.
			Transform s = (Transform)Instantiate(star, Random.onUnitSphere*8000, Quaternion.identity);
			s.localScale = new Vector3(30, 30, 30);
			s.parent = starSet.transform;
			s.gameObject.layer = 16;
		}
	}
	
	public virtual void  Main (){
	}
}
