/*
 * Handles a body entering the basket trigger. A watcher-tagged object gets the sound, a freeze,
 * the camera switch and a result label read from shared player info. A disc-tagged object, once
 * per enable, is also scored, rewarded and, in multiplayer, broadcast. Scoring starts
 * AnnounceCourseOver, which after three seconds marks the hole over and hands control to the host
 * message path, the single-player end check or the turn-based flow. Shared state lives in
 * GameBRIMENIX.Instance and BRIMENIXConstants.Instance, and the cameras set in Start must exist
 * before any trigger.
 */
using UnityEngine;
using System.Collections;

public class BasketCollisionHandler : MonoBehaviour {  
	public AudioClip chainClankSound;
	public AudioClip applauseSound;
	
	private Camera _mainCamera;
	private Camera _followCamera;
	
	private static GPGManager _gpgManager;
	
	/// <summary>
	/// Public latch for the scoring branch: it is cleared on the first disc entry so later trigger
	/// calls skip scoring, and nothing in this class sets it back to true.
	/// </summary>
	public bool isBasketColliderEnabled = true;

	/// <summary>
	/// Starts true and is cleared the first time AnnounceCourseOver builds its multiplayer message,
	/// so that message is built at most once per component instance even if the coroutine starts
	/// again.
	/// </summary>
	private bool calledOnce = true;		// A Trick to remove multiple sending of SendMessage(HOST_ManageBasketOver)
	
	/// <summary>
	/// Finds the GPGManager in the scene on first use and caches it in a static field shared by all
	/// instances; while none exists, each read searches again and returns null.
	/// </summary>
	private static GPGManager gpgManager
	{
		get
		{
			if(_gpgManager == null)
			{
			   _gpgManager = FindObjectOfType(typeof(GPGManager)) as GPGManager;
			}
			return _gpgManager;
		}
	}
	
	// Initialization
	void Start() {
		// Both cameras come from the switchCamera component on the object named "switchCamera";
		// manageCamera uses them, so Start has to run before the first trigger.
		_mainCamera = GameObject.Find("switchCamera").GetComponent<switchCamera>().mainCamera;
		_followCamera = GameObject.Find("switchCamera").GetComponent<switchCamera>().followCamera;
	}	

