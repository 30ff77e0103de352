/*
 * Places the star field around a planet. If a StarsContainer holds prepared stars, they are
 * parented to the planet and given random scales, and the container is offset from the stored
 * planet position. If it does not, a debug set of stars is built from a seed stored in
 * PlayerPrefs. Each star is named from its position bands and coordinates, and stars whose
 * coordinate part of the name repeats an earlier star are replaced. Both paths end by pushing
 * every star out to a sphere of starSphereDistance around the world origin. OnDestroy detaches the
 * container so it is not destroyed with the planet hierarchy.
 */
using UnityEngine;

[System.Serializable]
public class GalaxyGenerator : MonoBehaviour
{
	public int debugStarsNumber = 1000;
	public GameObject star;
	public int starsDistance = 500;
	public int starSphereDistance = 133; //stars will be placed a the surface of a sphere of this radius

	public AnimationCurve intensityDistribution = new AnimationCurve(new Keyframe(0,0.5f), new Keyframe(1, 3));

	public GameObject[] starSystem;

	public StarColors starColors;
	public Transform planet;
	public Transform starCollector;

	public float starScaleFactor = 4;

	public StarsContainer starContainer;

	public virtual void Awake ()
	{
		starContainer = FindObjectOfType(typeof(StarsContainer)) as StarsContainer;
		if(starContainer != null && StarsContainer.starSystem == null) Debug.LogWarning("starContainer.starSystem is NULL!");
	} //end Awake()

	public virtual void Start ()
	{
		GameObject[] outerStars = null;
		int i;
		if(starContainer != null && StarsContainer.starSystem != null)
		{
			starContainer.transform.parent = planet;
			starSystem = StarsContainer.starSystem;
			starCollector = starContainer.transform;
			starContainer.transform.rotation = Quaternion.identity;
			for(i = 0; i < starSystem.Length; i++)
			{
				var starBillboard = starSystem[i].GetComponent(typeof(StarBillboard)) as StarBillboard;
				starBillboard.player = planet;
				starBillboard.staticStar = true;
				// The curve runs from 0.5 to 3, so with a factor of 4 scales fall between 0.125
				// and 0.75; outer stars get half that.
				starBillboard.scaleFactor = intensityDistribution.Evaluate(Random.Range(0.0f, 1.0f))/ starScaleFactor;
				starBillboard.UpdateScale();
			}

			outerStars = StarsContainer.outerStars;
			for(i = 0; i < outerStars.Length; i++)
			{
				var outerStarBillboard = outerStars[i].GetComponent(typeof(OuterStarBillboard)) as OuterStarBillboard;
				outerStarBillboard.player = planet;
				outerStarBillboard.scaleFactor = intensityDistribution.Evaluate(Random.Range(0.0f, 1.0f))/ starScaleFactor * 0.5f;
				outerStarBillboard.UpdateScale();
			}
			
			// Example: a planetPos of (600,500,500) gives an offset of (100,0,0), and the
			// collector is placed at (-100,0,0).
			var offsetPos = PlanetData.planetPos - new Vector3(500,500,500);
			starCollector.position = -offsetPos;
			
		}
		else
		{
			starCollector = new GameObject("STARSCONTAINER_DEBUG").transform;
			starCollector.transform.parent = planet;
			starSystem = new GameObject[debugStarsNumber];
			// A fixed seed makes the debug galaxy repeat between runs; the default string is used
			// when no seed is stored.
			Random.seed = UnityScript.Lang.UnityBuiltins.parseInt(PlayerPrefs.GetString("GalaxySeed", "000022"));
			for(i = 0; i < debugStarsNumber; i++)
			{
				starSystem[i] = Instantiate(star, transform.position, Quaternion.identity) as GameObject;
				(starSystem[i].GetComponent(typeof(StarBillboard)) as StarBillboard).player = planet;
				(starSystem[i].GetComponent(typeof(StarBillboard)) as StarBillboard).staticStar = true;
				// Integer Range excludes its maximum, so each offset lies in -starsDistance ..
				// starsDistance - 1.
				var x = Random.Range(-starsDistance, starsDistance);
				var y = Random.Range(-starsDistance, starsDistance);
				var z = Random.Range(-starsDistance, starsDistance);
				starSystem[i].transform.position = transform.position + new Vector3(x, y, z);
				(starSystem[i].GetComponent(typeof(StarBillboard)) as StarBillboard).scaleFactor = intensityDistribution.Evaluate(Random.Range(0.0f, 1.0f));
				StarName(starSystem[i], i);
				starSystem[i].transform.parent = starCollector;
				// Substring(6) skips the three band letters and the three-digit index, leaving
				// only the coordinates; a match destroys the new star and i-- repeats the slot
				// with fresh random values.
				for(var a = 0; a < i; a++)
				{
					if(starSystem[a].name.Substring(6) == starSystem[i].name.Substring(6))
					{
						Destroy(starSystem[i]);
						i--;
						break;
					}
				}
				
			}
		} //end if

		//assign the actual position of the star
		for(i = 0; i < starSystem.Length; i++)
		{
			// Normalizing the world position and scaling it moves each star onto the sphere while
			// keeping its direction from the origin.
			starSystem[i].transform.position = starSystem[i].transform.position.normalized * starSphereDistance;
		}

		//assign the actual position of outer stars
		if(outerStars != null)
		{
			for(i = 0; i < outerStars.Length; i++)
			{
				outerStars[i].transform.position = outerStars[i].transform.position.normalized * starSphereDistance;
			}
		}
		
			
	} // end Start()

