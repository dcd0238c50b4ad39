// Stands in for the Post Processing Stack; src/ only imports the namespace.
namespace UnityEngine.PostProcessing
{
}
