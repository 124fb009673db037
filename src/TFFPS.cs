/*
 * Draws a shadowed frame-rate label in the top-left corner, counting the frames this camera
 * renders.
 */
using UnityEngine;
using System.Collections;

public class TFFPS : MonoBehaviour {

	float frames;
	float dt;
	float deltaTime;
	string fps = "---";
	float updateRate = 2.0f;

	// Use this for initialization
	void Start () 
	{}

	IEnumerator UpdateFPS() 
	{
		WaitForSeconds delay = new WaitForSeconds(0.5f);
		while(true) 
		{
			yield return delay;
			fps = "FPS: " + ((int)(frames * 2)).ToString();
			frames = 0;
		}
	}
	
	void OnGUI() 
	{
		Rect labelPos = new Rect(10,10,200,30);
		Rect shadowLabelPos = new Rect(11,11,200,30);
		GUI.color = Color.black;
		GUI.Label(shadowLabelPos, fps);
		GUI.color = Color.white;
		GUI.Label(labelPos, fps);
	}

	void OnPreRender() 
	{
		frames++;
		dt += Time.deltaTime;
		// With updateRate 2, the label refreshes about every 0.5 s; 30 frames in 0.5 s shows 60.
		if(dt > 1.0f / updateRate) {
			fps = string.Empty + (int)(frames / dt);
			frames = 0;
			dt -= 1.0f / updateRate;
		}
	}
}