	public virtual void OnDestroy()
	{
		// Unparenting keeps the shared container alive when the planet hierarchy is destroyed.
		if(starContainer) starContainer.transform.parent = null;
	}

	/// <summary>
	/// Builds a name of three band letters, a three-digit index and the three coordinates shifted
	/// by 500, with any minus signs removed.
	/// </summary>
	public virtual void StarName(GameObject star, int starNumber)
	{
		var pos = star.transform.position;
		var colorPos = new string[]{"B", "C", "D"};
		var colorList = new string[]{"A","E","I","U","Y","J","K","L","T","X",};
		// Ten bands cover -starsDistance..starsDistance in fifths; each upper bound has +1 and the
		// checks are strict, so a value on a shared edge falls in the higher band.
		var listArea = new Vector2[] {new Vector2(-starsDistance, -starsDistance * 4/5 + 1), new Vector2(-starsDistance *4/5, -starsDistance *3/5 + 1), new Vector2(-starsDistance *3/5, -starsDistance *2/5 + 1), 
			new Vector2(-starsDistance *2/5, -starsDistance *1/5 + 1), new Vector2(-starsDistance *1/5, 1), new Vector2(0, starsDistance *1/5 + 1), new Vector2(starsDistance *1/5, starsDistance *2/5 + 1), 
			new Vector2(starsDistance *2/5, starsDistance *3/5 + 1), new Vector2(starsDistance *3/5, starsDistance *4/5 + 1), new Vector2(starsDistance *4/5, starsDistance + 1)
			};
		var posArray = new int[] {(int)pos.x, (int)pos.y, (int)pos.z};
		for(var i = 0; i < 3; i++)
		{
			for(var n = 0; n < listArea.Length; n++)
			{
				// A coordinate outside every band keeps its default letter, B, C or D for x, y or
				// z.
				if(posArray[i] > listArea[n].x && posArray[i] < listArea[n].y) colorPos[i] = colorList[n];
			}
		}
		
		star.name = colorPos[0] + colorPos[1] +  colorPos[2]; 
		star.name += starNumber.ToString("000");
		// Example: position (-450, 0, 120) with index 7 falls in bands A, Y and K, giving
		// "AYK007050500620".
		star.name += (pos.x + 500).ToString("000") + (pos.y + 500).ToString("000") + (pos.z + 500).ToString("000");
		star.name = star.name.Replace("-", "");
	} //end StarName()
}
