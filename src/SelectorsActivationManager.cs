/*
 * Unlocks selectors in stages. Start loads the static stage from the PlayerPrefs key Stage. Each
 * Update enables the selectors of every stage up to the current one and tests the condition for
 * the next. Stages 0 to 2 advance when all the needed inputs are at 1 or more, stage 3 when SIDEA
 * exceeds 3, and stage 6 when SIDEB exceeds 0. No branch here moves the stage on from 4 or 5.
 * Stage 7 sets allStagesActive, which stops the switch, and every stage change is saved.
 */
using UnityEngine;

[System.Serializable]
public class SelectorsArray
{
	public InputMachine[] inputs;
}

[System.Serializable]
public class SelectorsActivationManager : MonoBehaviour
{
	public static int stage = 0;
	
	public int debugStage;
	public bool overrideStage;
	public bool debugMode;
	
	public SelectorsArray[] activeStageSelectors;
	public SelectorsArray[] stageInputsNeeded;
	public SelectorsArray debugInputs;
	
	public bool allStagesActive;
	
	private int soundsOn;
	
	public virtual void Start()
	{
		// In the editor, writing the current static stage first makes the read below return that
		// stage.
		if(Application.isEditor && overrideStage)
			PlayerPrefs.SetInt("Stage", stage);
		
		if(debugMode && Application.isEditor)
		{
			for (int i = 0; i < debugInputs.inputs.Length; i++) 
			{
				debugInputs.inputs[i].startValueX = 1;
			}
		}
		stage = PlayerPrefs.GetInt("Stage", 0);
	}
	
	public virtual void Update()
	{
		debugStage = stage;
		
		if(!allStagesActive)
		{
			switch(stage)
			{
			case 0:
				ActivateSelectorsBasedOnStage(0);
				if(AdvanceStagesBasedOnInputs(0))
					stage = 1;
			break;
			case 1:
				ActivateSelectorsBasedOnStage(1);
				if(AdvanceStagesBasedOnInputs(1))
					stage = 2;
			break;
			case 2:
				ActivateSelectorsBasedOnStage(2);
				if(AdvanceStagesBasedOnInputs(2))
					stage = 3;
			break;
			case 3:
				ActivateSelectorsBasedOnStage(3);
				if(PlayerPrefs.GetInt("SIDEA", 0) > 3)
					stage = 4;
			break;
			case 4:
				ActivateSelectorsBasedOnStage(4);
			break;
			case 5:
				ActivateSelectorsBasedOnStage(5);
			break;
			case 6:
				ActivateSelectorsBasedOnStage(6);
				if(PlayerPrefs.GetInt("SIDEB", 0) > 0)
					stage = 7;
			break;
			case 7:
				ActivateSelectorsBasedOnStage(7);
				allStagesActive = true;
				break;
			}
		}
		if(stage != PlayerPrefs.GetInt("Stage", 0))
			PlayerPrefs.SetInt("Stage", stage);
	}
	public virtual void ActivateSelectorsBasedOnStage(int val)
	{
		// For example, stage 2 enables arrays 0, 1 and 2. Entries of array 3 are skipped while
		// PlanetData.lockDisk is set.
		for (int j = 0; j < (val+1); j++) 
		{
			for (int i = 0; i < activeStageSelectors[j].inputs.Length; i++) 
			{
				if (j == 3 && PlanetData.lockDisk)
					continue;
				
				if(!activeStageSelectors[j].inputs[i].selector.selectorActive)
					activeStageSelectors[j].inputs[i].selector.selectorActive = true;
			}
		}
	}
	
	public virtual bool AdvanceStagesBasedOnInputs(int i)
	{
		// Returns true only when every needed input is at 1 or more. An empty list also returns
		// true.
		bool enoughInputValues = true;
		
		for (int j = 0; j < stageInputsNeeded[i].inputs.Length; j++) 
		{
			if(stageInputsNeeded[i].inputs[j].output < 1)
				enoughInputValues = false;
		}
		return enoughInputValues;
	}
}
