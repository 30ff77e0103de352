/*
 * Gives this object a random mesh from rockMeshes at start, replacing its MeshFilter's mesh.
 */
using UnityEngine;

[System.Serializable]
public class rockMesh : MonoBehaviour
{
	public Mesh[] rockMeshes;
	
	
	/// <summary>
	/// The integer Random.Range excludes its upper bound, so each index from 0 to Length-1 can be
	/// chosen.
	/// </summary>
	public virtual void  Start (){
	
		(gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = rockMeshes[Random.Range(0, rockMeshes.Length)];
	}
	
	public virtual void  Main (){
	}
}
