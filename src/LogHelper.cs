using System;
using UnityEngine;

public static class LogHelper
{
	static LogHelper()
	{
		// NONE is -1, below every level constant, so each check fails until a caller raises
		// LogLevel.
		LogLevel = NONE;
	}
	public const int InformationLevel = 30;

	public const int DebugLevl = 20;

	public const int WarningLevel = 10;

	public const int ErrorLevel = 5;

	public const int NONE = -1;

	/// <summary>
	/// The levels above as an enum, for callers that cast it to int.
	/// </summary>
	public enum Level
	{
		debug = DebugLevl,
	}

	public static int LogLevel
	{
		get; set;
	}

	private static object lockObject = new object();

	public static void I(string referencreCode, string message)
	{
		if (LogLevel >= InformationLevel)
		{
			WriteToTextFile(referencreCode, message);
		}
	}

	public static void D(string referencreCode, string message)
	{
		if (LogLevel >= DebugLevl)
		{
		}
	}

	public static void W(string referencreCode, string messasge)
	{
		if (LogLevel >= WarningLevel)
		{
		}
	}

	public static void E(string referencreCode, string messasge)
	{
		if (LogLevel >= ErrorLevel)
		{
		}
	}

	private static void WriteToTextFile(string referencreCode, string message)
	{
		message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " "
			+ referencreCode + " " + message;
		lock (lockObject)
		{
		}
	}
}
