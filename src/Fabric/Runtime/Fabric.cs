using Fabric.Runtime.Internal;
using System;
using System.Reflection;
using UnityEngine;
using Fabric.Internal.Runtime;

namespace Fabric.Runtime
{
	/// <summary>
	/// Main class for starting the Fabric platform. Add a function to your startup script to call
	/// Fabric.Runtime.Fabric.Initialize() at the desired startup time.
	/// </summary>
	public class Fabric
	{
		private static readonly Impl impl;

		static Fabric()
		{
			impl = Impl.Make();
		}

		/// <summary>
		/// Initializes the Fabric platform.
		/// </summary>
		/// <remarks>Generally this would be called within your first initialization script call in your game.
		/// </remarks>
		public static void Initialize()
		{
			var initializeClasses = impl.Initialize();
			if (String.IsNullOrEmpty(initializeClasses))
			{
				return;
			}

			// The native initializer returns a comma-separated list of entries, each of the form
			// "Class.Method". No trimming is done, so spaces around the commas become part of the
			// names.
			var kits = initializeClasses.Split(',');
			foreach (var kit in kits)
			{
				Initialize(kit);
			}
		}

		internal static void Initialize(string kitMethod)
		{
			// Split on the last '.' to separate the class name from the method name
			var index = kitMethod.LastIndexOf ('.');
			// Each entry must contain a '.'. Without one, the index is -1 and Substring throws.
			var className = kitMethod.Substring (0, index);
			var instanceMethod = kitMethod.Substring (index + 1);
			var kitType = Type.GetType (className);

			if (kitType == null)
			{
				// This is an ok case. Trying to do a force init of a kit that isn't there. Just bail.
				return;
			}

			var instanceActivation = kitType.GetMethod (instanceMethod, 
				BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (instanceActivation == null)
			{
				return;
			}
			// ScriptableObject types must be created through ScriptableObject.CreateInstance. Any
			// other type needs a public parameterless constructor for Activator.
			var instance = typeof(ScriptableObject).IsAssignableFrom(kitType) ? ScriptableObject.CreateInstance(kitType) : Activator.CreateInstance(kitType);
			if (instance  == null)
			{
				return;
			}
			// The method is invoked with no arguments, so it must take no parameters.
			instanceActivation.Invoke(instance, new object[]{});
		}
	}
}
