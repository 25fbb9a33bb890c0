/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class DreamHintSystemTest : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}
}
