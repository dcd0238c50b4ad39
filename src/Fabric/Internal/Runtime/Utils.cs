/*
 * Sends a message to Android's debug log via android.util.Log.d, tagged by kit.
 */
using UnityEngine;

namespace Fabric.Internal.Runtime
{
	public static class Utils
	{
		public static void Log(string kit, string message)
		{
			AndroidJavaClass log = new AndroidJavaClass("android.util.Log");
			int debug = log.CallStatic<int>("d", kit, message);
		}
	}
}
