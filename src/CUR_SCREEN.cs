/*
 * Screen identifiers, numbered zero for MAIN_MENU up to six for STATS.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum CUR_SCREEN : int
{
	MAIN_MENU,
	LOADING,
	LEVEL_SELECET,
	LEVEL_INFO,
	SETTINGS,
	ABOUT,
	STATS,
}
