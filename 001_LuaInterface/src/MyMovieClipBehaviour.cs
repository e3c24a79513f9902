using UnityEngine;

/// <summary>
/// Component class to play EasyMotion2D movies in Unity.
///
/// </summary>
[AddComponentMenu("HYEditor/MyMovieClipBehaviour")]
class MyMovieClipBehaviour : MovieClipBehaviour
{

	public MyMovieClipBehaviour()
	{
		
	}
	
	/// <summary>
	/// Replaces the base update so every render goes through MyRenderFrame. That stamps
	/// lastInterval, so the next render waits updateInterval seconds more.
	/// </summary>
	public override void OnUpdate()
	{

		// update the movie clip
		if( movieClip != null )
		{
			bool wasUpdated = false;

			if( Time.time > lastInterval + updateInterval )
			{
				MyRenderFrame();
				wasUpdated = true;
			}	
			
			// audio and input only make sense at runtime
			if( !Application.isPlaying )
				return;
			
			// handle input
			if( wasUpdated )
			{
				// Input is handled only on frames that rendered.
				handleUserInput();
			}
			
		}
		
		if( billboard )
		{
			var bbCam = billboardCamera == null ? findMainCamera().transform : billboardCamera.transform;
			transform.eulerAngles = bbCam.eulerAngles;
		}
		
		if( Application.isPlaying && staticRemoveOnStart )
			Destroy( this );	
	}

    public void MyRenderFrame()
    {
        renderFrame(); 
        lastInterval = Time.time;
    }
}
