// Stand-in for the NGUI plug-in: a slider whose value is held in 0..1. Not the plug-in itself.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	private float value = 1f;

	public float sliderValue
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}
