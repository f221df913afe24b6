// Stand-in for the BarcodeScanning.Native.Maui package, which no registry here serves. The app
// imports these two namespaces (DevelopperView.FamilyTabAndTouchTemplates, UserListView.PageLayout) and calls nothing from them, so
// they hold no public member.
namespace BarcodeScanning.Native.Maui
{
    internal static class NamespaceMarker
    {
    }
}

namespace BarcodeScanning.Native.Maui.Enumeration
{
    internal static class NamespaceMarker
    {
    }
}
