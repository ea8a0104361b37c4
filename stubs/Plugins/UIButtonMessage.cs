// Stand-in for the NGUI plug-in: a button that sends functionName to target when clicked. The
// host clicks it by calling OnClick(). Not the plug-in itself.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	public void OnClick()
	{
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject);
	}
}
