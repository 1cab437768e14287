using UnityEngine;

public class ScreenShot: MonoBehaviour 
{
   public string folder = "ScreenshotFolder";
	public int frameRate = 25;
 
private string realFolder = "";
 
	void Start () 
	{
		//SET THE TARGET FRAMERATE FOR THE GAME
		Time.captureFramerate = frameRate;
 
		//CREATE A FOLDER WHERE YOUR SCREESHOTS WILL BE SAVED.
		//THE FOLDER NAME WILL BE: folder string
		realFolder = folder;
		// Picks the first free name: folder, then folder1, folder2 and so on.
		for (int i=1;System.IO.Directory.Exists(realFolder)==true;i++){
			realFolder=folder+i;
		}
		System.IO.Directory.CreateDirectory(realFolder);
	}
 
	void Update() 
	{
		//SCREENSHOT FILE NAME, BASED ON FRAME COUNT. THIS NAME MAKE ALL THE SCREENSHOTS TAKEN APPEAR IN ORDER IN WINDOWS
		string name = string.Format("{0}/{1:D04} shot.png", realFolder, Time.frameCount );
 
		//TAKE SCREENSHOT
		Application.CaptureScreenshot(name);
	}
}
