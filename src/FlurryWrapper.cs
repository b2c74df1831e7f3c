/*
 * Sends analytics events to Flurry through its Android plugin. InitSDK opens the session and is
 * called from GameManager.Start. The detailed LogEvent overload packs mode, class, difficulty,
 * level and question as strings into one event.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryWrapper : MonoBehaviour {

	public FlurryWrapper()
	{
	}
	public static void InitSDK()
	{
		FlurryAndroid.onStartSession ("YOUR_FLURRY_API_KEY", false, false);
	}
	public static void LogEvent(GameLoop.modeEnum mode, GameManager.classEnum classLevel, GameLoop.difficultyEnum difficulty, int level, int question)
	{
		string eventName = "QUESTION_REACHED";
		// Each key is added once here, since Dictionary.Add throws on a duplicate key.
		Dictionary<string,string> dict = new Dictionary<string, string>();
		dict.Add ("mode", mode.ToString());
		dict.Add ("class", classLevel.ToString());
		dict.Add ("difficulty", difficulty.ToString());
		dict.Add ("level", level.ToString());
		dict.Add ("question", question.ToString());
		
		FlurryAndroid.logEvent(eventName, dict);
	}
	public static void LogEvent(string eventName)
	{
		FlurryAndroid.logEvent (eventName);
	}

	public static void LogEvent(string eventName, Dictionary<string,string> dict)
	{
		FlurryAndroid.logEvent (eventName, dict);
	}
}
