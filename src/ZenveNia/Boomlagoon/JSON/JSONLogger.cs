using UnityEngine;

namespace ZenveNia.Boomlagoon.JSON
{
	/// <summary>
	/// Logger class, useful for debugging and error tracking.
	/// </summary>
	internal static class JSONLogger
	{
		/// <summary>
		/// Callback when some plugin message is sent to the log.
		/// </summary>
		/// <param name="str">The message sent.</param>
		public static void Log(string str)
		{
			// Routes the JSON plugin's messages into the Unity console.
			Debug.Log (str);
		}

		/// <summary>
		/// Callback when some plugin error message is sent to the log.
		/// </summary>
		/// <param name="str">The error message sent.</param>
		public static void Error(string str)
		{
			// LogError makes plugin failures show as errors rather than plain logs.
			Debug.LogError (str);
		}
	}
}
