/*
 * Backs one selectable disc tile, either in the menu or in the in-game disc panel. Its inspector
 * fields hold the flight numbers, mass, names and type, and Start points the tile's button at
 * itself, shows the type label and tints the sticker with a color from DiscProfileData. In the
 * menu, onDiscClicked fills the shared preview panel on GameBRIMENIX's mainMenuGUIMgr. Meanwhile
 * Update on every tile turns its background white whenever the previewed name is not its own, so
 * only the clicked tile stays green. In game, onDiscClickedInGame restyles the scene disc, saves
 * the choice and re-enables input; neither handler has a caller in this code, so they are reached
 * by method name through the button.
 */
using UnityEngine;

public class DiscProfile : MonoBehaviour {

	public int speed;

	public int glide;

	public int turn;

	public int fade;

	public int mass;

	/// <summary>
	/// Compared against mainMenuGUIMgr.previewDiscName.text in Update; two tiles with the same name
	/// would both stay highlighted.
	/// </summary>
	public string discName = string.Empty;

	/// <summary>
	/// Row key into BRIMENIXConstants.Instance.DiscProfileData; the same string with "_TX" appended
	/// names the texture resource loaded in game.
	/// </summary>
	public string discTextureName = string.Empty;

	public GameObject currentDiscTexture;

	public string discType = string.Empty;

	public GameObject discTypeLabel;

	/// <summary>
	/// Background sprite found by the child name "BGBlack"; its color marks selection, green when
	/// clicked and white otherwise.
	/// </summary>
	private GameObject bgColor;

	private void Start() {
		GameObject menuObject = GameObject.Find ("mainMenuGUIMgr");

		// A scene without the menu object leaves mainMenuGUIMgr null, which turns Update into a
		// no-op there, so an in-game tile stays green once clicked.
		if (menuObject != null) {
			GameBRIMENIX.Instance.mainMenuGUIMgr = menuObject.GetComponent<mainMenuGUIManager> ();
		} else {
			GameBRIMENIX.Instance.mainMenuGUIMgr=null;
		}

		this.gameObject.GetComponent<UIButtonMessage> ().target = this.gameObject;
		discTypeLabel.GetComponent<UILabel> ().text = discType;

		bgColor = this.gameObject.transform.FindChild ("BGBlack").gameObject;
		// Entry 10 of the row is a hex color string; the same entry tints the in-game material,
		// and onDiscClicked copies this tint to the preview background, so Start must run before a
		// click.
		currentDiscTexture.GetComponent<UITexture> ().color = BRIMENIXUtil.HexToColor (BRIMENIXConstants.Instance.DiscProfileData [discTextureName] [10]);
	}

	void Update(){
		if (GameBRIMENIX.Instance.mainMenuGUIMgr != null) {
			if(!GameBRIMENIX.Instance.mainMenuGUIMgr.previewDiscName.text.Equals(discName)){
				bgColor.GetComponent<UISlicedSprite> ().color = Color.white;
			}
		}
	}

	private void onDiscClickedInGame(){
		bgColor.GetComponent<UISlicedSprite> ().color = Color.green;

		GameBRIMENIX.Instance.currentDiscSelectedInGame = discTextureName;

		// The disc panel is hidden first and user input is switched back on only after the disc is
		// restyled.
		NGUITools.SetActive(GameBRIMENIX.Instance.inGameGUIMgr.PanelDiscProfile, false);

		// The scene object is found by the name "disc"; its material takes the "<key>_TX" texture
		// from Resources and the row's color.
		Material material = GameObject.Find("disc").transform.renderer.material;

		if(material != null){
			material.mainTexture = Resources.Load(GameBRIMENIX.Instance.currentDiscSelectedInGame +"_TX") as Texture2D;
			material.color = BRIMENIXUtil.HexToColor (BRIMENIXConstants.Instance.DiscProfileData [GameBRIMENIX.Instance.currentDiscSelectedInGame] [10]);
		}

		PlayerPrefs.SetString (BRIMENIXConstants.PREF_DISC_SELECTED, GameBRIMENIX.Instance.currentDiscSelectedInGame);

		// Entry 11 is parsed and divided by 3 with integer division, so 301 gives 100; a
		// non-numeric entry makes int.Parse throw.
		GameBRIMENIX.Instance.currentDiscMaxDistance = int.Parse (BRIMENIXConstants.Instance.DiscProfileData [GameBRIMENIX.Instance.currentDiscSelectedInGame] [11]) / 3;

		BRIMENIXUtil.setCursorTargetPosition ();

		BRIMENIXUtil.ToggleUserInputControls (true);
	}

