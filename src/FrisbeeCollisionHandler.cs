/*
 * Reacts to the disc's collisions. Every collision turns gravity on and clears DiscInAir. When
 * this object carries the disc tag and the other collider is not tagged THelper or MainCamera, it
 * resets time scale and turns off discStat physics, which stops FrisbeePhysics' forces. A DeadDisc
 * hit raises discTouchedDeath and puts the disc to sleep, and the first basket-island hit before
 * any basket touch settles the disc, records where it landed, sends a multiplayer update and
 * starts the camera's return. SendUpdatedMessageToAll fills the shared OutgoingMessage from
 * GameBRIMENIX and broadcasts it.
 */
using UnityEngine;

public class FrisbeeCollisionHandler : MonoBehaviour
{
    public bool isColliderEnabled = true;

    public bool isGroundColliderEnabled = true;

    public bool isTreeColliderEnabled = true;

    public AudioClip woodSound;

    public AudioClip crowdSound01;

    public AudioClip crowdSound02;

    public AudioClip crowdSound03;

    private void OnCollisionEnter(Collision other)
    {
        // Runs before the tag checks, so even excluded colliders turn gravity on and mark the disc
        // as out of the air.
        collider.gameObject.rigidbody.useGravity = true;
        GameBRIMENIX.Instance.DiscInAir = false;

        if (this.gameObject.tag.Equals(BRIMENIXUtil.Tags[BRIMENIXUtil.TagType.DiscTag])
              && !other.collider.gameObject.tag.Equals(BRIMENIXUtil.Tags[BRIMENIXUtil.TagType.THelper])
              && !other.collider.gameObject.tag.Equals(BRIMENIXUtil.Tags[BRIMENIXUtil.TagType.MainCamera]))
        {
            Time.timeScale = 1f;

            collider.gameObject.GetComponent<discStat>().PhysicsEnabled = false;

            if (other.collider.gameObject.tag.Equals(BRIMENIXUtil.Tags[BRIMENIXUtil.TagType.DeadDisc]))
            {
                GameBRIMENIX.Instance.discTouchedDeath = true;
                BRIMENIXUtil.putDiscToSleep(this.gameObject.transform);
            }

            if (other.collider.gameObject.tag.Equals(BRIMENIXUtil.Tags[BRIMENIXUtil.TagType.BasketIslandTag]))
            {
                GameBRIMENIX.Instance.playTouchedBasketRimSFX = false;

                // isGroundColliderEnabled is cleared at once, so this block runs at most once per
                // handler; this class never sets it back.
                if (this.isGroundColliderEnabled && !GameBRIMENIX.Instance.discTouchedBasket)
                {

                    isGroundColliderEnabled = false;

                    BRIMENIXUtil.VelocityBrakes(this.rigidbody);


                    // Sound is on by default: the key falls back to 1 when never saved, and only
                    // the value 1 plays the clip.
                    int soundFlag = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_SOUND, 1);
							
							if(soundFlag==1){
						      	this.audio.PlayOneShot(woodSound);
							}

                    collider.gameObject.GetComponent<discStat>().PhysicsEnabled = false;
                    // Straightens the visible disc child, and lifting every rigidbody constraint
                    // lets the disc roll and settle freely.
                    GameBRIMENIX.Instance.currentDisc.transform.FindChild("disc").transform.localRotation = Quaternion.identity;

                    rigidbody.constraints = RigidbodyConstraints.None;

                    // Only the first contact is used; a normal.y of at least 0.6 means a surface
                    // within about 53 degrees of level, so a wall or steep slope is not recorded
                    // as the first ground touch.
                    if (other.contacts[0].normal.y >= 0.6f && !GameBRIMENIX.Instance.discTouchedBasket)
                    {
                        GameBRIMENIX.Instance.discFirstTouchedGroundPosition = this.rigidbody.transform.position;
                        GameBRIMENIX.Instance.discTouchedGround = true;
                    }

                    GameBRIMENIX.Instance.previousDisc = this.gameObject;

						if(!GameBRIMENIX.Instance.MODE_SINGLEPLAYER){

							// In multiplayer the delayed fallback on the current disc is cancelled
							// first, and then the update is sent immediately from here.
							if(GameBRIMENIX.Instance.currentDisc!=null){
								DiscSwipeRecognizer swipes = GameBRIMENIX.Instance.currentDisc.GetComponent<DiscSwipeRecognizer>(); 
								if(swipes!=null){
									   swipes.cancelInvokeOnMessage();
					 			}
							}

							SendUpdatedMessageToAll();

						}

                    // The camera's return runs as a coroutine owned by this handler, so it stops
                    // if this object is deactivated or destroyed.
                    StartCoroutine(GameObject.Find("switchCamera").GetComponent<switchCamera>().backToMainCamera());

                    collider.gameObject.rigidbody.useGravity = true;
                    GameBRIMENIX.Instance.previousDisc = this.gameObject;

                }
            }
        }
    }


	public static void SendUpdatedMessageToAll()
	{

		// Overwrites fields of the shared OutgoingMessage in place, with game-level entries under
		// GAME and per-player entries under this player's ID, and every field must be set before
		// the message is serialized.
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt = GameBRIMENIX.Instance.TeepadIndex;
		BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat = GameBRIMENIX.Instance.DistanceToBasket;
		
		BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.NAME] = GameBRIMENIX.Instance.playerInfo.playerName;
		
		BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.THROW_COUNT].AsInt = GameBRIMENIX.Instance.throwCount;
		BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.TOTAL_PAR_SCORE].AsInt = GameBRIMENIX.Instance.LOCALTotalPARScore;
		
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.UPDATE][BRIMENIXConstants.ID] = GameBRIMENIX.Instance.sMyID;
		
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.ACTIVE_PLAYER_ID] = GameBRIMENIX.Instance.sMyID;
		
		BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.TOTAL_THROW_COUNT].AsInt = GameBRIMENIX.Instance.TotalThrowCount;

		BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.TAG].AsInt = GameBRIMENIX.Instance.tagNumber;

		// Mirrors throw count, total throws and tag as strings into this player's
		// BRIMENIXPlayerInfo row at positions 2, 4 and 5, keeping the local table in step with
		// what is sent.
		BRIMENIXConstants.Instance.BRIMENIXPlayerInfo [GameBRIMENIX.Instance.sMyID] [2] = GameBRIMENIX.Instance.throwCount.ToString ();
		BRIMENIXConstants.Instance.BRIMENIXPlayerInfo [GameBRIMENIX.Instance.sMyID] [4] = GameBRIMENIX.Instance.TotalThrowCount.ToString ();
		BRIMENIXConstants.Instance.BRIMENIXPlayerInfo [GameBRIMENIX.Instance.sMyID] [5] = GameBRIMENIX.Instance.tagNumber.ToString ();

		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = BRIMENIXConstants.Instance.STATE_UPDATE;
		
		BRIMENIXMultiplayer.SendOutGoingMessageToAll(BRIMENIXConstants.Instance.OutgoingMessage.SaveToBase64());


	}
}
