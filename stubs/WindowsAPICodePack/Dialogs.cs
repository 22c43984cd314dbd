// Stand-in for Microsoft.WindowsAPICodePack.Dialogs, which no registry serves. The program only
// imports the namespace and uses none of its types; this marker keeps the namespace present.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}