	// The big Muff. :)
	public void OnTriggerEnter (Collider other)
	{		
		// Watcher branch: no score, XP or message is produced, and it is not gated by
		// isBasketColliderEnabled, so each entry repeats it.
		if( other.collider.gameObject.tag.Equals((BRIMENIXUtil.Tags)[BRIMENIXUtil.TagType.WatcherTag]))
		{			
			playAudioChainsSound();
			BRIMENIXUtil.putDiscToSleep(other.collider.gameObject.transform);			
			other.collider.gameObject.GetComponent<discStat>().PhysicsEnabled = false;
			(GameBRIMENIX.Instance).previousDisc = other.collider.gameObject;
			other.collider.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
			
			// The star particles move to the basket's Spokes child and burst 50 particles only
			// while the local throwCount is at most 20.
			GameObject.Find("stars").transform.position = GameBRIMENIX.Instance.DiscBasket.transform.FindChild("Spokes").position;
			if((GameBRIMENIX.Instance).throwCount <= 20)
			{
			  GameObject.Find("stars").particleEmitter.Emit(50);
			  GameObject.Find("stars").particleEmitter.emit = true;
			}
			manageCamera();
			showBasketLandGFXWatch();
		}
		
		if( (other.collider.gameObject.tag.Equals((BRIMENIXUtil.Tags)[BRIMENIXUtil.TagType.DiscTag])) && isBasketColliderEnabled )
		{	
			// Cleared before any other step so later trigger calls from the same basket skip this
			// branch and the hole is scored once.
			isBasketColliderEnabled = false;
			(GameBRIMENIX.Instance).bActivePlayerContinueThrow = false;
			playAudioChainsSound();
			(GameBRIMENIX.Instance).discTouchedGround = false;
			(GameBRIMENIX.Instance).discTouchedBasket = true;			
			BRIMENIXUtil.putDiscToSleep(other.collider.gameObject.transform);
			other.collider.gameObject.GetComponent<discStat>().PhysicsEnabled = false;
			(GameBRIMENIX.Instance).previousDisc = other.collider.gameObject;
			other.collider.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
			manageCamera();
			// These run after putDiscToSleep, so they decide the final rigidbody state:
			// non-kinematic, with gravity, no spin and a small 0.2 upward velocity, leaving the
			// disc to settle under physics.
			other.collider.gameObject.rigidbody.velocity = new Vector3(0,0.2f,0);
			other.collider.gameObject.rigidbody.angularVelocity = new Vector3(0,0,0);
			other.collider.gameObject.rigidbody.isKinematic = false;
			other.collider.gameObject.rigidbody.useGravity = true;

			// Now lets calculate the number of pars achieved and our final score
			if( (GameBRIMENIX.Instance).throwCount <= 3)
			{
				(GameBRIMENIX.Instance).LOCALTotalPARScore -= 3 - (GameBRIMENIX.Instance).throwCount;
			}
			else if( (GameBRIMENIX.Instance).throwCount > 3)
			{
				(GameBRIMENIX.Instance).LOCALTotalPARScore += (GameBRIMENIX.Instance).throwCount - 3;
			}
			// LOCALTotalPARScore was just moved by throwCount minus 3: an ace (1) subtracts 2, a
			// par (3) leaves it unchanged, and 6 throws add 3. In multiplayer the new total is
			// copied into slot 1 of this player's BRIMENIXPlayerInfo row.
			if( !(GameBRIMENIX.Instance).MODE_SINGLEPLAYER)
			{
				(BRIMENIXConstants.Instance).BRIMENIXPlayerInfo[((GameBRIMENIX.Instance).sMyID)][1] = ((GameBRIMENIX.Instance).LOCALTotalPARScore).ToString();
			}
			
			GameObject.Find("stars").transform.position = GameBRIMENIX.Instance.DiscBasket.transform.FindChild("Spokes").position;
			if((GameBRIMENIX.Instance).throwCount <= 20)
			{
			  GameObject.Find("stars").particleEmitter.Emit(50);
			  GameObject.Find("stars").particleEmitter.emit = true;
			}
			showBasketLandGFXActive();
			
			// Only in multiplayer are the swipe recognizer's pending invokes cancelled and the
			// basket message sent to everyone.
			if(!(GameBRIMENIX.Instance).MODE_SINGLEPLAYER)
			{
				SendUpdatedMessageToAll();
			}
			// The coroutine starts before discReadyOnTeapad is cleared, but its body first waits
			// three seconds, so the flag is already false when it acts.
			StartCoroutine(AnnounceCourseOver());			
			(GameBRIMENIX.Instance).discReadyOnTeapad = false;			
		}
	}

