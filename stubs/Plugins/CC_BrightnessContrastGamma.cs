// Plain stand-in for the CC_BrightnessContrastGamma image effect: it keeps the gamma the scripts set;
// nothing is drawn.
using UnityEngine;

public class CC_BrightnessContrastGamma : MonoBehaviour
{
	public float gamma = 1;
}
