/*
 * Turns a touch stick and named keyboard inputs into camera rotation and throw settings for a disc
 * game. Each frame, Update reads the stick from ctrl and the cInput keys. It rotates this
 * transform's local Euler angles and nudges the elevation, power and hyzer sliders held by the
 * GameBRIMENIX singleton. After each change it refreshes the cursor target, aim arrow or trail
 * preview through BRIMENIXUtil. Pitch changes go through setCameraLimits, and trail refreshes
 * restart the HaltTrail coroutine.
 */
using UnityEngine;
using System.Collections;

public class StickLook : MonoBehaviour
{
	private float verticalrotation;
	private float rotationY;

	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float updownrange = 60.0f;
	public float JSsensitivity = 4.0F;

	/// <summary>
	/// Index passed to ctrl.GetStick to fetch the look stick.
	/// </summary>
	public const int STICK_STICK = 0;

	public TouchController ctrl;

	void Update () 
	{
				if( ctrl != null)
		{
			TouchStick stickS  = ctrl.GetStick( StickLook.STICK_STICK);		
			if( ctrl.LayoutChanged())
			{
				Rect portraitRect = ctrl.GetScreenEmuRect( false);
				Rect landscapeRect = ctrl.GetScreenEmuRect( true);
			} 
			
			// While the stick is held, its Horizontal and Vertical axes rotate the camera every
			// frame; the trail is rebuilt only once, on the frame the stick is released.
			if( stickS.Pressed())
			{				
				float xAxis = CFInput.GetAxis("Horizontal");
				float yAxis = CFInput.GetAxis("Vertical");
				
				BRIMENIXUtil.SetPuttingChanges();
				
	            BRIMENIXUtil.setCursorTargetPosition();
                CameraLookAround(xAxis, yAxis);
				BRIMENIXUtil.updateTargetArrow();							
			}
			else if( stickS.JustReleased())
			{				
				// Restarting the coroutine here resets the freeze timer, so the newly spawned
				// trail runs a full trailPathTime before it is made kinematic.
				StopCoroutine("HaltTrail");
	            BRIMENIXUtil.TrailpathRespawn();
	            if (GameBRIMENIX.Instance.TrailPath != null)
	            {
	                StartCoroutine("HaltTrail");
	            } 
			}
		}
		
		if( cInput.GetKey( "Left"))
		{
            // Each held frame turns yaw by 0.65 degrees, so at 60 frames per second that is 39
            // degrees per second; yaw does not pass through setCameraLimits.
            transform.localEulerAngles = transform.localEulerAngles - new Vector3(0, 0.65f, 0);
            BRIMENIXUtil.setCursorTargetPosition();
            BRIMENIXUtil.updateTargetArrow();
            updateTrailPath();
		}
		
		if ( cInput.GetKey( "Right" ) ) 
		{
            transform.localEulerAngles = transform.localEulerAngles + new Vector3(0, 0.65f, 0);
            BRIMENIXUtil.setCursorTargetPosition();
            BRIMENIXUtil.updateTargetArrow();
            updateTrailPath();
		}
		
		if (  cInput.GetKey( "Up" ) ) 
		{
            // Up lowers the x angle by 0.65 degrees and raises the elevation slider by 0.025 per
            // frame; the slider value is copied into DiscElevationAngle, keeping both in step with
            // the camera.
            transform.localEulerAngles = transform.localEulerAngles - new Vector3(0.65f, 0, 0);
            updateTrailPath();
            BRIMENIXUtil.setCursorTargetPosition();
            GameBRIMENIX.Instance.inGameGUIMgr.elevationSlider.sliderValue += 0.025f;
            GameBRIMENIX.Instance.DiscElevationAngle = GameBRIMENIX.Instance.inGameGUIMgr.elevationSlider.sliderValue;
            Vector3 tempAngles = transform.localEulerAngles;
            setCameraLimits(tempAngles);
            BRIMENIXUtil.updateTargetArrow();
        }
		
		if ( cInput.GetKey( "Down" ) ) 
		{
            transform.localEulerAngles = transform.localEulerAngles + new Vector3(0.65f, 0, 0);
            updateTrailPath();
            BRIMENIXUtil.setCursorTargetPosition();
            GameBRIMENIX.Instance.inGameGUIMgr.elevationSlider.sliderValue -= 0.025f;
            GameBRIMENIX.Instance.DiscElevationAngle = GameBRIMENIX.Instance.inGameGUIMgr.elevationSlider.sliderValue;
            Vector3 tempAngles = transform.localEulerAngles;
            setCameraLimits(tempAngles);
            BRIMENIXUtil.updateTargetArrow();
        }
		
	    if (cInput.GetButtonUp("Shoot"))
	    {
	        Camera mainCamera = GameBRIMENIX.Instance.inGameGUIMgr.getMainCamera();
	        // A throw fires on release of Shoot only at the default field of view, with the disc
	        // on the tee pad and not in the air, no game-over, hole-over or in-game panel showing,
	        // and a current disc whose object name contains "driver".
	        if (mainCamera.fov == BRIMENIXConstants.FOVDefault  
	            && GameBRIMENIX.Instance.inGameGUIMgr != null
	            && !GameBRIMENIX.Instance.DiscInAir 
	            && GameBRIMENIX.Instance.discReadyOnTeapad 
	            && !GameBRIMENIX.Instance.inGameGUIMgr.PanelMPGameOver.active
	            && !GameBRIMENIX.Instance.inGameGUIMgr.PanelSPGameOver.active
	            && !GameBRIMENIX.Instance.inGameGUIMgr.PanelHoleOver.active
	            && !GameBRIMENIX.Instance.inGameGUIMgr.inGamePanel.active
	            && GameBRIMENIX.Instance.currentDisc != null
	            && GameBRIMENIX.Instance.currentDisc.gameObject.name.Contains("driver"))
	        {
            BRIMENIXUtil.ThrowDisc();
	        }
	    }
		
		if (cInput.GetKey("PowerDown") && GameBRIMENIX.Instance.currentDisc != null)
        {
            // Power drops 0.025 per held frame with a floor of 0.1; for example, 0.12 becomes
            // 0.095 and is clamped to 0.1 before onClickPowerSlider applies it.
            UISlider powerSlider = GameBRIMENIX.Instance.inGameGUIMgr.powerSlider;
            powerSlider.sliderValue -= 0.025f;
            if (powerSlider.sliderValue < 0.1f)
            {
                powerSlider.sliderValue = 0.1f;
            }
            GameBRIMENIX.Instance.inGameGUIMgr.onClickPowerSlider();
            updateTrailPath();
        }
		if (cInput.GetKey("PowerUp") && GameBRIMENIX.Instance.currentDisc != null)
        {
            // Power rises 0.025 per held frame and is capped at 1.
            UISlider powerSlider = GameBRIMENIX.Instance.inGameGUIMgr.powerSlider;
            powerSlider.sliderValue += 0.025f;
            if (powerSlider.sliderValue > 1)
            {
                powerSlider.sliderValue = 1;
            }
            GameBRIMENIX.Instance.inGameGUIMgr.onClickPowerSlider();
            updateTrailPath();
        }
		if (cInput.GetKey("HookLeft") && GameBRIMENIX.Instance.currentDisc != null)
        {
            // The hyzer slider uses the same 0.1 to 1 range and step; setHyzer_anHyzer applies it
            // before the trail is rebuilt.
            UISlider hyzerSlider = GameBRIMENIX.Instance.inGameGUIMgr.hyzerSlider;
            hyzerSlider.sliderValue -= 0.025f;
            if (hyzerSlider.sliderValue < 0.1f)
            {
                hyzerSlider.sliderValue = 0.1f;
            }
            BRIMENIXUtil.setHyzer_anHyzer();
            updateTrailPath();
        }
		
		if (cInput.GetKey("HookRight") && GameBRIMENIX.Instance.currentDisc != null)
        {
            UISlider hyzerSlider = GameBRIMENIX.Instance.inGameGUIMgr.hyzerSlider;
            hyzerSlider.sliderValue += 0.025f;
            if (hyzerSlider.sliderValue > 1)
            {
                hyzerSlider.sliderValue = 1;
            }

            BRIMENIXUtil.setHyzer_anHyzer();
            updateTrailPath();
        }
	}

   

