// Stands in for UnityEngine.Networking (UnityWebRequest and friends); src/ only imports the namespace
// (PlayerEditor) and its web traffic goes through UnityEngine.WWW (stubs/UnityEngine/Network).
namespace UnityEngine.Networking
{
}
