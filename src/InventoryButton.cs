/*
 * Logs each Unity mouse event on this object; Unity raises these events only when the object has a
 * collider.
 */
using UnityEngine;

public class InventoryButton : MonoBehaviour
{
	public Sprite spriteNormal;
	public Sprite spriteHover;

	void Start()
	{
	}

	void OnMouseDown()
	{
		Debug.Log("On Mouse Down Event!!!!!!!!!");
	}

	void OnMouseUp()
	{
		Debug.Log("On Mouse Up Event");
	}

	void OnMouseOver()
	{
		Debug.Log("On Mouse Over Event");
	}

	void OnMouseEnter()
	{
		Debug.Log("On Mouse Enter Event");
	}

	void OnMouseDrag()
	{
		Debug.Log("On Mouse Drag Event");
	}

	void Update()
	{
	}
}
