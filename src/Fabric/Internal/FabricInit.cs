/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using Fabric.Runtime;
using UnityEngine;

namespace Fabric.Internal
{
	public class FabricInit : MonoBehaviour
	{

	}
}
