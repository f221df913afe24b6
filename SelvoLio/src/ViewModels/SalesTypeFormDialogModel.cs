/*
 * Backs a dialog form for editing one SalesType. The constructor stores the services, the title
 * and the sales type, and Loaded then resolves the current tax and the product-page setting from
 * system configuration. Each Select command opens a keyboard or a choice dialog, and its callback
 * writes the picked value onto SalesType. Valid saves through SalesTypeService and, on success,
 * closes the dialog and reports through Callback; Cancel closes and reports a negative result. The
 * product-page choice is kept on the SalesTypeOptions object, keyed by the sales type's code, and
 * mirrored into SalesTypeProductPage. Loaded has to run before the tax and product-page commands
 * can act, since they read SelectedTax and Options.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class SalesTypeFormDialogModel : BaseBusinessDialogViewModel
{
    private readonly TaxService _TaxService;
    public TaxService TaxService => _TaxService;
    
    private readonly SalesTypeService _SalesTypeService;
    public SalesTypeService SalesTypeService => _SalesTypeService;
    
    private readonly ProductPageService _ProductPageService;
    public ProductPageService ProductPageService => _ProductPageService;
    
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;
    public SystemConfigurationStateService SystemConfigurationStateService => _SystemConfigurationStateService;
    
    [ObservableProperty]
    private Microsoft.Maui.Controls.LayoutOptions _VerticalOptions;
    [ObservableProperty]
    private SalesType _SalesType;
    [ObservableProperty]
    private Tax _SelectedTax;
    [ObservableProperty]
    private SalesTypeOptions _Options;
    [ObservableProperty]
    private EProductPageType _SalesTypeProductPage;
    [ObservableProperty]
    private string _Title;

	/// <summary>
	/// Assigns the generated properties' backing fields directly, so no change notifications fire
	/// during construction. The salesType reference is kept, and every command below edits that
	/// same instance in place.
	/// </summary>
	public SalesTypeFormDialogModel(ViewModelService viewModelService, SalesTypeService salesTypeService, TaxService taxService, ProductPageService productPageService, SystemConfigurationStateService systemConfigurationStateService, string title, SalesType salesType) : base(viewModelService)
	{
		this._SalesTypeService = salesTypeService;
		this._TaxService = taxService;
        this._ProductPageService = productPageService;
		this._SystemConfigurationStateService = systemConfigurationStateService;
		this._Title = title;
		this._SalesType = salesType;

		// Vertical placement comes from the app-wide dialog preference rather than being chosen
		// per dialog.
		this._VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
	}

    /// <summary>
    /// Recomputed from the current product-page configuration on every read and has no backing
    /// field, which is why the hook below raises its notification by hand.
    /// </summary>
    public string SalesTypeProductPagesName => SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions.GetProductPagesTypeName(this.SalesTypeProductPage);

    /// <summary>
    /// CommunityToolkit hook that runs after SalesTypeProductPage changes. Raising PropertyChanged
    /// for the derived name lets anything bound to it refresh along with the enum value.
    /// </summary>
    partial void OnSalesTypeProductPageChanged(EProductPageType oldValue, EProductPageType newValue)
    {
        OnPropertyChanged(nameof(SalesTypeProductPagesName));
    }
    
    /// <summary>
    /// Set by whoever opens the dialog. It receives (true, SalesType) after a successful save and
    /// (false, null) on cancel. It is invoked with ?. so an unset callback is simply skipped.
    /// </summary>
    public Action<bool?, SalesType> Callback { get; set; }

    [RelayCommand]
    private async Task Cancel()
    {
        // The dialog is closed before the callback runs, so callback code never sees this dialog
        // still open.
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }

    [RelayCommand]
    private async Task Valid()
    {
        // CallApiAsync runs the save and dispatches to one of the two handlers. The success
        // handler closes the dialog and then reports the edited SalesType, and the error handler
        // offers a retry.
        await CallApiAsync(
        () => SalesTypeService.SaveSalesTypeApiAsync(SalesType),
        nameof(Valid),
        async (data) =>
        {
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true, SalesType);
        },
        (errorMessage, error) =>
        {
            ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
            {
            // A confirmed retry calls Valid again, which issues a fresh save of the current
            // SalesType state. Any answer other than true leaves the dialog open with its edits
            // intact.
            if (result == true) await Valid();
            });
        }
        ,true,
        AppRes.Processing
        );
    }
    
    public override void Loaded()
	{
		base.Loaded();

		// Runs first so SelectedTax is resolved before SelectTVAOption can be used; that command
		// does nothing while SelectedTax is null.
		LoadTax();

        // Options is re-read from configuration on every load. If it is null, SalesTypeProductPage
        // keeps its previous value (the enum default on first load), and SelectProductPageType
        // will not store a choice.
        Options = SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions;
        if (Options != null)
            SalesTypeProductPage = (EProductPageType)Options.GetProductPagesType(SalesType);
	}

	/// <summary>
	/// Linear scan over all taxes for the one whose TaxId matches. The loop does not stop at the
	/// first hit, so with duplicate ids the last one wins. When nothing matches, SelectedTax keeps
	/// whatever value it already had.
	/// </summary>
	private void LoadTax()
	{
		foreach (var item in TaxService.GetTaxes())
		{
			if(item.TaxId == SalesType.TaxId)
			{
				SelectedTax = item;
			}
		}
	}

    [RelayCommand]
    private void SelectNameKeyboard()
    {
        // Prefilled with the current name. A value is accepted only when the keyboard is
        // confirmed, the text is not blank, and it is at most 10 characters long. For example, a
        // 9-character entry is kept, while an 11-character entry is dropped with no message.
        ViewModelService.ShowKeyboard("Entrez votre libellé", "", SalesType.Name, (dialogResult, value) =>
        {
            if (dialogResult == true && !string.IsNullOrWhiteSpace(value) && value.Length <= 10)
            {
                SalesType.Name = value;
            }
        }, false);
    }
    
    [RelayCommand]
	private void SelectAdditionalKeyboard()
	{
		// Unlike the name, this value has no length limit. A blank or cancelled entry leaves the
		// stored value untouched.
		ViewModelService.ShowKeyboard("Entrez votre prefixe", "", SalesType.AdditionalProperties, (dialogResult, value) =>
		{
			if (dialogResult == true && !string.IsNullOrWhiteSpace(value))
			{
				SalesType.AdditionalProperties = value;
			}
		}, false);
	}

	[RelayCommand]
	private void SelectOpenOption()
	{
		// The display name is used as Value so the callback can map it back with GetByName. The
		// preselected item is the display name of the behaviour whose id is currently stored.
		var openingBehaviours = OpeningBehaviour.GetOpeningBehaviours().Select(it => new ChoiceItem
		{
			Name = it.DisplayName,
			Value = it.DisplayName,
			Tag = it
		});

		ViewModelService.ShowChoiceDialog(
			"Choisir option ouverture",
			"",
			OpeningBehaviour.GetById(SalesType.OpeningBehaviour).DisplayName,
			openingBehaviours,
			1,
			(dialogResult, value) =>
			{
				if (dialogResult == true && value != null)
				{
					// The stored field receives the behaviour's Value, not its display name.
					SalesType.OpeningBehaviour = OpeningBehaviour.GetByName(value.Value).Value;
				}
			});
	}

    [RelayCommand]
    private void SelectTVAOption()
    {
        // Each choice is keyed by the tax Code, which lets the current SelectedTax.Code preselect
        // it. Tag carries the Tax itself so the callback needs no further lookup.
        var choices = TaxService.GetTaxes().Select(tax => new ChoiceItem
        {
			Description = tax.FormattedValue,
            Name = tax.Name,
            Value = tax.Code,
            Tag = tax
        }).ToList();

        // The dialog opens only when LoadTax has resolved a tax; otherwise the command does
        // nothing.
        if (SelectedTax != null)
        {
            ViewModelService.ShowChoiceDialog(
                "Choisir la TVA",
                "",
                SelectedTax.Code,
                choices,
				2,
                (dialogResult, value) =>
                {
                    if (dialogResult == true)
                    {
                        // The pattern match skips a null choice. TaxId and SelectedTax are updated
                        // together so the stored id and the displayed tax stay consistent.
                        if (value?.Tag is Tax selectedTax)
                        {
                            SalesType.TaxId = selectedTax.TaxId;
							SelectedTax = selectedTax;
                        }
                    }
                });
        }
    }

    [RelayCommand]
    private void SelectPreparationProfil()
    {
        // Each Value is a profile id, the same kind of value held in SalesType.ProfilId, so it
        // drives the preselection and is stored directly on confirmation.
        var choices = SystemConfigurationStateService.GetPreparationProfilsManagerSystemConfiguration().Profils.AllProfils.Select(it => new ChoiceItem
        {
            Value = it.Id,
            Name = it.FullDisplayName,
            Tag = it
        }).ToList();
        // NullProfil is inserted at index 0 so that "no profile" appears first and can be chosen
        // like any other entry.
        choices.Insert(0, new ChoiceItem
        {
            Value = PreparationProfils.NullProfil.Id,
            Name = PreparationProfils.NullProfil.DisplayName,
            Tag = PreparationProfils.NullProfil
        });

        ViewModelService.ShowChoiceDialog(
            "Choisir profil type de vente",
            "",
            SalesType.ProfilId,
            choices,
            1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    SalesType.ProfilId = value.Value;
                }
            });
    }

    [RelayCommand]
    private void SelectPromptSaleslocationItemName_Letters()
    {
        ViewModelService.ShowKeyboard("Choisir préfixe possible pour nom de table (5car max)", "", SalesType.PromptSalesLocationItemName_Letters, (dialogResult, value) =>
        {
            if (dialogResult == true && value != null)
            {
                // Input longer than five characters is cut rather than rejected, so "ABCDEFG"
                // becomes "ABCDE". An empty string is accepted, since only null is refused.
                if (value.Length > 5)
                    value = value.Substring(0, 5);
                SalesType.PromptSalesLocationItemName_Letters = value;
            }
        }, false);
        
    }

    [RelayCommand]
    private void SelectGuestCountBehaviour()
    {
        // The name is used as Value; on confirmation GetByName resolves it back and only the Id is
        // stored.
        IEnumerable<ChoiceItem> choices = GuestCountBehaviour.GuestCountBehaviours.Select(it => new ChoiceItem() { Value = it.Name, Name = it.Name, Tag = it });
        ViewModelService.ShowChoiceDialog(
            "Choisir option ouverture",
            "",
            GuestCountBehaviour.GetById(SalesType.GuestCountBehaviour).Name,
            choices,
            1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    SalesType.GuestCountBehaviour = GuestCountBehaviour.GetByName(value.Value).Id;
                }
            });
    }

    [RelayCommand]
    private void SelectPrintKitchenMode()
    {
        // Unlike most settings here, this one stores the PrintKitchenMode object itself; its
        // current Name drives the preselection.
        IEnumerable<ChoiceItem> choices = PrintKitchenMode.PrintKitchenModes.Select(it => new ChoiceItem() { Value = it.Name, Name = it.Name, Tag = it });
        ViewModelService.ShowChoiceDialog(
            "Choisir mode impression préparation",
            "",
            SalesType.PrintKitchenMode.Name,
            choices,
            1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    SalesType.PrintKitchenMode = PrintKitchenMode.GetByName(value.Value);
                }
            });
    }

    [RelayCommand]
    private void SelectAfterSendOption()
    {
        // Three fixed options. Each Value is the enum member's name, so it matches the
        // currentValue string built below for preselection.
        ChoiceItem[] choices = new[]
        {
            new ChoiceItem
            {
                Value = EAfterSendOption.Stay.ToString(),
                Name = EAfterSendOption.Stay.GetDisplayName(),
                Tag = EAfterSendOption.Stay
            },
            new ChoiceItem
            {
                Value = EAfterSendOption.Quit.ToString(),
                Name = EAfterSendOption.Quit.GetDisplayName(),
                Tag = EAfterSendOption.Quit
            },
            new ChoiceItem
            {
                Value = EAfterSendOption.Alert.ToString(),
                Name = EAfterSendOption.Alert.GetDisplayName(),
                Tag = EAfterSendOption.Alert
            },
        };
        // Stays null when no option is stored, so the dialog opens with nothing preselected.
        string? currentValue = null;
        if (SalesType.AfterSendOption.HasValue)
        {
            currentValue = ((EAfterSendOption)SalesType.AfterSendOption.Value).ToString();
        }
        ViewModelService.ShowChoiceDialog("Choisir une action après renvoie", "", currentValue, choices, 1, (dialogResult, value) =>
        {
            if (dialogResult == true && value != null && value.Tag != null)
            {
                // The Tag is unboxed to the enum and then stored as its int value in the nullable
                // field.
                SalesType.AfterSendOption = (int?)(EAfterSendOption)value.Tag;
            }
        });
    }

    [RelayCommand]
    private void SelectPrintReceiptMode()
    {
        // The same name-to-Id round trip as the guest count choice: Value holds the name, and
        // GetByName turns it back into the Id that gets stored.
        IEnumerable<ChoiceItem> choices = PrintReceiptMode.PrintReceiptModes.Select(it => new ChoiceItem() { Name = it.Name, Value = it.Name, Tag = it });
        ViewModelService.ShowChoiceDialog(
            "Choisir une action après renvoie",
            "",
            PrintReceiptMode.GetById(SalesType.PrintReceiptModeId).Name,
            choices,
            1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null && value.Tag != null)
                {
                    SalesType.PrintReceiptModeId = PrintReceiptMode.GetByName(value.Value).Id;
                }
            });
    }

    [RelayCommand]
    private void SelectCashInMode()
    {
        // Follows the same pattern: list entries by name, preselect via GetById, and store the Id
        // resolved from the chosen name.
        IEnumerable<ChoiceItem> choices = CashInMode.CashInModes.Select(it => new ChoiceItem() { Name = it.Name, Value = it.Name, Tag = it });
        ViewModelService.ShowChoiceDialog(
            "Choisir mode encaissement",
            "",
            CashInMode.GetById(SalesType.CashInModeId).Name,
            choices,
            1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null && value.Tag != null)
                {
                    SalesType.CashInModeId = CashInMode.GetByName(value.Value).Id;
                }
            });
    }

    [RelayCommand]
    private void SelectAfterCashInBehaviour()
    {
        // Mirrors the opening behaviour choice: the display name goes both ways, and the
        // behaviour's Value is what gets stored.
        var openingBehaviours = AfterCashInBehaviour.GetAfterCashInBehaviours().Select(it => new ChoiceItem
        {
            Name = it.DisplayName,
            Value = it.DisplayName,
            Tag = it
        });

        ViewModelService.ShowChoiceDialog(
            "Option fermeture",
            "",
            AfterCashInBehaviour.GetById(SalesType.AfterCashInBehaviour).DisplayName,
            openingBehaviours,
            1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null && value.Tag != null)
                {
                    SalesType.AfterCashInBehaviour = AfterCashInBehaviour.GetByName(value.Value).Value;
                }
            });
    }

    [RelayCommand]
    private async Task SelectProductPageType()
    {
        // Fetched once and used both to list the type names and to convert the chosen name back
        // into an EProductPageType.
        var productPageOptions = SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions;
        var choices = productPageOptions.GetProductPagesTypeNames().Select(it => new ChoiceItem
        {
            Name = it,
            Value = it,
            Tag = it
        });
        await ViewModelService.ShowChoiceDialog(
            "Choisir un clavier",
            "",
            productPageOptions.GetProductPagesTypeName(SalesTypeProductPage),
            choices,
            2,
            (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null && choice.Value != null && Options != null)
                {
                    // The choice is written to the options under SalesType.Code, not onto
                    // SalesType. Options is then re-read and SalesTypeProductPage recomputed, so
                    // the property and its derived name reflect what the configuration now
                    // returns.
                    Options.SetProductPagesType(SalesType.Code, productPageOptions.GetProductPagesTypeByName(choice.Value));
                    Options = SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions;
                    SalesTypeProductPage = (EProductPageType)Options.GetProductPagesType(SalesType);
                }
            });
    }

    [RelayCommand]
    private async Task SelectPriceTypeMode()
    {
        // Only enabled price type modes are offered, while the preselected name is looked up among
        // all modes through PriceTypeMode.GetById.
        var choices = SystemConfigurationStateService.GetPricingManagerSystemConfiguration().PricingOptions.GetEnabledPriceTypeModes()
        .Select(it => new ChoiceItem
        {
            Name = it.Name,
            Value = it.Name,
            Tag = it
        });

        await ViewModelService.ShowChoiceDialog(
            "choisir le niveau de prix",
            "",
            PriceTypeMode.GetById(SalesType.PriceType).Name,
            choices,
            1,
            (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null && choice.Value != null)
                {
                    SalesType.PriceType = PriceTypeMode.GetByName(choice.Value).Id;
                }
            });
    }

    [RelayCommand]
    private void SelectAfterActionOption()
    {
        // The chosen AfterSendAction object is stored on SalesType itself, resolved from its name,
        // rather than as an id.
        var choices = AfterSendAction.AfterSendActions.Select(it => new ChoiceItem
        {
            Name = it.Name,
            Value = it.Name,
            Tag = it
        });

        ViewModelService.ShowChoiceDialog(
            "Choisir une option après renvoie",
            "",
            SalesType.AfterSendAction.Name,
            choices,
            1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null && value.Tag != null)
                {
                    SalesType.AfterSendAction = AfterSendAction.GetByName(value.Value);
                }
            }
        );
    }

    [RelayCommand]
    private void SelectLevelMode()
    {
        // Display names serve as both label and key; the callback stores the matching mode's
        // Value.
        var choices = LevelMode.GetLevelModes().Select(it => new ChoiceItem
        {
            Value = it.DisplayName,
            Name = it.DisplayName,
            Tag = it
        } );
        ViewModelService.ShowChoiceDialog(
            "Option niveau",
            "",
            LevelMode.GetById(SalesType.LevelMode).DisplayName,
            choices,
            1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    SalesType.LevelMode = LevelMode.GetByName(value.Value).Value;
                }
            }
        );
    }

    [RelayCommand]
    private void SelectSalesTypeMode()
    {
        // The modes offered depend on the sales type code: DIR gets three, SP gets two, and TER
        // gets two. Any other code returns without opening a dialog. Every list opens with nothing
        // preselected.
        if(SalesType.Code == "DIR")
        {
            List<ChoiceItem> choices =
                [
                    new ChoiceItem { Value = SalesTypeMode.DIR.Id.ToString(), Name = SalesTypeMode.DIR.Name, Tag = SalesTypeMode.DIR },
                    new ChoiceItem { Value = SalesTypeMode.SPEMP.Id.ToString(), Name = SalesTypeMode.SPEMP.Name, Tag = SalesTypeMode.SPEMP },
                    new ChoiceItem { Value = SalesTypeMode.SPLIVEMP.Id.ToString(), Name = SalesTypeMode.SPLIVEMP.Name, Tag = SalesTypeMode.SPLIVEMP }
                ];

            ViewModelService.ShowChoiceDialog(
                "Choisir type de ventes",
                "",
                "",
                choices,
                1,
                (dialogResult, choice) =>
                {
                    if (dialogResult == true)
                    {
                        if (choice?.Tag is SalesTypeMode selectedSalesTypeMode)
                        {
                            // Only the Id of the chosen mode is stored; a null or cancelled choice
                            // leaves SalesTypeModeId unchanged.
                            SalesType.SalesTypeModeId = selectedSalesTypeMode.Id;
                        }
                    }
                });
        }
        else if(SalesType.Code == "SP")
        {
            List<ChoiceItem> choices =
                [
                    new ChoiceItem { Value = SalesTypeMode.SP.Id.ToString(), Name = SalesTypeMode.SP.Name, Tag = SalesTypeMode.SP },
                    new ChoiceItem { Value = SalesTypeMode.SPLIM.Id.ToString(), Name = SalesTypeMode.SPLIM.Name, Tag = SalesTypeMode.SPLIM },
                ];

            ViewModelService.ShowChoiceDialog(
                "Choisir type de ventes",
                "",
                "",
                choices,
                1,
                (dialogResult, choice) =>
                {
                    if (dialogResult == true)
                    {
                        if (choice?.Tag is SalesTypeMode selectedSalesTypeMode)
                        {
                            SalesType.SalesTypeModeId = selectedSalesTypeMode.Id;
                        }
                    }
                });
        }
        else if(SalesType.Code == "TER")
        {
            List<ChoiceItem> choices =
                [
                    new ChoiceItem { Value = SalesTypeMode.TER.Id.ToString(), Name = SalesTypeMode.TER.Name, Tag = SalesTypeMode.TER },
                    new ChoiceItem { Value = SalesTypeMode.TERLIM.Id.ToString(), Name = SalesTypeMode.TERLIM.Name, Tag = SalesTypeMode.TERLIM }
                ];

            ViewModelService.ShowChoiceDialog(
                "Choisir type de ventes",
                "",
                "",
                choices,
                1,
                (dialogResult, choice) =>
                {
                    if (dialogResult == true)
                    {
                        if (choice?.Tag is SalesTypeMode selectedSalesTypeMode)
                        {
                            SalesType.SalesTypeModeId = selectedSalesTypeMode.Id;
                        }
                    }
                });
        }
    }
}
