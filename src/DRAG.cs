/*
 * Horizontal drag direction, with NONE, value two, meaning no drag.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum DRAG : int
{
	LEFT,
	RIGHT,
	NONE,
}
