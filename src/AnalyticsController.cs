/*
 * Declares static event-logging entry points taking a category, a parameter name and a string or
 * float value, plus a message with optional parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class AnalyticsController
{
	public static void LogEvent(string categoryName, string parameterName, string parameterValue)
	{
	}

	public static void LogEvent(string categoryName, string parameterName, float parameterValue)
	{
	}

	public static void LogEventToAppMetrica(string message, List<string> parameters = null)
	{
	}

	private void ExampleEvents()
	{

	}
}
