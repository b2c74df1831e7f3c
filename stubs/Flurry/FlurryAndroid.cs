// Stand-in for the Flurry Analytics Android plug-in: prints the session start and each event to standard output.
using System.Collections.Generic;
using System.Text;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool a, bool b)
	{
		UnityEngine.Engine.Print("analytics: session started");
	}

	public static void logEvent(string eventName)
	{
		UnityEngine.Engine.Print("analytics: " + eventName);
	}

	// Parameters follow the event name as key=value, in the order given.
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		StringBuilder line = new StringBuilder("analytics: " + eventName);
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> parameter in parameters)
				line.Append(' ').Append(parameter.Key).Append('=').Append(parameter.Value);
		}
		UnityEngine.Engine.Print(line.ToString());
	}
}
