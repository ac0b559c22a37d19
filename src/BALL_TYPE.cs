/*
 * Ball variants, with implicit values zero through three in listed order.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum BALL_TYPE : int
{
	FOOTBALL,
	METAL,
	CHROME,
	GLASS1,
}
