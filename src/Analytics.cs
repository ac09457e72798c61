/*
 * Forwards game events to the hosting web page's gaSendEvent function; default events use a fixed
 * category and action.
 */
using UnityEngine;

public class Analytics
{

	public static string DEFAULT_CATEGORY = "game_ferrovia";
	public static string DEFAULT_ACTION = "clique";

	public static void SendEvent(string category, string action, string label = "")
	{
		// An empty label still leaves a trailing comma, as in "game,click,".
		string gaEvent = category + ","+ action +","+label;
		Application.ExternalCall ("gaSendEvent", gaEvent);
	}

	public static void SendDefaultEvent(string label)
	{
		SendEvent (DEFAULT_CATEGORY, DEFAULT_ACTION, label);
	}
}
