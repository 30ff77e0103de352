/*
 * Outside the editor, saves a single screenshot on "c". When "r" toggles recording on, it writes
 * every frame as a PNG into a per-take folder on a fixed 25 fps game clock. The take number is
 * kept in PlayerPrefs so each recording gets a new folder, and the object survives scene loads.
 */
using System;
using UnityEngine;
using System.IO;


[Serializable]
public class MovieCapture : MonoBehaviour
{
	private String folderName = "Recording_MMEPTrailer_take";
	
	private String realFolder = String.Empty;
	
	private int frameRate = 25;
	
	public bool recording;
	
	/// <summary>
	/// Recording state: 0 is idle, 1 means the folder is not yet set up, 2 means capturing.
	/// </summary>
	private int startRecoring;
	
	private int take;
	
	private int count = 1;
	
	public virtual void  Awake ()
	{
		DontDestroyOnLoad (this.transform.gameObject);
		take = PlayerPrefs.GetInt("take",0);
	}
	
	public virtual void  Update ()
	{
		if(Application.isEditor == false )
		{
			if(Input.GetKeyDown ("c"))
			{
				String path = Directory.GetCurrentDirectory() + "/";
				String screenshotFilename = String.Format("{0}/MMEP_BETA{1}.png" , path , count);
				
				Application.CaptureScreenshot(screenshotFilename);
				count ++;
			}
			
			if(Input.GetKeyDown("r"))
			{	

				recording =!recording;
				if(recording )
				{
					take ++;
					PlayerPrefs.SetInt("take" , take);
				}
			}
			if(recording && startRecoring == 0 )
				startRecoring = 1;
			if(!recording && startRecoring == 2)
			{
				startRecoring = 0;
				Time.captureFramerate = 0;
			}
			
			
			if(startRecoring == 1 )
			{
				// Fixes game time at 1/25 s per frame, however long each screenshot takes to
				// write.
				Time.captureFramerate = frameRate;
				realFolder = Directory.GetCurrentDirectory() + "/" + folderName + PlayerPrefs.GetInt ("take",0);
				Directory.CreateDirectory(realFolder);
				startRecoring = 2;
			}
			
			if(recording && Screen.height != 720)
				Screen.SetResolution(1280 , 720 , false , 60);
				
				
			if(!recording && !Screen.fullScreen )	
				Screen.fullScreen = true;
			
			 if ( recording)
			{
				// For frame 37 of take 3 this writes "0037 shotMMEP_take3.png" into realFolder.
				String screenshotFilename = String.Format("{0}/{1:D04} " + "shot" + "MMEP" + "_take" + take.ToString() + ".png" , realFolder , Time.frameCount);
				
				Application.CaptureScreenshot(screenshotFilename);
			}
		
		}
		
	}
}