	void OnTap (TapGesture gesture)
	{		
	}
	
	
    /// <summary>
    /// Stops any pending freeze before respawning the trail, so an older HaltTrail cannot freeze
    /// the new trail early; the freeze is then timed from this latest change.
    /// </summary>
    private void updateTrailPath()
    {
        StopCoroutine("HaltTrail");

        BRIMENIXUtil.TrailpathRespawn();
        if (GameBRIMENIX.Instance.TrailPath != null)
        {
            StartCoroutine("HaltTrail");
        }
  
    }

		
	/// <summary>
	/// Adds the vertical axis to pitch x and the horizontal axis to yaw y, scaled by 0.65; full
	/// right deflection (1, 0) adds 0.65 degrees of yaw this frame. The result takes effect only
	/// through setCameraLimits.
	/// </summary>
	private void CameraLookAround(float angH, float angV)
    {
        Vector3 tempAngles = transform.localEulerAngles;

        tempAngles = tempAngles + new Vector3(angV, angH, 0) * 0.65f;



        setCameraLimits(tempAngles);
    }
	
	 /// <summary>
	 /// Waits trailPathTime seconds, then makes the trail's rigidbody kinematic so physics stops
	 /// moving it; TrailPath is checked again because it may have changed during the wait.
	 /// </summary>
	 IEnumerator HaltTrail()
    {
        yield return new WaitForSeconds(GameBRIMENIX.Instance.trailPathTime);    

        if (GameBRIMENIX.Instance.TrailPath != null)
        {
            GameBRIMENIX.Instance.TrailPath.rigidbody.isKinematic = true;
        }
    }
	
	void setCameraLimits(Vector3 tempAngles)
    {
        // Unity reports x in the range 0 to 360, so a pitch of -10 degrees reads 350 and gives a
        // difference of -10. A difference in (DIFF_ANGLE - 5, DIFF_ANGLE] pins pitch to
        // MAX_CAMERA_UP.
        float tempAngleDiff = tempAngles.x - 360f;

        if (tempAngleDiff <= BRIMENIXConstants.DIFF_ANGLE && tempAngleDiff > BRIMENIXConstants.DIFF_ANGLE - 5)
        {
            tempAngles.x = BRIMENIXConstants.MAX_CAMERA_UP;
        }

        // An x of exactly 90 is replaced by 65.
        if (tempAngles.x == 90f)
        {
            tempAngles = new Vector3(65f, tempAngles.y, tempAngles.z);
        }


        
        // The raw difference, not the clamped angle, goes to adjustDiscRotation before the
        // transform takes the limited angles.
        BRIMENIXUtil.adjustDiscRotation(tempAngleDiff);

        transform.localEulerAngles = tempAngles;

    }
}
