// Stand-in for Unity's namespaces UnityEngine.UI, UnityEngine.Networking and UnityEngine.SceneManagement:
// the scripts only name them in using lines; a namespace exists for the compiler only when it holds a type.
namespace UnityEngine.UI
{
    internal sealed class NamespaceMarker
    {
    }
}

namespace UnityEngine.Networking
{
    internal sealed class NamespaceMarker
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal sealed class NamespaceMarker
    {
    }
}
