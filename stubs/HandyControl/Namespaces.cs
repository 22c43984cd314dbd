// Stand-in for HandyControl (no registry serves it): namespaces that the program's files import
// but take nothing from. A marker type keeps each namespace present; InteropValues is the type
// that one file imports with `using static`.
namespace HandyControl.Tools
{
    internal static class NamespaceMarker
    {
    }
}

namespace HandyControl.Tools.Extension
{
    internal static class NamespaceMarker
    {
    }
}

namespace HandyControl.Tools.Command
{
    internal static class NamespaceMarker
    {
    }
}

namespace HandyControl.Properties.Langs
{
    internal static class NamespaceMarker
    {
    }
}

namespace HandyControl.Tools.Interop
{
    public static class InteropValues
    {
    }
}