	private void playAudioChainsSound() {        
	    // PREF_SOUND defaults to 1 when unset, so sound plays unless a value other than 1 is
	    // stored.
	    int sound_flag   = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_SOUND, 1);
        // Play Basket Sound
        if( sound_flag == 1 )
        {
			audio.PlayOneShot(chainClankSound);
		}
	}

	private void playAudioCrowdApplause() {        
	    int sound_flag   = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_SOUND, 1);
        // Play Basket Sound
        if( sound_flag == 1 )
        {
			audio.PlayOneShot(applauseSound);
		}
	}

	/// <summary>
	/// Switches to the follow camera aimed at the basket and turns the main camera off; the follow
	/// camera is raised 6 units on each call, and both trigger branches call this.
	/// </summary>
	private void manageCamera()
	{		
    	_followCamera.enabled = true;
		Vector3 camPos = new Vector3(_followCamera.transform.position.x, _followCamera.transform.position.y + 6, _followCamera.transform.position.z);
		_followCamera.transform.position = camPos;		
		_followCamera.GetComponent<SmoothFollow>().target = (GameBRIMENIX.Instance).DiscBasket.transform;		    
		_mainCamera.enabled = false;
	}
	
	private void showBasketLandGFXWatch()
	{		
		// Reads the active player's throw count from slot 2 of their BRIMENIXPlayerInfo row, where
		// it is stored as a string that int.Parse must accept.
		int activeThrowCount = int.Parse((BRIMENIXConstants.Instance).BRIMENIXPlayerInfo[((GameBRIMENIX.Instance).sActivePlayerID)][2]);
    	// 1 shows ACE and 2 shows BIRDIE, both with applause; 3 PAR and 4 BOGEY play none, and 0
    	// or below shows no label.
    	if(activeThrowCount == 1)
	  	{	  					
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text = "ACE";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;
			playAudioCrowdApplause();
		}
   		if(activeThrowCount == 2)
	  	{  				
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text = "BIRDIE";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;
			playAudioCrowdApplause();
		}
   		if(activeThrowCount == 3)
	  	{  			
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text = "PAR";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;	
		}
   		if(activeThrowCount == 4)
	  	{  				
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text = "BOGEY";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;
		}	
		// Above four the label counts strokes over par: 6 throws gives "3xBOGEY".
		if(activeThrowCount > 4)
	  	{  					
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text =  (activeThrowCount-3) + "xBOGEY";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;
		}
	}
	
	/// <summary>
	/// Rewards by the local throwCount, and XPCollected is zeroed first so counts of 4 or more add
	/// no XP. An ace gives 300 XP and 5 cash, a birdie 200 XP and 3 cash, a par 100 XP and 2 cash,
	/// and a bogey only 1 cash; ace and birdie also raise their counters.
	/// </summary>
	private void showBasketLandGFXActive()
	{		
		(GameBRIMENIX.Instance).XPCollected=0;
	    if((GameBRIMENIX.Instance).throwCount == 1)
	  	{  	
	  		// The achievement is revealed and then unlocked through BRIMENIXMultiplayer's own
	  		// gpgManager, and skipped when that is null, so an ace still scores without it.
	  		if(BRIMENIXMultiplayer.gpgManager != null) {
	  			BRIMENIXMultiplayer.gpgManager.RevealAchievement(BRIMENIXConstants.ACE_CLUB_ACHIEVEMENT);
	  			BRIMENIXMultiplayer.gpgManager.UnlockAchievement(BRIMENIXConstants.ACE_CLUB_ACHIEVEMENT);
	  		}	  		
	  		(GameBRIMENIX.Instance).XPCollected = 300;
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text = "ACE";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;	
			(GameBRIMENIX.Instance).totalAces++;
			(GameBRIMENIX.Instance).CashTotal += 5;		
		    playAudioCrowdApplause();
		}
   		if((GameBRIMENIX.Instance).throwCount == 2)
	  	{  			
			(GameBRIMENIX.Instance).XPCollected = 200;
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text = "BIRDIE";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;
			(GameBRIMENIX.Instance).totalBirdies++;
			(GameBRIMENIX.Instance).CashTotal += 3;			
		    playAudioCrowdApplause();
		}
   		if((GameBRIMENIX.Instance).throwCount == 3)
	  	{  			
			(GameBRIMENIX.Instance).XPCollected = 100;
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text = "PAR";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;
			(GameBRIMENIX.Instance).CashTotal += 2;
		}
   		if((GameBRIMENIX.Instance).throwCount == 4)
	  	{  					
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text = "BOGEY";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;
			(GameBRIMENIX.Instance).CashTotal++;			
		}
		if((GameBRIMENIX.Instance).throwCount > 4)
	  	{  					
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<UILabel>().text =  ((GameBRIMENIX.Instance).throwCount-3) + "xBOGEY";
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Reset();
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.GetComponent<TweenScale>().Play(true);
			(GameBRIMENIX.Instance).inGameGUIMgr.basketTXT.active = true;
		}
		(GameBRIMENIX.Instance).XpTotal += (GameBRIMENIX.Instance).XPCollected;
	}

	// Generate and Send Outgoing Message for both possibilities (Diff Throwing Port and Same)
	private void SendUpdatedMessageToAll()
	{		
		// currentDisc and its DiscSwipeRecognizer are each null-checked, and the broadcast at the
		// end goes out in either case.
		if( (GameBRIMENIX.Instance).currentDisc != null)
		{
			DiscSwipeRecognizer swpRecognizer = (GameBRIMENIX.Instance).currentDisc.GetComponent<DiscSwipeRecognizer>();
			if(swpRecognizer != null)
			{
				swpRecognizer.cancelInvokeOnMessage();			
			}
		}
		BRIMENIXUtil.SendMessageToAllOnBasketCollision();
	} 
	
	// Lets Waittttt
	public IEnumerator AnnounceCourseOver()
	{
		// CourseHoleOver is set only after three seconds, while the label, particles and sound
		// started by the trigger are already running.
		yield return new WaitForSeconds(3f);
		(GameBRIMENIX.Instance).CourseHoleOver = true;
		if( ! (GameBRIMENIX.Instance).MODE_SINGLEPLAYER)
		{
			// Let it follow through the "Outgoing" loop OR Change state here...
			if(calledOnce)
			{
				calledOnce = false;
				// Slots in this player's BRIMENIXPlayerInfo row, as written below: 1 is the par
				// total, 2 the throws on this hole, 3 the distance to the basket (zero, since the
				// disc is in) and 4 the total throws; the same values go into this player's
				// OutgoingMessage node.
				float zero = 0;
				
				(BRIMENIXConstants.Instance).OutgoingMessage[((GameBRIMENIX.Instance).sMyID)][BRIMENIXConstants.THROW_COUNT].AsInt = (GameBRIMENIX.Instance).throwCount;
				(BRIMENIXConstants.Instance).OutgoingMessage[((GameBRIMENIX.Instance).sMyID)][BRIMENIXConstants.TOTAL_THROW_COUNT].AsInt = (GameBRIMENIX.Instance).TotalThrowCount;
				(BRIMENIXConstants.Instance).OutgoingMessage[((GameBRIMENIX.Instance).sMyID)][BRIMENIXConstants.TOTAL_PAR_SCORE].AsInt = (GameBRIMENIX.Instance).LOCALTotalPARScore;
				(BRIMENIXConstants.Instance).OutgoingMessage[((GameBRIMENIX.Instance).sMyID)][BRIMENIXConstants.NAME] = (GameBRIMENIX.Instance).playerInfo.playerName;
				
				(BRIMENIXConstants.Instance).BRIMENIXPlayerInfo[((GameBRIMENIX.Instance).sMyID)][2] = ((GameBRIMENIX.Instance).throwCount).ToString();
				(BRIMENIXConstants.Instance).BRIMENIXPlayerInfo[((GameBRIMENIX.Instance).sMyID)][4] = ((GameBRIMENIX.Instance).TotalThrowCount).ToString();
				(BRIMENIXConstants.Instance).BRIMENIXPlayerInfo[((GameBRIMENIX.Instance).sMyID)][1] = ((GameBRIMENIX.Instance).LOCALTotalPARScore).ToString();
				(BRIMENIXConstants.Instance).BRIMENIXPlayerInfo[((GameBRIMENIX.Instance).sMyID)][3] = zero.ToString();
				
				(BRIMENIXConstants.Instance).OutgoingMessage[BRIMENIXConstants.UPDATE][BRIMENIXConstants.ID] = (GameBRIMENIX.Instance).sMyID;
				(BRIMENIXConstants.Instance).OutgoingMessage[((GameBRIMENIX.Instance).sMyID)][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat = zero;										
				
				// Added to exit courseover state by default if play is over a host but,
				// Not if play is other client...
				if( ((GameBRIMENIX.Instance).sMyID).Equals((GameBRIMENIX.Instance).sHostID) )
				{		
					// The host handles basket-over directly. A client flags STATE_BASKETOVER with
					// its teepad index and sends the Base64 of the whole OutgoingMessage to the
					// host ID only.
					BRIMENIXMultiplayer.HOST_ManageBasketOver();
				}
				// Player is not HOST...
				else
				{					
					(BRIMENIXConstants.Instance).OutgoingMessage[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = (BRIMENIXConstants.Instance).STATE_BASKETOVER;
					(BRIMENIXConstants.Instance).OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt = (GameBRIMENIX.Instance).TeepadIndex;
					BRIMENIXMultiplayer.SendOutGoingMessage((((BRIMENIXConstants.Instance).OutgoingMessage).SaveToBase64()), (GameBRIMENIX.Instance).sHostID);
				}
			}

			// Whether or not the message was sent, the next landing spot is set
			// SafeLandingOffset.y above the scene object named teepad plus the next index (teepad5
			// when TeepadIndex is 4); this step is skipped once the index reaches END_HOLE.
			if( (GameBRIMENIX.Instance).TeepadIndex+1 <= (GameBRIMENIX.Instance).END_HOLE) 
			{				
				Vector3 teepadPosition = GameObject.Find("teepad" + ((GameBRIMENIX.Instance).TeepadIndex+1)).transform.position;
				(GameBRIMENIX.Instance).LOCALDiscLandPosition = new Vector3(teepadPosition.x, teepadPosition.y + BRIMENIXConstants.SafeLandingOffset.y, teepadPosition.z);
			}
		}
		else if( ! (GameBRIMENIX.Instance).MODE_TURNBASED )
		{
			// IF single player then show final score after 18 musta heard somewhere:D
			if((GameBRIMENIX.Instance).TeepadIndex == (GameBRIMENIX.Instance).HOLES_18 && (GameBRIMENIX.Instance).MAX_HOLES == (GameBRIMENIX.Instance).HOLES_18)
			{
				(GameBRIMENIX.Instance).ShowInputText = true;
				// Single-player, not turn-based: text input is enabled only on hole 18 of an
				// 18-hole course.
				Debug.Log("show text enabled -- o_O");
			}
		}
		else	// TURNBASED
		{
			// Finish Game if Last Hole is completed			
			if((GameBRIMENIX.Instance).TeepadIndex == (GameBRIMENIX.Instance).END_HOLE)
			{							
				// Last turn-based hole: this player's GAMEOVER flag in TurnBasedMatchState is set
				// by participant ID before the loop, so the local player always counts as done.
				string myPartId = gpgManager.GetTurnBasedMatch().getParticipantId(gpgManager.getPlayerDetails().playerID);
				Debug.Log("gpgManager->getParticipantId: " + myPartId);
				
				(BRIMENIXConstants.Instance).TurnBasedMatchState[myPartId][BRIMENIXConstants.GAMEOVER].AsBool = true;
				
				string[] participantIds = gpgManager.GetTurnBasedMatch().getParticipantIds();
		
				// Starts true, and any participant still without GAMEOVER clears it; the loop
				// never stops early, so every flag is logged.
				bool allPlayersDone = true;
                foreach(string participantId in participantIds)
                {
                    Debug.Log("Gameover: pID: bool --- " + participantId + ":" + (BRIMENIXConstants.Instance).TurnBasedMatchState[participantId][BRIMENIXConstants.GAMEOVER].AsBool);
                    if(!(BRIMENIXConstants.Instance).TurnBasedMatchState[participantId][BRIMENIXConstants.GAMEOVER].AsBool)
					{
						Debug.Log("Atleast one with GAME NOT OVER LEft");
						allPlayersDone = false;
					}					
                }
				// If not All Players are done
				if(!allPlayersDone)
				{
					Debug.Log("SendDataForTurn()");
					// At least one participant is unfinished, so the turn data is passed on; the
					// match is finished only when all are done.
					BRIMENIXTurnBasedMultiplayer.SendDataForTurn();
				}
				else // Finish the Game...
				{
					Debug.Log("FINISH GAME CALLED");
					gpgManager.FinishTurnBasedGame();
				}
			}
			else
			{
				// On earlier holes the turn is always handed on, and the game-over panel below is
				// shown in both cases.
				BRIMENIXTurnBasedMultiplayer.SendDataForTurn();
			}
			
			// Show Game Over Panel
			BRIMENIXUtil.showTBMPGameOverPanelInGame();
		}		
	}
}
