/*
 * Lets a dialog edit how product pages are laid out, and the font size used for product items, and
 * then saves those settings. Loaded fetches the current ProductPageOptions from the configuration
 * service. Each Select command opens a choice dialog and writes the picked count straight into
 * that Options object. Valid then calls the save through CallApiAsync. On success it closes the
 * dialog and reports true through Callback. On failure it can retry. The font size is kept in two
 * places: the static ProductItemHolder.GlobalFontSize and this model's FontSize.
 */
using SelvoLio.Models;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Resources.Languages;

namespace SelvoLio.ViewModels;

public partial class KeyboardDisplaySettingsFormDialogModel : BaseBusinessDialogViewModel

{
    /// <summary>
    /// Injected through the constructor and exposed read-only, so Loaded reads the current product
    /// page configuration through this instance.
    /// </summary>
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;
    public SystemConfigurationStateService SystemConfigurationStateService => _SystemConfigurationStateService;

    [ObservableProperty] Microsoft.Maui.Controls.LayoutOptions _VerticalOptions;

    [ObservableProperty] string _Title;
    /// <summary>
    /// Takes the static global size at the moment this model is created. Later changes to the
    /// global value reach this property only through SelectFontSize.
    /// </summary>
    [ObservableProperty] int _FontSize = ProductItemHolder.GlobalFontSize;
    [ObservableProperty] bool _OptionsVisible;
    [ObservableProperty] ProductPageOptions _Options = new ProductPageOptions();

    [ObservableProperty]
    EProductPageType _ProductPageType;
    /// <summary>
    /// Constructor parameters are written to the generated backing fields, not to the properties,
    /// so no property-changed notifications are raised during construction.
    /// </summary>
    public KeyboardDisplaySettingsFormDialogModel(ViewModelService viewModelService, SystemConfigurationStateService systemConfigurationStateService, string title, EProductPageType productPageType) : base(viewModelService)
    {
        _Title = title;
        _ProductPageType = productPageType;
        _SystemConfigurationStateService = systemConfigurationStateService;
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    [RelayCommand]
    void ShowOptions()
    {
        // Each call flips visibility, so the same command both opens and closes the options
        // section.
        OptionsVisible = !OptionsVisible;
    }

    public override void Loaded()
    {
        // Runs the base load first, then replaces Options wholesale. Replacing the whole object,
        // rather than copying its fields, raises a change notification for Options so bindings
        // pick up the loaded instance.
        base.Loaded();
        Options = SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions;
    }


    /// <summary>
    /// Invoked with true only after a successful save. It is null-checked, so a dialog opened
    /// without a callback still closes normally.
    /// </summary>
    public Action<bool?>? Callback { get; set; }

    [RelayCommand]
    async Task Valid()
    {
        // CallApiAsync runs the save. The first lambda runs on success and receives the returned
        // ProductPageConfigurationStateManager. The second lambda runs on failure with a message
        // and the error.
        await CallApiAsync(() => ViewModelService.SystemConfigurationStateService.SaveProductPageSystemConfiguration(),
          nameof(Valid), async (ProductPageConfigurationStateManager data) =>
          {
              // The dialog closes before Callback fires, so the caller reacts once the dialog is
              // gone.
              await ViewModelService.CloseDialogAsync();
              Callback?.Invoke(true);
          }, (errorMessage, error) =>
          {
              // Shows the retry prompt. A null answer counts as a refusal, because of result ??
              // false.
              ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
              {
                  if (result ?? false)
                  {
                      // A retry re-enters Valid from the top and runs the whole save again.
                      // Repeated failures can therefore chain prompts until the user declines.
                      await Valid();
                  }
              });
          }, true, AppRes.Processing);
    }

