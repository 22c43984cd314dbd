// Stand-in for WinRT Windows.ApplicationModel.DataTransfer, which no registry serves for net48. The
// program only imports the namespace and uses none of its types; this marker keeps the namespace
// present (no Clipboard or DataFormats here, which would clash with WPF's).
namespace Windows.ApplicationModel.DataTransfer
{
    internal static class NamespaceMarker
    {
    }
}
