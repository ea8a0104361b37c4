// Stand-in for the NGUI plug-in: a widget showing a texture. Not the plug-in itself.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public Color color = Color.white;
}
