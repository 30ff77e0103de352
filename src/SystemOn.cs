/*
 * Mirrors the systemOn input into the static systemIsOn flag, which drives a light. Switching on
 * starts ActivateMonitor, which toggles targetLight between 0 and 0.4 and then settles on 0.4.
 * Switching off sets it to 0. Update eases the intensity towards that target at 5 units per
 * second, so going from 0 to 0.4 takes 0.08 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SystemOn : MonoBehaviour
{
	public InputMachine systemOn;
	public Light systemLight;
	
	private static bool _systemIsOn = false;
	public static bool systemIsOn
	{
		get { return _systemIsOn ;}
		set {_systemIsOn = value ;}
	}
	
	public float targetLight;

	public float flickerTime = 0.1f;
	public int flickers = 3;
	private float t = 0;
	
	public virtual void Start()
	{
		if(systemIsOn)
		{
			StartCoroutine(ActivateMonitor());
			systemOn.startValueX = 1;
		}
	}
	public virtual void Update()
	{
		int flickerSpeed = 5;
		
		systemLight.intensity = Mathf.MoveTowards(systemLight.intensity, targetLight, flickerSpeed * Time.deltaTime);
		
		if(systemOn.output == 1 && systemIsOn == false)
		{
			systemIsOn = true;
			StartCoroutine(ActivateMonitor());
		}
		if(systemOn.output == 0 && systemIsOn)
		{
			systemIsOn = false;
			targetLight = 0;
		}
	}
	
	public virtual IEnumerator ActivateMonitor()
	{
		int i = 0;
		while(i < flickers && systemIsOn)
		{
			t += Time.deltaTime;
			// Each toggle waits flickerTime plus a random offset of up to 0.1 seconds either way.
			if(t > flickerTime + Random.Range(-0.1f, 0.1f))
			{
				if(targetLight > 0)
					targetLight = 0;
				else targetLight = 0.4f;
				i ++;
				t = 0;
			}
			yield return null;
		}
		// Ends on 0.4 whatever the toggle count left, unless the system was switched off meanwhile.
		if(systemIsOn)
			targetLight = 0.4f;
	}
}