    [RelayCommand]
    async Task SelectFontSize()
    {
        // Name and Value are the same numeric text, so the chosen Value can be parsed directly as
        // an int.
        var choices = new[]
       {
            new ChoiceItem { Name = "8", Value = "8" },
            new ChoiceItem { Name = "10", Value = "10" },
            new ChoiceItem { Name = "12", Value = "12" },
            new ChoiceItem { Name = "14", Value = "14" },
            new ChoiceItem { Name = "16", Value = "16" },
            new ChoiceItem { Name = "18", Value = "18" },
            new ChoiceItem { Name = "20", Value = "20" },
            new ChoiceItem { Name = "24", Value = "24" },
            new ChoiceItem { Name = "36", Value = "36" },
            new ChoiceItem { Name = "48", Value = "48" },
       };

        await ViewModelService.ShowChoiceDialog("Choisir la police", string.Empty, string.Empty, choices, 1, (dialogResult, value) =>
        {
            // Ignores a cancelled or null result. It also skips any choice whose Value is null, so
            // the int.Parse calls below only ever see one of the listed strings.
            if ((dialogResult ?? false) && (value is not null) && (value.Value is not null))
            {
                // Sets the static global first, so product items created afterwards use the new
                // size. For example, choosing "14" makes both the global value and FontSize 14.
                ProductItemHolder.GlobalFontSize = int.Parse(value!.Value);
                FontSize = int.Parse(value!.Value);
            }
        });
    }

    [RelayCommand]
    void SelectPagesRow()
    {
        var choices = new[]
       {
            new ChoiceItem { Value = "1", Name = "1 LIGNE", Tag=1 },
            new ChoiceItem { Value = "2", Name = "2 LIGNES", Tag=2 },
            new ChoiceItem { Value = "3", Name = "3 LIGNES", Tag=3 },
            new ChoiceItem { Value = "4", Name = "4 LIGNES", Tag=4 },
        };

        // Passes the current count as text, so a PagesRows of 3 is sent as "3", the same form as
        // the choices' Value strings.
        ViewModelService.ShowChoiceDialog("Choisir le nombre de ligne à afficher", string.Empty, Options.PagesRows.ToString(), choices, 1, (dialogResult, choice) =>
        {
            if ((dialogResult ?? false) && (choice is not null) && (choice.Tag is not null))
            {
                // Tag holds a boxed int literal, so the (int) cast unboxes it, e.g. Tag=4 sets
                // PagesRows to 4. The change is written into the Options object in place, and
                // Options itself is not reassigned.
                Options.PagesRows = (int)choice.Tag;
            }
        });
    }

    [RelayCommand]
    void SelectPageColomns()
    {
        var choices = new[]
        {
            new ChoiceItem { Value = "1", Name = "1 COLONNE", Tag=1 },
            new ChoiceItem { Value = "2", Name = "2 COLONNES", Tag=2 },
            new ChoiceItem { Value = "3", Name = "3 COLONNES", Tag=3 },
            new ChoiceItem { Value = "4", Name = "4 COLONNES", Tag=4 },
            new ChoiceItem { Value = "5", Name = "5 COLONNES", Tag=5 },
            new ChoiceItem { Value = "6", Name = "6 COLONNES", Tag=6 },
            new ChoiceItem { Value = "7", Name = "7 COLONNES", Tag=7 },
            new ChoiceItem { Value = "8", Name = "8 COLONNES", Tag=8 },
            new ChoiceItem { Value = "9", Name = "9 COLONNES", Tag=9 },
            new ChoiceItem { Value = "10", Name = "10 COLONNES", Tag=10},
        };
        // Same pattern as the row picker, offering 1 to 10 columns and writing the pick into
        // PageColumns.
        ViewModelService.ShowChoiceDialog("Choisir le nombre de colonne à afficher", string.Empty, Options.PageColumns.ToString(), choices, 2, (dialogResult, choice) =>
        {
            if ((dialogResult ?? false) && (choice is not null) && (choice.Tag is not null))
            {
                Options.PageColumns = (int)choice.Tag;
            }
        });
    }

