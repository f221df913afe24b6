// Stand-in for the MauiPopup package, which no registry here serves. Its one user
// (TimeTrackingUserHomeView.SurfaceStyles.xaml.cs) imports MauiPopup.Views and calls nothing from it, so the
// namespace holds no public member.
namespace MauiPopup.Views;

internal static class PopupNamespace
{
}
