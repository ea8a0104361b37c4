/*
 * Turns EasyTouch gestures on the disc object into aiming and throwing. A drag that starts on this
 * object records its finger, and upward swipes from that finger nudge the object forward in 0.01
 * steps until it is magnitudeThreshold from where the drag began. A drag that then ends on the
 * object calls BRIMENIXUtil.ThrowDisc, while a touch released short of the threshold snaps the
 * object back to rest. Left and right swipes instead tilt the "disc" child and step the shared
 * discTiltCount, which FrisbeePhysics turns into sideways force, and restart the trail preview.
 * throwTheDisc hands the disc to physics and the follow camera, and in multiplayer schedules a
 * delayed update that FrisbeeCollisionHandler cancels on landing.
 */
using System.Collections;
using UnityEngine;

public class DiscSwipeRecognizer : MonoBehaviour {

	/// <summary>
	/// Forward distance in world units the upward drag must cover; at 0.01 per Up event that takes
	/// about five events.
	/// </summary>
	private const float magnitudeThreshold = 0.05f;

	private Camera _mainCamera;

	private Camera _followCamera;

    /// <summary>
    /// Cached in Start only when a current disc exists; hookDiscLeft uses this cache while
    /// hookDiscRight looks the child up again.
    /// </summary>
    private Transform _discTransform;

	private Vector3 startDiscPosition = Vector3.zero;

	/// <summary>
	/// Distance moved since the drag began; zeroed at each drag start and compared with the
	/// threshold on touch up, on each Up event and at drag end.
	/// </summary>
	private float magnitudeDisc;

	private Vector3 START_MAG;

	private float CURRENT_MAG;

	private Vector3 deltaPosition;

	private Vector3 START_DISC_POSITION;

	private GameObject currentTouched;

	private int fingerIndexDISCMODE;

	/// <summary>
	/// Finger that started the last drag on this object; OnDragHandler ignores events from any
	/// other finger.
	/// </summary>
	private int fingerIndexDRAG;

	/// <summary>
	/// Last direction seen in the current drag, reset to NONE on drag start, drag end, enable and
	/// disable.
	/// </summary>
	private DiscSwipeRecognizer.FingerSwipeDirection currentSwipeDirection;

	private void Start()
	{
		this._mainCamera = GameObject.Find ("switchCamera").GetComponent<switchCamera> ().mainCamera;
		this._followCamera = GameObject.Find("switchCamera").GetComponent<switchCamera>().followCamera;

		if(GameBRIMENIX.Instance.currentDisc != null)
			this._discTransform = GameBRIMENIX.Instance.currentDisc.transform.FindChild("disc").transform;
	}

	private void OnEnable()
	{
        Debug.Log("OnEnabled called");

		// Rest position captured on each enable and restored when a short push is released.
		this.START_DISC_POSITION = BRIMENIXUtil.DiscRestPosition;

		EasyTouch.On_Drag += OnDragHandler;
		EasyTouch.On_DragStart += OnDrag_StartHandler;
		EasyTouch.On_DragEnd += OnDrag_End_Handler;
		EasyTouch.On_TouchStart += OnTouch_StartHandler;
		EasyTouch.On_TouchUp += OnTouch_UpHandler;
		this.currentSwipeDirection = FingerSwipeDirection.NONE;
	}

	private void OnDestroy()
	{
		EasyTouch.On_Drag -= OnDragHandler;
		EasyTouch.On_DragStart -= OnDrag_StartHandler;
		EasyTouch.On_DragEnd -= OnDrag_End_Handler;
		EasyTouch.On_TouchStart -= OnTouch_StartHandler;
		EasyTouch.On_TouchUp -= OnTouch_UpHandler;
		this.currentSwipeDirection = FingerSwipeDirection.NONE;
	}

	/// <summary>
	/// OnDisable and OnDestroy both unsubscribe; removing a handler that is not subscribed leaves a
	/// C# event unchanged, so running both is harmless.
	/// </summary>
	private void OnDisable()
	{
		EasyTouch.On_Drag -= OnDragHandler;
		EasyTouch.On_DragStart -= OnDrag_StartHandler;
		EasyTouch.On_DragEnd -= OnDrag_End_Handler;
		EasyTouch.On_TouchStart -= OnTouch_StartHandler;
		EasyTouch.On_TouchUp -= OnTouch_UpHandler;
		currentSwipeDirection = FingerSwipeDirection.NONE;
	}

