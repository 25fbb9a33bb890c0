// Plain stand-in for the SpriteVLS plug-in (sprite volumetric light shading): enabled and
// ClearAvgColor, which forgets the averaged light colour; nothing is shaded.
using UnityEngine;

public class SpriteVLS : MonoBehaviour
{
	public Color avgColor = Color.white;

	public void ClearAvgColor()
	{
		avgColor = Color.white;
	}
}
