// Stand-in for the NGUI plug-in: a text label. Not the plug-in itself.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}
