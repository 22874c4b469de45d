 /*
  * Counts frames and sums frame time, then recomputes the average rate about four times per second
  * for FramesPerSecond.
  */
 using UnityEngine;

public class FPS : MonoBehaviour 
{
	private float frameCount = 0;
	private float dt = 0.0F;
	private float fps = 0.0F;
	private float updateRate = 4.0F;

 	void Update()
 	{
 		frameCount++;
 		dt += Time.deltaTime;
 		if (dt > 1.0/updateRate)
		{
			fps = frameCount / dt ;
 			frameCount = 0;
			dt -= 1.0f/updateRate;
 		}
 	}

	public float FramesPerSecond
	{
		get{ return fps; }
	}
}
