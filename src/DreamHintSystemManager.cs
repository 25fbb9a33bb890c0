/*
 * Keeps an ordered list of hint keys in StateManager and a sprite for each: Start marks every key
 * pending with y and fills the static hints array in the same order as dhskeys, so GetHintSprite
 * returns the sprite of the first key still pending. CloseHint sets a key to n, moving later
 * lookups on to the next hint.
 */
using UnityEngine;

public class DreamHintSystemManager : MonoBehaviour
{
	public Sprite grandparafineHint, doorfirstHint, broomHint, underbedHint, broomcentipedeHint, cableFlyHint, drawerHint, beetlegumHint, feedspiderHint, doorendHint;



	static string[] dhskeys = { "dhs:grandparadine", "dhs:doorfirst", "dhs:broom", "dhs:underbed", "dhs:broomcentipede", "dhs:cablefly", "dhs:drawer", "dhs:beetlegum", "dhs:feedspider", "dhs:doorend" };
	static Sprite[] hints = new Sprite[dhskeys.Length];

	public static bool dhsOpen = false;

	void Start()
	{
		for(int i = 0; i < dhskeys.Length; i++)
		{
			StateManager.SetState(dhskeys[i],"y");
		}

		hints[0] = grandparafineHint;
		hints[1] = doorfirstHint;
		hints[2] = broomHint;
		hints[3] = underbedHint;
		hints[4] = broomcentipedeHint;
		hints[5] = cableFlyHint;
		hints[6] = drawerHint;
		hints[7] = beetlegumHint;
		hints[8] = feedspiderHint;
		hints[9] = doorendHint;
	}

	static int GetBestHint()
	{
		for(int i = 0; i < dhskeys.Length; i++)
		{
			if(StateManager.GetState(dhskeys[i]) == "y")
				return i;
		}

		return -1;
	}

	public static Sprite GetHintSprite()
	{
		return hints[GetBestHint()];
	}

	public static void CloseHint(string h)
	{
		Debug.Log("close hint:" + h);
		StateManager.SetState(h,"n");
	}
	
	void Update()
	{	
	}
}
