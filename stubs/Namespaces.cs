// Stand-in for third-party namespaces that src only names in `using` lines and uses nothing from
// (HOTween, Behavior Designer, Panda BT, MEC, Ucss, KnockbackFramework, LitJson, A*'s bundled zip, spine-unity's namespace).
namespace Holoville.HOTween
{
    internal static class NamespaceMarker
    {
    }
}

namespace BehaviorDesigner.Runtime
{
    internal static class NamespaceMarker
    {
    }
}

namespace Panda
{
    internal static class NamespaceMarker
    {
    }
}

namespace MovementEffects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Ucss
{
    internal static class NamespaceMarker
    {
    }
}

namespace KnockbackFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace LitJson
{
    internal static class NamespaceMarker
    {
    }
}

namespace Pathfinding.Ionic.Zip
{
    internal static class NamespaceMarker
    {
    }
}

namespace Spine.Unity
{
    internal static class NamespaceMarker
    {
    }
}
