/*
 * Plays the rim clank on collision only while playTouchedBasketRimSFX is set and PREF_SOUND is 1,
 * its default.
 */
using UnityEngine;

public class BasketRimCollisionHandler : MonoBehaviour {

	public AudioClip basketClankSound;
	
	// Audio.
	public void OnCollisionEnter(Collision other) {	  
		if((GameBRIMENIX.Instance).playTouchedBasketRimSFX) {
		  int sound_flag   = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_SOUND, 1);
          // Play Basket Sound
          if( sound_flag == 1 )
          {
			  audio.PlayOneShot(basketClankSound);
		  }
	    }
	}	
}
