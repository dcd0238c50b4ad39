// Stands in for Unity UI Extensions; src/ only imports the namespace.
namespace UnityEngine.UI.Extensions
{
}