	private void OnTouch_StartHandler(Gesture gesture)
	{
		if (gesture.pickedObject == base.gameObject)
			this.currentTouched = base.gameObject;
	}

	private void OnTouch_UpHandler(Gesture gesture)
	{
		// Not filtered by picked object, so any lifted touch returns this object to rest while the
		// push is still under the threshold.
		if(this.magnitudeDisc < DiscSwipeRecognizer.magnitudeThreshold)
			base.transform.localPosition = START_DISC_POSITION;
	}

	private void OnDrag_StartHandler(Gesture gesture)
	{
		if (gesture.pickedObject == base.gameObject) {

			this.fingerIndexDRAG = gesture.fingerIndex;
			this.currentSwipeDirection = FingerSwipeDirection.NONE;
			Vector3 touchPoint = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position);
			this.deltaPosition = touchPoint - base.transform.position;
			this.START_MAG = base.transform.position;
			this.CURRENT_MAG = base.transform.position.z;
			this.magnitudeDisc = 0f;

		}
	}

	private void OnDragHandler(Gesture gesture)
	{

		if (this.fingerIndexDRAG == gesture.fingerIndex) {


			// Left and Right only record the direction, and the last one seen wins; other swipe
			// values such as Down change nothing.
			if (gesture.swipe == EasyTouch.SwipeDirection.Left) {
				this.currentSwipeDirection = FingerSwipeDirection.LEFT;
			} else if (gesture.swipe == EasyTouch.SwipeDirection.Right) {
				this.currentSwipeDirection = FingerSwipeDirection.RIGHT;
			} else if (gesture.swipe == EasyTouch.SwipeDirection.Up) {
			
				// Once the threshold is reached, further Up events are ignored, so the push stops
				// close to it.
				if (magnitudeDisc >= magnitudeThreshold)
					return;

				base.transform.position = base.transform.position + (base.transform.forward * 0.01f);
				this.magnitudeDisc = (base.transform.position - this.START_MAG).magnitude;
				this.currentSwipeDirection = FingerSwipeDirection.UP;
	
			} 	

		}
	}

	private void OnDrag_End_Handler(Gesture gesture)
	{
		if (gesture.pickedObject != base.gameObject) {
			return;
		}

		// Sideways directions take priority: a drag that reached the threshold but last swiped
		// Left hooks the disc instead of throwing it.
		if (this.currentSwipeDirection == FingerSwipeDirection.LEFT)
			this.hookDiscLeft();
		 else if (this.currentSwipeDirection == FingerSwipeDirection.RIGHT)
			this.hookDiscRight();
        else if (this.magnitudeDisc >= DiscSwipeRecognizer.magnitudeThreshold){
            BRIMENIXUtil.ThrowDisc();
        }
            
	
		this.currentSwipeDirection = FingerSwipeDirection.NONE;
	}

	private void incrementDiscTiltCount()
	{
		// Half a step per swipe, capped at 5, so ten steps from 0 reach the cap.
		GameBRIMENIX.Instance.discTiltCount += 0.5f;

		if (GameBRIMENIX.Instance.discTiltCount > 0f && GameBRIMENIX.Instance.discTiltCount > 5f)
			GameBRIMENIX.Instance.discTiltCount = 5f;
	}

	private void decrementDiscTiltCount()
	{
		// Mirror of the increment, floored at -5.
		GameBRIMENIX.Instance.discTiltCount -= 0.5f;

		if (GameBRIMENIX.Instance.discTiltCount < 0f && GameBRIMENIX.Instance.discTiltCount < -5f)
			GameBRIMENIX.Instance.discTiltCount = -5f;
	}

	private void hookDiscLeft()
	{
        // Backhand and forehand step the tilt in opposite directions for the same swipe; with
        // neither flag set the count stays put, but the rotation below still applies.
        if (GameBRIMENIX.Instance.BackHandThrow)
            this.decrementDiscTiltCount();
        else if (GameBRIMENIX.Instance.ForeHandThrow)
            this.incrementDiscTiltCount();

        // The check follows the step, so the swipe that lands the count on 5 or -5 rotates
        // nothing; 4.5 stepping to 5 skips the 0.09 rotation.
        if (Mathf.Abs(GameBRIMENIX.Instance.discTiltCount) < 5)
            this._discTransform.RotateAroundLocal(Vector3.forward, 0.09f);

        // StopCoroutine with a string stops only coroutines started with the same string, which is
        // why HaltTrail is started by name; restarting it resets the freeze timer for the new
        // trail.
        StopCoroutine("HaltTrail");
        BRIMENIXUtil.TrailpathRespawn();

        if(GameBRIMENIX.Instance.TrailPath!=null)
            StartCoroutine("HaltTrail");
	}

	private void hookDiscRight()
	{
        Transform discTransform = GameBRIMENIX.Instance.currentDisc.transform.FindChild("disc").transform;

        if (GameBRIMENIX.Instance.BackHandThrow)
            this.incrementDiscTiltCount();
        else if (GameBRIMENIX.Instance.ForeHandThrow)
            this.decrementDiscTiltCount();

        Debug.Log("Forward rotation angle : " + discTransform.localEulerAngles.z);

        if (Mathf.Abs(GameBRIMENIX.Instance.discTiltCount) < 5)
            discTransform.RotateAroundLocal(Vector3.forward, -0.09f);


        StopCoroutine("HaltTrail");
        BRIMENIXUtil.TrailpathRespawn();

        if (GameBRIMENIX.Instance.TrailPath != null)
            StartCoroutine("HaltTrail");
	}

    public void throwTheDisc()
    {

		// The 15-second fallback sends the basket update unless cancelInvokeOnMessage runs first,
		// which FrisbeeCollisionHandler calls on landing.
		if (!GameBRIMENIX.Instance.MODE_SINGLEPLAYER) {
			Invoke ("SendUpdatedMessageToAllAfterDiscCollision", 15f);
		}

        Time.timeScale = 1f;

        GameBRIMENIX.Instance.DiscInAir = true;
        GameBRIMENIX.Instance.discSpinHelpFlag = false;
		GameBRIMENIX.Instance.discSwipeHelpFlag = false;
        GameBRIMENIX.Instance.cameraHelpFlag = false;
    
        BRIMENIXUtil.toggleAllDiscHUD (false);

        GameBRIMENIX.Instance.CameraAimer.transform.parent = null;
        GameBRIMENIX.Instance.currentDisc.transform.parent = null;
        // Only a BoxCollider is flattened, to a height of 0.05; any other collider type is left as
        // is.
        BoxCollider discCollider = GameBRIMENIX.Instance.currentDisc.collider as BoxCollider;
        if (discCollider != null) {
            discCollider.size = new Vector3(discCollider.size.x, 0.05f, discCollider.size.z);
        }

        GameBRIMENIX.Instance.inGameGUIMgr.KGFMap.SetActiveRecursively(false);
        NGUITools.SetActive(GameBRIMENIX.Instance.inGameGUIMgr.PanelDiscProfile, false);

        // init recomputes the wind band from the current camera-to-basket distance before disc
        // physics is switched on.
        GameBRIMENIX.Instance.currentDisc.gameObject.GetComponent<FrisbeePhysics>().init();
        BRIMENIXUtil.EnableDiscPhysics(GameBRIMENIX.Instance.currentDisc);

        this._mainCamera.enabled = false;
        this._followCamera.enabled = true;
        this._followCamera.GetComponent<SmoothFollow>().target = GameBRIMENIX.Instance.currentDisc.transform;

        GameObject.Find("cameraMover").renderer.enabled = false;


        // The trail preview is destroyed at launch, which is why HaltTrail checks for null after
        // its wait.
        if(GameBRIMENIX.Instance.TrailPath!=null)
            GameObject.Destroy(GameBRIMENIX.Instance.TrailPath);

        GameBRIMENIX.Instance.discReadyOnTeapad = false;
    }

    IEnumerator HaltTrail()
    {
        // After trailPathTime seconds the trail's rigidbody is made kinematic, freezing it in
        // place.
        yield return new WaitForSeconds(GameBRIMENIX.Instance.trailPathTime);

        if(GameBRIMENIX.Instance.TrailPath!=null)
            GameBRIMENIX.Instance.TrailPath.rigidbody.isKinematic = true;

    }


	private void SendUpdatedMessageToAllAfterDiscCollision(){
		Debug.Log ("INVOKED");
		BRIMENIXUtil.SendMessageToAllOnBasketCollision ();
	}

	/// <summary>
	/// Called by FrisbeeCollisionHandler just before it sends its own update, so the delayed send
	/// does not follow it.
	/// </summary>
	public void cancelInvokeOnMessage(){
		Debug.Log ("INVOKE cancelled");
		CancelInvoke ("SendUpdatedMessageToAllAfterDiscCollision");
	}

	private enum FingerSwipeDirection
	{
		LEFT,
		RIGHT,
		UP,
		DOWN,
		NONE
	}
}