	private void onDiscClicked(){

		bgColor.GetComponent<UISlicedSprite> ().color = Color.green;

		GameObject driver = GameBRIMENIX.Instance.mainMenuGUIMgr.typeMassGFX.transform.FindChild(BRIMENIXConstants.Driver).gameObject;
		GameObject fairway = GameBRIMENIX.Instance.mainMenuGUIMgr.typeMassGFX.transform.FindChild(BRIMENIXConstants.Fairway).gameObject;
		GameObject midRange = GameBRIMENIX.Instance.mainMenuGUIMgr.typeMassGFX.transform.FindChild(BRIMENIXConstants.MidRange).gameObject;
		GameObject putter = GameBRIMENIX.Instance.mainMenuGUIMgr.typeMassGFX.transform.FindChild(BRIMENIXConstants.Putter).gameObject;

		// All four type graphics are hidden and at most one is shown again; a discType matching
		// none leaves them all hidden and propDiscType's text unchanged.
		driver.active = false;
		fairway.active = false;
		midRange.active = false;
		putter.active = false;

		if (discType.Equals (BRIMENIXConstants.Driver)) {
			GameBRIMENIX.Instance.mainMenuGUIMgr.propDiscType.text = "Driver";
			driver.active = true;
		}

		if (discType.Equals (BRIMENIXConstants.MidRange)) {
			GameBRIMENIX.Instance.mainMenuGUIMgr.propDiscType.text = "MidRange";
			midRange.active = true;
		}

		if (discType.Equals (BRIMENIXConstants.Putter)) {
			GameBRIMENIX.Instance.mainMenuGUIMgr.propDiscType.text = "Putter";
			putter.active = true;
		}

		if (discType.Equals (BRIMENIXConstants.Fairway)) {
			GameBRIMENIX.Instance.mainMenuGUIMgr.propDiscType.text = "Fairway";
			fairway.active = true;
		}

		GameBRIMENIX.Instance.mainMenuGUIMgr.propDiscMass.text = mass + " g";

		// Setting this name is what makes Update on every other tile turn its background white on
		// the next frame.
		GameBRIMENIX.Instance.mainMenuGUIMgr.previewDiscName.text = discName;
		
		GameBRIMENIX.Instance.mainMenuGUIMgr.previewDiscFade.text = fade.ToString();

		GameBRIMENIX.Instance.mainMenuGUIMgr.previewDiscGlide.text = glide.ToString();

		GameBRIMENIX.Instance.mainMenuGUIMgr.previewDiscSpeed.text = speed.ToString();

		GameBRIMENIX.Instance.mainMenuGUIMgr.previewDiscTurn.text = turn.ToString();

		GameBRIMENIX.Instance.mainMenuGUIMgr.previewDiscTexture.GetComponent<UITexture> ().mainTexture = this.gameObject.transform.FindChild ("discStickerTexture").GetComponent<UITexture>().mainTexture;

		// Entry 8 names the flight-path texture resource.
		GameBRIMENIX.Instance.mainMenuGUIMgr.flightPath_TXR.GetComponent<UITexture> ().mainTexture = Resources.Load (BRIMENIXConstants.Instance.DiscProfileData [discTextureName] [8]) as Texture2D;

		GameBRIMENIX.Instance.currentDiscSelected = this.gameObject.GetComponent<DiscProfile>().discTextureName;

		// Entry 9 is the price: Buy shows it whole and Sell shows half with integer division, so
		// 25 gives Buy $25 and Sell $12.
		GameBRIMENIX.Instance.mainMenuGUIMgr.discBuyButtonTXT.text = "Buy $" + (int.Parse(BRIMENIXConstants.Instance.DiscProfileData[GameBRIMENIX.Instance.currentDiscSelected][9]));
		GameBRIMENIX.Instance.mainMenuGUIMgr.discSellButtonTXT.text = "Sell $" + (int.Parse(BRIMENIXConstants.Instance.DiscProfileData[GameBRIMENIX.Instance.currentDiscSelected][9])/2);

		GameBRIMENIX.Instance.mainMenuGUIMgr.previewDiscBGTexture.color = currentDiscTexture.GetComponent<UITexture> ().color;
	}

}
