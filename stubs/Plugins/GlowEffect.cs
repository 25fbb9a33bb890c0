// Plain stand-in for the GlowEffect image effect: it keeps the glow tint the scripts set; nothing is
// drawn.
using UnityEngine;

public class GlowEffect : MonoBehaviour
{
	public Color glowTint = Color.white;
}
