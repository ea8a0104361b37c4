using UnityEngine;

/// <summary>
/// The game scene's GUI: panels, sliders and labels the scripts reach through
/// GameBRIMENIX.Instance.inGameGUIMgr.
/// </summary>
public class inGameGUIMgr : MonoBehaviour
{
	public GameObject basketTXT;
	public GameObject KGFMap;
	public GameObject PanelDiscProfile;
	public GameObject PanelHoleOver;
	public GameObject PanelSPGameOver;
	public GameObject PanelMPGameOver;
	public GameObject inGamePanel;
	public UISlider powerSlider;
	public UISlider hyzerSlider;
	public UISlider elevationSlider;
	public UILabel waitingLabel;
	public UILabel playersLabel;

	void Awake()
	{
		GameBRIMENIX.Instance.inGameGUIMgr = this;
	}

	public Camera getMainCamera()
	{
		return GameObject.Find("switchCamera").GetComponent<switchCamera>().mainCamera;
	}

	public Camera getFollowCamera()
	{
		return GameObject.Find("switchCamera").GetComponent<switchCamera>().followCamera;
	}

	public void onClickPowerSlider()
	{
		GameBRIMENIX.Instance.powerSliderVal = powerSlider.sliderValue;
		BRIMENIXUtil.setCursorTargetPosition();
		BRIMENIXUtil.updateTargetArrow();
	}

	/// <summary>
	/// One line a player in participantIDs order: name, par score and throws, the active one marked
	/// with "> ".
	/// </summary>
	public void ReloadPlayersGUI(bool reordered)
	{
		string text = string.Empty;
		foreach(string id in GameBRIMENIX.Instance.participantIDs)
		{
			string[] row = BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[id];
			text += (id.Equals(GameBRIMENIX.Instance.sActivePlayerID) ? "> " : "  ") + row[0] + "  " + row[1] + "  " + row[2] + "\n";
		}
		playersLabel.text = text.TrimEnd('\n');
	}
}
