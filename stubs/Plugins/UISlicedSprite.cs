// Stand-in for the NGUI plug-in: a sliced sprite widget (its tint only). Not the plug-in itself.
using UnityEngine;

public class UISlicedSprite : MonoBehaviour
{
	public Color color = Color.white;
}