    [RelayCommand]
    void SelectProductPageRow()
    {
        var choices = new[]
       {
            new ChoiceItem { Value = "1", Name = "1 LIGNE", Tag=1 },
            new ChoiceItem { Value = "2", Name = "2 LIGNE", Tag=2 },
            new ChoiceItem { Value = "3", Name = "3 LIGNE", Tag=3 },
            new ChoiceItem { Value = "4", Name = "4 LIGNE", Tag=4 },
            new ChoiceItem { Value = "5", Name = "5 LIGNE", Tag=5 },
            new ChoiceItem { Value = "6", Name = "6 LIGNE", Tag=6 },
            new ChoiceItem { Value = "7", Name = "7 LIGNE", Tag=7 },
            new ChoiceItem { Value = "8", Name = "8 LIGNE", Tag=8 },
            new ChoiceItem { Value = "9", Name = "9 LIGNE", Tag=9 },
            new ChoiceItem { Value = "10", Name = "10 LIGNE", Tag=10 },
        };
        // Offers 1 to 10 rows for ProductPageRows. The Tag null check keeps the unboxing cast from
        // seeing a missing value.
        ViewModelService.ShowChoiceDialog("Choisir le nombre de ligne à afficher", string.Empty, Options.ProductPageRows.ToString(), choices, 2, (dialogResult, choice) =>
        {
            if ((dialogResult ?? false) && (choice is not null) && (choice.Tag is not null))
            {
                Options.ProductPageRows = (int)choice.Tag;
            }
        });
    }

    [RelayCommand]
    void SelectProductPageColumns()
    {
        var choices = new[]
        {
            new ChoiceItem { Value = "1", Name = "1 COLONNE", Tag=1 },
            new ChoiceItem { Value = "2", Name = "2 COLONNES", Tag=2 },
            new ChoiceItem { Value = "3", Name = "3 COLONNES", Tag=3 },
            new ChoiceItem { Value = "4", Name = "4 COLONNES", Tag=4 },
            new ChoiceItem { Value = "5", Name = "5 COLONNES", Tag=5 },
        };
        // Limits ProductPageColumns to 1 through 5.
        ViewModelService.ShowChoiceDialog("Choisir le nombre de colonne à afficher", string.Empty, Options.ProductPageColumns.ToString(), choices, 2, (dialogResult, choice) =>
        {
            if ((dialogResult ?? false) && (choice is not null) && (choice.Tag is not null))
            {
                Options.ProductPageColumns = (int)choice.Tag;
            }
        });
    }

    [RelayCommand]
    void SelectProductSetPageRows()
    {
        var choices = new[]
       {
            new ChoiceItem { Value = "3", Name = "3 LIGNES", Tag=3 },
            new ChoiceItem { Value = "4", Name = "4 LIGNES", Tag=4 },
            new ChoiceItem { Value = "5", Name = "5 LIGNES", Tag=5 },
            new ChoiceItem { Value = "6", Name = "6 LIGNES", Tag=6 },
        };
        // Offers only 3 to 6 rows for ProductSetPageRows. If the stored value lies outside that
        // range, its text matches none of the choices.
        ViewModelService.ShowChoiceDialog("Choisir le nombre de ligne à afficher", string.Empty, Options.ProductSetPageRows.ToString(), choices, 2, (dialogResult, choice) =>
        {
            if ((dialogResult ?? false) && (choice is not null) && (choice.Tag is not null))
            {
                Options.ProductSetPageRows = (int)choice.Tag;
            }
        });
    }

    [RelayCommand]
    void SelectProductSetPageColumns()
    {
        var choices = new[]
        {
            new ChoiceItem { Value = "4", Name = "4 COLONNES", Tag=4 },
            new ChoiceItem { Value = "5", Name = "5 COLONNES", Tag=5 },
        };
        // Offers only 4 or 5 columns for ProductSetPageColumns. The picked Tag replaces the stored
        // value directly.
        ViewModelService.ShowChoiceDialog("Choisir le nombre de colonne à afficher", string.Empty, Options.ProductSetPageColumns.ToString(), choices, 2, (dialogResult, choice) =>
        {
            if ((dialogResult ?? false) && (choice is not null) && (choice.Tag is not null))
            {
                Options.ProductSetPageColumns = (int)choice.Tag;
            }
        });
    }

    [RelayCommand]
    void RemoveCustomFontSize()
    {
    }
}
