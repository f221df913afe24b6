// Stand-in for the CommunityToolkit.Maui package, which no registry here serves. The app imports
// these namespaces and calls nothing from them, so they hold no public member.
namespace CommunityToolkit.Maui.Alerts
{
    internal static class NamespaceMarker
    {
    }
}

namespace CommunityToolkit.Maui.Layouts
{
    internal static class NamespaceMarker
    {
    }
}

namespace CommunityToolkit.Maui.Core.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace CommunityToolkit.Maui.Core.Views
{
    internal static class NamespaceMarker
    {
    }
}
