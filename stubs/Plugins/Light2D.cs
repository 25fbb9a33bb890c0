// Plain stand-in for the Light2D plug-in (a 2D light renderer): it keeps the radius and colour that
// the scripts set and read; nothing is lit. src/LightEvents.cs belongs with it.
using UnityEngine;

public class Light2D : MonoBehaviour
{
	public float LightRadius = 1;
	public Color LightColor = Color.white;
}
