// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: the popup
// service UseMauiCommunityToolkit registers. The app only receives it and calls nothing on it.
namespace CommunityToolkit.Maui;

public interface IPopupService
{
}

public sealed class PopupService : IPopupService
{
}
