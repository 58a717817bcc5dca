// Stand-in for Unity's UnityEngine.UI namespace (only named in using directives).
namespace UnityEngine.UI
{
	static class Placeholder { }
}
