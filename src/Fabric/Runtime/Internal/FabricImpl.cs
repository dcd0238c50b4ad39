/*
 * Supplies the platform part of Fabric startup: Make always returns AndroidImpl, whose Initialize
 * asks the Java FabricInitializer for a string; the base version logs an unimplemented notice and
 * returns an empty string.
 */
using UnityEngine;
using Fabric.Internal.Runtime;

namespace Fabric.Runtime.Internal
{
	internal class Impl
	{
		protected const string Name = "Fabric";

		public static Impl Make()
		{
			return new AndroidImpl();
		}

		public virtual string Initialize()
		{
			Utils.Log(Name, "Method Initialize () is unimplemented on this platform");
			return string.Empty;
		}
	}

	internal class AndroidImpl : Impl
	{
		private static readonly AndroidJavaClass FabricInitializer = new AndroidJavaClass("io.fabric.unity.android.FabricInitializer");

		public override string Initialize()
		{
			return FabricInitializer.CallStatic<string>("JNI_InitializeFabric");
		}
	}
}
