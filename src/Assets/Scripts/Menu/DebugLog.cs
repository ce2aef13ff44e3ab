/*
 * All four logging methods have empty bodies, so every call to them does nothing.
 */
using UnityEngine;

public class DebugLog
{
	public static void Log(object message)
	{
	}

	public static void Log(object message, Object context)
	{
	}

	public static void ScriptLog(object message)
	{
	}

	public static void ScriptLog(object message, Object context)
	{
	}
}
