/*
 * Builds star constellations on the sky sphere that the galaxy generator fills with stars. Start
 * places 26 cluster points at distance starDist in every axis, diagonal and edge direction. It
 * groups nearby stars into clusters and rotates the group to match the planet before parenting it
 * there. In each cluster it chains stars with thin quad meshes from createMesh and attaches a name
 * label. A position-keyed table shared by all clusters counts the lines at each star. RandomName
 * is a separate deterministic name generator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Constellations : MonoBehaviour  
{	
	public GameObject mirror;
	public Transform planet;
	public GalaxyGenerator galaxyGenerator;
	public float maxPlanetDistanceFromCenter = 400f;
	public bool debugActive = false;
	public Material lineMaterial;
	public GameObject constLabel;
	public int maxLinesPerStar = 3;
	public int maxLinesPerConstellation = 30;
	public float moreLineProbability = 0.7f;
	public float lineProbability = 0.7f;

	public float lineWidth = 1;
	
	public float minStarDist = 10f;
	public float minLineLength = 1f;
	public float maxLineLength = 10f;
	public float moonLineWidth = 0.2f;

	public int constellationHeight = 12;
	
	public int clusterRadius = 10;
	/// <summary>
	/// Must stay at 26, the number of directions positioned in Start.
	/// </summary>
	private int clusterNum = 26;
	private GameObject[] clusterPoints;
	private UnityScript.Lang.Array[] clusters;
		
	/// <summary>
	/// 37 characters; RandomName indexes into this string by seed.
	/// </summary>
	private static string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ 123456789-";
	public int count = 0;
	public bool showMoonConst = false;
	public bool showPlanetConst = false;
	
	public Constellations()
	{
		clusterPoints = new GameObject[clusterNum];
	}
	
	/// <summary>
	/// Runs once, and it needs the galaxy generator's stars to exist already, because it reads them
	/// at world positions.
	/// </summary>
	public virtual void Start () 
	{
		var starMap = new Hashtable();
		var starArr = galaxyGenerator.starSystem;
		var starDist = galaxyGenerator.starSphereDistance;

		//PARENTS
		var constellations = new GameObject();
		constellations.name = "CONSTELLATIONS";

		GameObject constellationsMoon;
		if (showMoonConst)
		{
			constellationsMoon = new GameObject();
			constellationsMoon.name = "MOON_CONSTELLATIONS";
			constellationsMoon.transform.parent = mirror.transform;
		}
			
		for (var i = 0; i < clusterNum; i++)
		{
			clusterPoints[i] = new GameObject("Cluster" + i);	
			clusterPoints[i].transform.parent = constellations.transform;	
		}
	
		clusterPoints[0].transform.position = new Vector3(starDist, 0, 0);
		clusterPoints[1].transform.position = new Vector3(-starDist, 0, 0);
		clusterPoints[2].transform.position = new Vector3(0, starDist, 0);
		clusterPoints[3].transform.position = new Vector3(0, -starDist, 0);
		clusterPoints[4].transform.position = new Vector3(0, 0, starDist);
		clusterPoints[5].transform.position = new Vector3(0, 0, -starDist);

		//MORE
		var side = starDist / Mathf.Sqrt(2);
		var corner = starDist / Mathf.Sqrt(3);
		clusterPoints[6].transform.position = new Vector3(corner, corner, corner);
		clusterPoints[7].transform.position = new Vector3(-corner, corner, corner);
		clusterPoints[8].transform.position = new Vector3(corner, -corner, corner);
		clusterPoints[9].transform.position = new Vector3(corner, corner, -corner);
		clusterPoints[10].transform.position = new Vector3(-corner, -corner, corner);
		clusterPoints[11].transform.position = new Vector3(corner, -corner, -corner);
		clusterPoints[12].transform.position = new Vector3(-corner, corner, -corner);
		clusterPoints[13].transform.position = new Vector3(-corner, -corner, -corner);

		clusterPoints[14].transform.position = new Vector3(side, side, 0);
		clusterPoints[15].transform.position = new Vector3(side, 0, side);
		clusterPoints[16].transform.position = new Vector3(0, side, side);
		clusterPoints[17].transform.position = new Vector3(side, -side, 0);
		clusterPoints[18].transform.position = new Vector3(side, 0, -side);
		clusterPoints[19].transform.position = new Vector3(0, side, -side);
		clusterPoints[20].transform.position = new Vector3(-side, side, 0);
		clusterPoints[21].transform.position = new Vector3(-side, 0, side);
		clusterPoints[22].transform.position = new Vector3(0, -side, side);
		clusterPoints[23].transform.position = new Vector3(-side, -side, 0);
		clusterPoints[24].transform.position = new Vector3(-side, 0, -side);
		clusterPoints[25].transform.position = new Vector3(0, -side, -side);

		//ROTATE SAME WAY AS PLANET
		constellations.transform.localEulerAngles = planet.localEulerAngles;
		constellations.transform.parent = planet;
		
		var starList = new ArrayList(starArr);
		
		clusters = new UnityScript.Lang.Array[clusterNum];	
		for (var c_index = 0; c_index < clusterNum; c_index++)
		{
			clusters[c_index] = new UnityScript.Lang.Array();
			// The floored squared distance is compared directly with clusterRadius, so 10 admits
			// stars within about 3.16 units. Matched stars are then removed from starList, so each
			// star joins at most one cluster: the first one by index.
			for (var index = 0; index < starList.Count; index++)
				if (Mathf.Floor(Vector3.SqrMagnitude((starList[index] as GameObject).transform.position - clusterPoints[c_index].transform.position)) < clusterRadius)						
					clusters[c_index].Add(starList[index]);
					
			foreach (GameObject star in clusters[c_index])
			{
				starList.Remove(star);
			}
		}
		
		// Squared once here so they can be compared with SqrMagnitude without square roots; a
		// minStarDist of 10 becomes 100.
		minStarDist *= minStarDist;
		maxLineLength *= maxLineLength;
		minLineLength *= minLineLength;
		
		for (var c_index = 0; c_index < clusterNum; c_index++)
		{		
			//STAR OBJECT ARRAY + FIRST STAR THAT AREN'T CONNECTED
			var starListForVicinity = new List<Transform>();
			// Overwritten for each cluster, so the line limit runs from 5 to 9; cluster 7 gets 5 +
			// 2 = 7.
			maxLinesPerConstellation = 5 + c_index % 5;
			var numOfStars = clusters[c_index].length;
			var numOfLines = 0;
			
			if (numOfStars < 2)
				continue;
						
			// The chain begins at the cluster's second star, not its first, and marks it with
			// scale 3.
			var prevStar = (clusters[c_index][1] as GameObject).transform;
			prevStar.localScale = new Vector3(3, 3, 3);
			starListForVicinity.Add(prevStar);
						
			for (var i = 0; i < numOfStars && numOfLines < maxLinesPerConstellation; i++)
			{
				for (var j = 0; j < numOfStars; j++)
				{
					var scanStar = (clusters[c_index][j] as GameObject).transform;
					var scanStarPos = scanStar.position;
					
					// MAX LINES FROM A STAR
					var lineCount = 0;
					// Counts are keyed by world position and shared across clusters, so stars at
					// identical positions share one counter.
					if (starMap.ContainsKey(scanStarPos))
						lineCount = (int)starMap[scanStarPos];

					if (lineCount >= maxLinesPerStar) continue;

					// TOO CLOSE TO OTHER STARS ???
					var tooClose = false;
					// Every chain member, the current star included, sits in this list. With a
					// positive minStarDist, a star already in the chain is therefore always
					// rejected, as is any star too near one.
					foreach (var vicinityStar in starListForVicinity)
					{
						var starViciPos = vicinityStar.position;
						if (Vector3.SqrMagnitude((starViciPos - scanStarPos)) < minStarDist)
						{
							tooClose = true;
							break;
						}
					}
					
					if (tooClose) continue;

					var currPos = prevStar.position;
					// The bounds are exclusive and squared. With min 1 and max 10 before squaring,
					// a star 5 units away gives 25 and is accepted, while one 11 away gives 121
					// and is rejected.
					var lineLength = Mathf.Floor(Vector3.SqrMagnitude((scanStarPos - currPos)));
					// WITHIN LINE LENGTH LIMITS ???
					if (lineLength < maxLineLength && lineLength > minLineLength)
					{
						createMesh(constellations, scanStarPos, currPos, lineWidth, false, lineMaterial);
						scanStar.localScale = new Vector3(3, 3, 3);	

						//INC STAR COUNTER FOR NEW STAR						
						if (lineCount==0) starMap.Add(scanStarPos, 1); else starMap[scanStarPos]= ++lineCount;

						//INC STAR COUNTER FOR LAST STAR IF THERE WAS A LINE
						var lastCount = 0;
						if (starMap.ContainsKey(currPos))
							lastCount = (int)starMap[currPos];					
 
						if (lastCount == 0) starMap.Add(currPos, 1); else starMap[currPos] = ++lastCount; 
												
						numOfLines++;	
						
						starListForVicinity.Add(scanStar);
						prevStar = scanStar;
						// Only one line is added per outer pass. A pass that finds no candidate
						// leaves prevStar unchanged, so the remaining passes repeat the same scan
						// and add nothing.
						break;
					}
				}
			}
					
			// Chains longer than six stars get a closing line from an earlier member back to the
			// last star. With 8 members in cluster 12, start = 1 + 12 % 5 = 3.
			if (starListForVicinity.Count > 6)
			{
				var start = 1 + c_index % (starListForVicinity.Count - 3);
				var endStar = starListForVicinity[start];
				createMesh(constellations, endStar.position, prevStar.position, lineWidth, false, lineMaterial);
			}
			
			if (starListForVicinity.Count > 1)
			{
				var labelObj = Instantiate(constLabel, Vector3.zero, Quaternion.identity) as GameObject;	
				labelObj.transform.parent = constellations.transform;

				// The label goes on the middle chain star, or one before it when that star has the
				// same name as the galaxy's first star.
				var numIndex = starListForVicinity.Count / 2;
				Transform labelStar = starListForVicinity[numIndex];
				if (labelStar.gameObject.name == starArr[0].name)
				{
					numIndex = starListForVicinity.Count / 2 - 1;
					labelStar = starListForVicinity[numIndex];
				}

				(labelObj.GetComponent(typeof(TEXTFOLLOW)) as TEXTFOLLOW).target = labelStar;
				(labelObj.GetComponent(typeof(GUIText)) as GUIText).text = labelStar.gameObject.name.Substring(0, 6);
	 		}	
		}
	}

	/// <summary>
	/// Returns the same name for the same seed. Seed 10 gives length 4 + 10 % 5 = 4 and indices 10,
	/// 20, 30, then 40 % 37 = 3, which spells "KU4D".
	/// </summary>
	public static string RandomName(int seed)
	{
		var minNameChars = 4;
		var maxNameChars = 9;
		// seed % 5 ranges over 0 to 4, so names are 4 to 8 characters long and never reach
		// maxNameChars.
		var nameLength=minNameChars+(seed%(maxNameChars-minNameChars));
		string name=string.Empty;
		// A negative seed gives a negative remainder here and so an invalid index; a seed that is
		// a multiple of 37 steps by 0 and repeats 'A'.
		var ri = seed % letters.Length;
		for (var i=0;i<nameLength;i++)
		{
			name=name+letters[ri];
			ri=(ri+seed)%letters.Length;
		}
		return name;
	}
	
	/// <summary>
	/// Builds a flat four-vertex strip from pos1 to pos2 with vertices relative to pos1, then
	/// places the object at pos1. Each call adds 1 to count.
	/// </summary>
	public virtual GameObject createMesh (GameObject starParent, Vector3 pos1, Vector3 pos2, float lineWidth, bool reverse, Material mat)
	{
		count++;
		GameObject myLine = new GameObject("ConstLine");
		myLine.layer = 17;
		myLine.AddComponent(typeof(MeshFilter));
		myLine.AddComponent(typeof(MeshRenderer));
		
		if (starParent != null)
			myLine.transform.parent = starParent.transform;
		
		Vector3[] vertices = new Vector3[4];
	
		// The width runs along the normal of the plane through the origin and both points. If the
		// points lie on one line through the origin, the cross product is zero and the strip has
		// no width.
		Vector3 perpendicular = Vector3.Cross(pos1, pos2);
		perpendicular.Normalize();	
		var widthOffset = lineWidth / 2;
	
		// Vertices 0 and 1 sit on the negative width side at the start and end, and vertices 2 and
		// 3 on the positive side.
		vertices[0] = new Vector3(0,0,0) - perpendicular * widthOffset;
		vertices[1] = pos2-pos1 - perpendicular * widthOffset;	
		vertices[2] = perpendicular * widthOffset;
		vertices[3] = pos2-pos1 + perpendicular * widthOffset;

		
		var mesh = new Mesh();
		mesh.Clear();
		mesh.vertices = vertices;	
	
		int[] indices = new int[6];
		// The two index sets wind the same two triangles in opposite directions, which decides
		// which face of the strip is front-facing.
		if (reverse)
 		{
			indices[0] = 0;
			indices[1] = 1;
			indices[2] = 2;
			indices[3] = 3;
			indices[4] = 2;
			indices[5] = 1;
		}
 		else
		{
			indices[0] = 2;
			indices[1] = 1;
			indices[2] = 0;
			indices[3] = 1;
			indices[4] = 2;
			indices[5] = 3;
		}
  		
  		mesh.triangles = indices;	
	
 		Vector2[] uv = new Vector2[4];
		// UVs are the x and y components of each vertex, so texture mapping follows the strip's
		// local coordinates.
		uv[0] = new Vector2(vertices[0].x, vertices[0].y);
		uv[1] = new Vector2(vertices[1].x, vertices[1].y);
		uv[2] = new Vector2(vertices[2].x, vertices[2].y);
		uv[3] = new Vector2(vertices[3].x, vertices[3].y);
		
			
		mesh.uv = uv;	
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
	
		MeshFilter meshFilter = myLine.GetComponent(typeof(MeshFilter)) as MeshFilter;
		meshFilter.renderer.material = mat;
		(myLine.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		(myLine.GetComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh = mesh;

		myLine.transform.position = pos1;							
		
		return myLine;	
	}
}
