/*
 * Names the enter, stay and exit kinds of light listener and their callback signature.
 */
using UnityEngine;

public enum LightEventListenerType
{
	OnEnter,
	OnStay,
	OnExit
}

public delegate void Light2DEvent(Light2D lightObject, GameObject objectInLight);
