/*
 * Each frame sets thisBoolean to whether every input lies within its inclusive bounds. Checking
 * stops at the first failure, but each output is still copied.
 */
using UnityEngine;

public class BooleanFromValues : MonoBehaviour
{
	public bool thisBoolean;
	
	public MyValues[] myValues = new MyValues[1];
	
	/// <summary>
	/// Returns the result of the most recent Update.
	/// </summary>
	public virtual bool AreAllWithinBounds () {
		return thisBoolean;
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		var allWithinBounds = true;
		
		for(var x = 0; x < myValues.Length; x++)
		{
			if(allWithinBounds)
			{
				var input = myValues[x].externalInputObject.output;
				
				if(input > myValues[x].maxThreshold || input < myValues[x].minThreshold)
					allWithinBounds = false;				
			}
			
			myValues[x].output = myValues[x].externalInputObject.output;
		}
		
		thisBoolean = allWithinBounds;
	}
}
