using Brimera.CarreWebComponents.KioskManager.Models;
using SelvoLio.Controls;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// KioskOrderMainVerticalView
/// </summary>
public partial class KioskOrderMainVerticalView : ContentPage
{
  private ShortcutsSupport<KioskOrderMainVerticalView>? _shortcuts;
  public KioskOrderMainVerticalView()
  {
    InitializeComponent();
    // Discarded task: the constructor returns before setup finishes, and any exception inside is
    // not observed here.
    _ = InitializeViewModelAsync();
  }

  /// <summary>
  /// Code-behind Configuration
  /// </summary>
  ViewConfiguration ViewConfiguration
  => new(
    customBackButtonAction: () => ViewModel!.GoBackwardCommand.ExecuteAsync(null)
  );

  /// <summary>
  /// Initializes the ViewModel asynchronously and binds it to the view.
  /// </summary>
  private async Task InitializeViewModelAsync()
  {
    // Resolved from the service container on every page construction, so the page never creates
    // its own view model; resolution throws if it isn't registered.
    ViewModel = Tools.Services.GetRequiredService<KioskOrderMainViewModel>();
    BindingContext = ViewModel;

    // Guides
    // kiosk logo banner always displayed except for the welcome screen
    GuidesOrchestrator.Instance().UpdateGuidesByCategory(
      currentDisplayName: ViewModel.CurrentPage?.DisplayName ?? "default",
      (GuideType.BannerType)
    );
    // Runs after the banner category update so highlighting applies to the guides just chosen.
    GuidesOrchestrator.Instance().HighlightGuides();

    // Order Button Template
    OrderButtonTemplate.LoadTemplate();

    // Add shortcuts support for KioskOrderMainVerticalView
    _shortcuts = new ShortcutsSupport<KioskOrderMainVerticalView>(ViewModel);
    // Shortcuts are registered only after ViewModel exists, since the support object is built from
    // it.
    _shortcuts.RegisterShortcuts();
  }

  // PayModal Closed
  private void OnKioskOrderSummaryModalClose(object? sender, EventArgs e)
  {
  }

}
