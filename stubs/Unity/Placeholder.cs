// Stand-in for the Unity engine: namespaces the game imports before their types land.
namespace UnityEngine
{
}
