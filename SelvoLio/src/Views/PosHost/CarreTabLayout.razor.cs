/*
 * Code-behind of a tablet sales screen that turns button codes from two static catalogues into
 * actions and labels. Action handles the order codes and hands any other code to FunctionAction;
 * in both, null means the button is unavailable. Button layout lives in _Buttons: ConfigureAsync
 * opens a slot picker for managers, then PickAsync writes the chosen code into that rail and
 * saves, reloading on failure. OnKey rebuilds the shared NumericEntry from Vm.Value on each key
 * and writes its text back, while KeypadProduct looks up a product from that same value. _Picking,
 * _PickingGrid and _Extended are the open overlays that IsFree reports and TryClosePicker clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Numeric;
using Brimera.Objects;
using Brimera.Objects.Pad;
using Brimera.Objects.Permissions;
using Brimera.TechnicalServices;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views.KioskBlazor.Theming;
using SelvoLio.Views.PosHost.Theming;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost;

public partial class CarreTabLayout : ComponentBase
{
    /// <summary>
    /// Must be supplied before initialization: OnInitialized loads the button layout through
    /// Vm.ViewModelService, and nearly every member reads it.
    /// </summary>
    [Parameter, EditorRequired]
    public PosOrderViewModel Vm { get; set; } = default!;

    /// <summary>
    /// Codes resolved by FunctionAction. Their Display is the second fallback in Label, and they
    /// come first in ExtendedActions.
    /// </summary>
    static readonly (string Code, string Display)[] S_FunctionCatalogue =
    [
        ("SalesTypeCode", "CHANGER VENTE"),
        ("TransformSalesOrderCode", "TRANSFORMER LE TICKET"),
        ("MoveCode", "DEPLACER"),
        ("GuestCountCode", "COUVERTS"),
        ("CustomerCode", "CLIENT"),
        ("EditSalesOrderInformation", "INFORMATION COMMANDE"),
        ("QuotationCode", "DEVIS"),
        ("QuotationListCode", "GERER DEVIS"),
        ("RePrintCode", "TICKETS ET RE-IMPRESSION"),
        ("AbortCode", "ABANDON"),
        ("PrintLastSalesOrderCode", "IMPRIMER DERNIER"),
        ("UserXSalesCode", "MES CHIFFRES"),
        ("EndOfService", "Z ETABLISSEMENT EN COURS"),
        ("BillDocumentListCode", "FACTURES ET DEVIS"),
        ("DiscountCode", "REMISE COMMANDE"),
        ("ComputeSpecialOfferSetCode", "CALCULER FORMULES"),
        ("LostDeclaration", "DECLARER EN PERTE"),
        ("ReturnItem", "RETOUR ARTICLE"),
        ("DispatchCode", "SEPARER"),
        ("GifCard", "CARTES CADEAUX"),
    ];

    /// <summary>
    /// Codes resolved by Action's own switch; Label looks here first. Listing a code here does not
    /// make it available: Action still returns null for it when IsClosed says so.
    /// </summary>
    static readonly (string Code, string Display)[] S_Catalogue =
    [
        ("PendingOrders", "EN COURS"),
        ("CurrentSalesData", "VENTES TERMINEES"),
        ("OpenCustomerOrdersCode", "COMMANDES EN COURS"),
        ("FreeLineCode", "LIGNE LIBRE"),
        ("MinusAll", "SUPPRIMER LIGNE"),
        ("PlusOne", "AJOUTER"),
        ("MinusOne", "ENLEVER"),
        ("Adjective", "COMMENTER"),
        ("AddLevel", "À SUIVRE"),
        ("Send", "ENVOYER"),
        ("ClaimLevel", "RÉCLAMER NIVEAU"),
        ("UpLevel", "NIVEAU +1"),
        ("DownLevel", "NIVEAU -1"),
        ("Free", "OFFRIR"),
        ("Discount", "REMISER"),
        ("ChangePrice", "CHANGER PRIX"),
        ("ScanProduct", "SCANNER"),
        ("AddByPlu", "PLU"),
        ("ChangeSet", "CHANGER FORMULE"),
        ("SeparateSet", "DÉGROUPER"),
        ("SplitLine", "ÉCLATER"),
        ("SelectEditUserCode", "CHANGER VENDEUR"),
        ("SelectCreateUserCode", "CHANGER PROPRIETAIRE"),
        ("SalesOrderTransferLimToSP", "LIMONADE VERS TABLE"),
        ("FreeSalesLocationItemsCode", "LIBERER LES TABLES VERTES"),
        ("PrintNote", "IMPRIMER NOTE"),
        ("CashDrawer", "OUVRIR TIROIR"),
        ("ExtendedButtons", "AUTRES ACTIONS"),

    ];

    /// <summary>
    /// Built once and shared by every instance of the component.
    /// </summary>
    static readonly PadKey[] S_Keys = PadKeypadLayouts.RenriLia(".");

    /// <summary>
    /// Shared by all instances, but OnKey reloads it from Vm.Value before every press, so the only
    /// state that carries from key to key is what Vm.Value holds.
    /// </summary>
    static readonly NumericEntry S_Entry = new(ENumericEntryKind.Decimal);

    /// <summary>
    /// One converter reused by PriceColor on each render.
    /// </summary>
    static readonly PriceTypeToColorConverter S_PriceColor = new();

    /// <summary>Actions des fonctions du CarréPOS, selon le métier de la tablette.</summary>
    private Func<System.Threading.Tasks.Task>? FunctionAction(string code) => code switch
    {
        "SalesTypeCode" => () => Run(Vm.ChangeSalesTypeCommand),
        "TransformSalesOrderCode" => () => Run(Vm.TransformSalesOrderCommand),
        "MoveCode" => () => Vm.SelectSalesOrderNameCommand.ExecuteAsync(null),
        "GuestCountCode" when Vm.IsGuestCountVisible => () => Vm.ChangeGuestCountCommand.ExecuteAsync(null),
        "CustomerCode" when AppHost.HasCustomerButton => () => Vm.SelectCustomerCommand.ExecuteAsync(null),
        "EditSalesOrderInformation" => () => Vm.SelectInformationCommand.ExecuteAsync(null),
        "QuotationCode" when AppHost.HasQuotations => () => Vm.SalesOrder?.DocumentType is "Commande client"
            ? Task.CompletedTask
            : Vm.PrintQuotationCommand.ExecuteAsync(null),
        "QuotationListCode" when AppHost.HasQuotations => () => Vm.OpenQuotationsCommand.ExecuteAsync(null),
        "RePrintCode" => () => OnClosed.InvokeAsync(),
        "AbortCode" => () => Run(Vm.CancelOrderCommand),
        "PrintLastSalesOrderCode" when AppHost.HasTableGestures => async () =>
        {
            // Ticket du dernier encaissement de la tablette.
            var problem = await new LastReceiptReprint(Vm).RunAsync();
            // Null or empty means the reprint went through; only a non-empty message is shown, as
            // a toast with a display time of 3000.
            if (problem is { Length: > 0 })
                await Vm.ViewModelService.ShowToastAsync(problem, 3000, "#323232", "White");
        },
        // « MES CHIFFRES » ouvre les chiffres personnels et « Z ETABLISSEMENT EN COURS » les
        // chiffres en cours de l'établissement, sur /zreports/mine et /zreports/current.
        "UserXSalesCode" when AppHost.HasTableGestures => () => OpenBackOfficeAsync(null, "/zreports/mine"),
        "EndOfService" when AppHost.HasTableGestures => () => OpenBackOfficeAsync("zreports-current", "/zreports/current"),
        // Liste des documents comptables de l'établissement.
        "BillDocumentListCode" when AppHost.HasTableGestures => () => OpenBackOfficeAsync("bills", "/bills"),
        "DiscountCode" when AppHost.HasTableGestures => () => Vm.DiscountOrderCommand.ExecuteAsync(null),
        "ComputeSpecialOfferSetCode" when AppHost.HasTableGestures => () => Vm.ComputeOffersCommand.ExecuteAsync(null),
        "LostDeclaration" when AppHost.HasTableGestures => () => Run(Vm.DeclareLostCommand),
        "ReturnItem" when AppHost.HasTableGestures => () => Vm.ReturnProductCommand.ExecuteAsync(null),
        "DispatchCode" when AppHost.HasTableGestures => () => Vm.SplitOrderCommand.ExecuteAsync(null),
        "GifCard" when AppHost.HasTableGestures && AppHost.HasGiftCardsAndCreditNotes => () => Vm.IssueGiftCardCommand.ExecuteAsync(null),
        _ => null,
    };

    /// <summary>Ouvre une page du Back Office de la tablette.</summary>
    private Task OpenBackOfficeAsync(string? appCode, string route)
        => Vm.OpenBackOfficeAsync(appCode, route);

    /// <summary>
    /// Order of precedence: Peltarix forces Flow, then the setting saved in Apparence, then
    /// Pos when no configuration is loaded.
    /// </summary>
    private EPadKeyboardStyle KeyboardStyle => AppHost.IsPeltarix
        ? EPadKeyboardStyle.Flow
        : Vm.PosAppearanceConfig?.Order?.EffectiveProductKeyboardStyle ?? EPadKeyboardStyle.Pos;

    /// <summary>Nombre de colonnes des pages d'articles (paramétrable dans Apparence, défaut KeyboardColumns).</summary>
    private int FlowColumns => Math.Clamp(
        Vm.PosAppearanceConfig?.Order?.ProductColumns ?? KeyboardColumns, 1, 5);

    /// <summary>Clic sur une ligne du ticket : un second clic sur la ligne sélectionnée ouvre son menu ;
    /// le premier la sélectionne seulement.</summary>
    private Task OnItemClick(PosSalesOrderItemModel item)
    {
        // IsSelected is read before any selection change, so the first click only selects and a
        // click on the already selected line opens its menu instead.
        if (item.IsSelected)
            return OnOpenLineMenu.InvokeAsync(item);
        // Selection runs through a synchronous command, so a completed task is returned.
        Vm.SelectCartItemCommand.Execute(item);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Level suffix for the sale tile, for example "»" followed by the course name from
    /// GetLevelDisplayName.
    /// </summary>
    private string Level
    {
        get
        {
            var order = Vm.OpSalesOrder?.SalesOrder;
            // Empty when preparation is off, when the order is not a level sale, or when
            // EntryLevel is 0 or less. In that case TileSub shows only the guest count.
            if (!AppHost.HasPreparation || order is not { IsLevelSales: true } || Vm.EntryLevel <= 0)
                return string.Empty;
            return "»" + SalesOrderDetailLevel.GetLevelDisplayName(Vm.EntryLevel, true);
        }
    }

    /// <summary>Sous-titre de la tuile vente : les couverts (« 2 CV ») puis le niveau en cours,
    /// séparés par « · ».</summary>
    private string TileSub
    {
        get
        {
            // Null when guests are hidden or the order has no guest count, so the separator is
            // skipped.
            var guests = Vm.IsGuestCountVisible
                ? Vm.OpSalesOrder?.SalesOrder?.GuestCount is { } n ? $"{n} CV" : null
                : null;
            var parts = new[] { guests, Level };
            // With "2 CV" and a level this gives "2 CV · »…". With only a level, only the level.
            // With neither, an empty string.
            return string.Join(" · ", parts.Where(part => !string.IsNullOrEmpty(part)));
        }
    }

    /// <summary>FONCT avec un ticket ouvert : le menu de la vente.</summary>
    [Parameter]
    public EventCallback OnOrderMenu { get; set; }

    /// <summary>
    /// FONCT opens the sale menu while an order is open and the general functions otherwise.
    /// </summary>
    private Task OnFunction() => Vm.OpSalesOrder is not null ? OnOrderMenu.InvokeAsync() : OnFunctions.InvokeAsync();

    /// <summary>
    /// Fallback for FlowColumns when Apparence has no column setting. The result is clamped to
    /// 1..5, so for example 8 becomes 5.
    /// </summary>
    [Parameter]
    public int KeyboardColumns { get; set; } = 5;

    [Parameter]
    public EventCallback<PosSalesOrderItemModel> OnOpenLineMenu { get; set; }

    /// <summary>FONCT sans ticket ouvert.</summary>
    [Parameter]
    public EventCallback OnFunctions { get; set; }

    [Parameter]
    public EventCallback OnSearch { get; set; }

    [Parameter]
    public EventCallback OnPending { get; set; }

    /// <summary>« REPRENDRE MES TICKETS » : les tickets de cette tablette, repris d'un tap.</summary>
    [Parameter]
    public EventCallback OnMyPending { get; set; }

    /// <summary>« VENTES TERMINEES » : les tickets clôturés.</summary>
    [Parameter]
    public EventCallback OnClosed { get; set; }

    /// <summary>« COMMANDES EN COURS » : les commandes ouvertes.</summary>
    [Parameter]
    public EventCallback OnOrders { get; set; }

    /// <summary>
    /// Builds on-screen input by replaying the current Vm.Value into S_Entry and applying the
    /// single key.
    /// </summary>
    private void OnKey(PadKey key)
    {
        // Validation is started without being awaited, so the pad does not block on it.
        if (key.Kind == EPadKey.Validate)
        {
            FireAndForget.Forget(Vm.ValidateValueAsync(), nameof(OnKey));
            return;
        }

        // The first digit typed outside an edit replaces the displayed value instead of appending
        // to it.
        if (key.Kind is EPadKey.Digit or EPadKey.Decimal
            && !Vm.NumberInEdition)
            Vm.Value = string.Empty;

        // Set for every key that gets past Validate, including Sign, Backspace and Clear.
        Vm.NumberInEdition = true;

        // Un seul signe de multiplication par saisie.
        if (key.Kind == EPadKey.Multiply && Vm.Value.Contains('x'))
            return;

        // Vm.Value shows the multiplication as 'x', and it is turned into '*' before loading. For
        // example, "3x2" becomes "3*2".
        S_Entry.Set(Vm.Value.Replace('x', '*'));

        switch (key.Kind)
        {
            // Pressed keys use the key label as the text to add.
            case EPadKey.Digit or EPadKey.Decimal: S_Entry.Press(key.Label); break;
            case EPadKey.Multiply: S_Entry.Press("x"); break;
            case EPadKey.Sign: S_Entry.ToggleSign(); break;
            case EPadKey.Backspace: S_Entry.Backspace(); break;
            case EPadKey.Clear: S_Entry.Clear(); break;
            // Any other key kind leaves Vm.Value unchanged, although NumberInEdition is already
            // set.
            default: return;
        }

        Vm.Value = S_Entry.DisplayText;
    }

    /// <summary>
    /// Loaded once per component. PickAsync reloads it only when a save fails.
    /// </summary>
    protected override void OnInitialized()
        => _Buttons = CarreTabButtons.Load(Vm.ViewModelService);

    /// <summary>Bouton exclu du catalogue selon le métier de la tablette courante.</summary>
    private static bool IsClosed(string code) => AppHost.IsPeltarix && code switch
    {
        "Send" or "AddLevel" or "ClaimLevel" or "UpLevel" or "DownLevel" => !AppHost.HasPreparation,
        "SelectEditUserCode" or "SelectCreateUserCode" or "SalesOrderTransferLimToSP" or "FreeSalesLocationItemsCode" => !AppHost.HasTableGestures,
        _ => false,
    };

    /// <summary>
    /// Returns null for a code that is excluded or not wired. ExtendedActions relies on this to
    /// hide keys, and RunExtendedAsync relies on it to do nothing.
    /// </summary>
    private Func<Task>? Action(string code)
    {
        // IsClosed can only exclude codes in a Peltarix build; elsewhere it is false for every
        // code.
        if (IsClosed(code))
            return null;

        // Codes not matched here fall through to FunctionAction. That includes CashDrawer when no
        // drawer is configured, for which FunctionAction returns null, so the button is hidden.
        return code switch
        {
            "PendingOrders" => () => OnPending.InvokeAsync(),
            "CurrentSalesData" => () => OnClosed.InvokeAsync(),
            "OpenCustomerOrdersCode" => () => OnOrders.InvokeAsync(),
            "FreeLineCode" => () => Vm.FreeLineCommand.ExecuteAsync(null),
            "MinusAll" => () => OnSelectedLine(line => line.DeleteCommand),
            "PlusOne" => () => OnSelectedLine(line => line.PlusCommand),
            "MinusOne" => () => OnSelectedLine(line => line.MinusCommand),
            "Adjective" => () => OnSelectedLine(line => line.EditCommand),
            "AddLevel" => () => Run(Vm.AddLevelCommand),
            "Send" => () => Vm.SendCommand.ExecuteAsync(null),
            "ClaimLevel" => () => Vm.ClaimLevelCommand.ExecuteAsync(Vm.NextLevelToRequest),
            "UpLevel" => () => OnSelectedLine(_ => Vm.MoveToNextLevelCommand),
            "DownLevel" => () => OnSelectedLine(_ => Vm.MoveToPreviousLevelCommand),
            "Free" => () => OnSelectedLine(_ => Vm.FreeCommand),
            "Discount" => () => OnSelectedLine(_ => Vm.DiscountCommand),
            "ChangePrice" => () => OnSelectedLine(_ => Vm.ChangePriceCommand),
            "ScanProduct" => () => Vm.ScanProductCommand.ExecuteAsync(null),
            "AddByPlu" => () => Vm.AddByPluCommand.ExecuteAsync(null),
            "ChangeSet" => () => OnSelectedLine(_ => Vm.ChangeSetCommand),
            "SeparateSet" => () => OnSelectedLine(_ => Vm.SeparateSetCommand),
            "SplitLine" => () => OnSelectedLine(_ => Vm.SplitLineCommand),
            "SelectEditUserCode" => () => Vm.ChangeSellerCommand.ExecuteAsync(null),
            "SelectCreateUserCode" => () => Vm.ChangeOwnerCommand.ExecuteAsync(null),
            "SalesOrderTransferLimToSP" => () => OnClosed.InvokeAsync(),
            "FreeSalesLocationItemsCode" => () => Vm.FreeSalesLocationItemsCommand.ExecuteAsync(null),
            "PrintNote" => () => Vm.PrintNoteCommand.ExecuteAsync(null),
            "CashDrawer" when Vm.IsCashDrawerConfigured => () => Vm.OpenCashDrawerCommand.ExecuteAsync(null),
            "ExtendedButtons" => () =>
            {
                // Toggles the AUTRES ACTIONS page. RunExtendedAsync and TryClosePicker both close
                // it.
                _Extended = !_Extended;
                return Task.CompletedTask;
            },
            _ => FunctionAction(code),
        };
    }

    /// <summary>Toutes les actions câblées, proposées en touches de la page AUTRES ACTIONS.</summary>
    private IEnumerable<(string Code, string Display)> ExtendedActions
        => S_FunctionCatalogue.Concat(S_Catalogue).Where(entry => entry.Code != "ExtendedButtons" && Action(entry.Code) is not null);

    /// <summary>
    /// The page closes before the action runs. An unavailable code awaits a completed task and does
    /// nothing.
    /// </summary>
    private async Task RunExtendedAsync(string code)
    {
        _Extended = false;
        await (Action(code)?.Invoke() ?? Task.CompletedTask);
    }

    /// <summary>Position d'un bouton de règlement dans sa colonne de <see cref="CarreTabDirectPayments"/>.</summary>
    private static string DirectStyle(int row, int column, int span, PaymentType? type) =>
        $"grid-column:{column + 1};grid-row:{row + 1}/span {span};"
        + (type is null ? null : $"background:{PadStyle.Color(type.BackColor) ?? "#2d2c29"};color:{PadStyle.Color(type.ForeColor) ?? "#ffffff"};");

    /// <summary>
    /// Returns null for an excluded code. Send and ClaimLevel follow the current language; every
    /// other code takes its French catalogue text.
    /// </summary>
    private string? Label(string code)
    {
        if (IsClosed(code))
            return null;

        // Array.Find on a tuple array returns a default tuple when nothing matches, so Display is
        // null and the lookup moves to S_FunctionCatalogue. A code in neither catalogue gets null.
        return code switch
        {
            "Send" => BusinessContext.Current.CurrentLanguage == EAppLanguage.French
                ? Vm.OpSalesOrder?.SalesOrder is { HasItemToSend: true, NextLevelToSend: { } next }
                    ? $"RÉCLAMER {SalesOrderDetailLevel.GetLevelDisplayName(next, true)}"
                    : "ENVOYER COMMANDE"
                : Vm.OpSalesOrder?.SalesOrder is { HasItemToSend: true, NextLevelToSend: { } next2 }
                    ? $"REQUEST {SalesOrderDetailLevel.GetLevelDisplayName(next2, true)}"
                    : "SEND ORDER",
            "ClaimLevel" => BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "RÉCLAMER NIVEAU" : "REQUEST COURSE",
            _ => Array.Find(S_Catalogue, entry => entry.Code == code).Display ?? Array.Find(S_FunctionCatalogue, entry => entry.Code == code).Display,
        };
    }

    /// <summary>OFFRIR et REMISER, refusés selon le droit de prix du rôle ; le rail les grise.</summary>
    private bool IsPriceActionDenied(string code)
        => code switch
        {
            "Free" => SecurityCheckWorkflow.IsPriceChangeDenied(Vm, Vm.OpSalesOrder?.SalesOrder, ESalesTypeRoleFlag1.CanFree),
            "Discount" => SecurityCheckWorkflow.IsPriceChangeDenied(Vm, Vm.OpSalesOrder?.SalesOrder, ESalesTypeRoleFlag1.CanDiscount),
            _ => false,
        };

    /// <summary>NIVEAU +1 et NIVEAU -1 : grisés sans ligne choisie ou si la ligne ne peut changer de niveau.</summary>
    private bool IsLevelMoveUnavailable(string code)
        => (code is "UpLevel" or "DownLevel") && (Vm.SelectedCartItem?.PosSalesOrderDetail is not { } line || !Vm.CanMoveLevel(line));

    /// <summary>Produit correspondant à la saisie du pavé (code interne), son
    /// libellé et sa couleur, comme sur le clavier produit ; recalculé par saisie.</summary>
    private string _KeyProductCode = string.Empty;

    /// <summary>
    /// Product found for _KeyProductCode; null when the text is blank or matches no internal code.
    /// </summary>
    private Product? _KeyProduct;

    /// <summary>
    /// Cached on the exact Vm.Value, so the product list is fetched and searched only when the
    /// input changes, not on every render.
    /// </summary>
    private Product? KeypadProduct
    {
        get
        {
            // The cache key is the untrimmed value. Only the lookup uses the trimmed text, so "
            // 12" and "12" are looked up separately.
            if (_KeyProductCode != Vm.Value)
            {
                _KeyProductCode = Vm.Value;
                _KeyProduct = string.IsNullOrWhiteSpace(Vm.Value)
                    ? null
                    : BarCodeResolver.FindByInternalCode(Vm.ViewModelService.ProductService.GetProducts(new ProductFilters()), Vm.Value.Trim());
            }

            return _KeyProduct;
        }
    }

    /// <summary>
    /// Without a product no style is returned. Missing colours default to dark grey on white.
    /// </summary>
    private static string? ProductKeyStyle(Product? product) =>
        product is null ? null
            : $"background:{PadStyle.Color(product.BackColor) ?? "#2d2c29"};color:{PadStyle.Color(product.ForeColor) ?? "#ffffff"};";

    /// <summary>
    /// Does nothing when no line is selected. The line itself is passed as the parameter, including
    /// to the view-model commands chosen with the underscore selector.
    /// </summary>
    private Task OnSelectedLine(Func<PosSalesOrderDetailModel, System.Windows.Input.ICommand> command)
    {
        if (Vm.SelectedCartItem?.PosSalesOrderDetail is { } line)
            command(line).Execute(line);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Adapts a synchronous ICommand to the Func&lt;Task&gt; shape used by the action tables.
    /// </summary>
    private static Task Run(System.Windows.Input.ICommand command)
    {
        command.Execute(null);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Chooses which button list PickAsync updates: Left for function buttons, Direct for payments,
    /// Center for order buttons.
    /// </summary>
    private enum ERail { Left, Center, Direct }

    /// <summary>
    /// Replaced in OnInitialized and again after a failed save.
    /// </summary>
    private CarreTabButtons _Buttons = new();
    private (ERail Rail, int Index)? _Picking;   /* Emplacement du bouton en cours d'ajustement, puis choix d'une action. */
    private bool _Extended;                      /* Touches AUTRES ACTIONS à la place des produits. */

    /// <summary>Droit de gérant ou d'administrateur (NormalizedRoles), requis pour ajuster la grille.</summary>
    private async Task ConfigureAsync(ERail rail, int index)
    {
        // Roles are compared by rank, so Manager and any higher role may configure. Observe
        // records the result whether it is granted or refused.
        var canConfigure = NormalizedRoles.Of(Vm.CurrentUserLogin) >= ENormalizedRole.Manager;
        Vm.ViewModelService.UserPermissions.Observe(UserPermission.CanConfigure, canConfigure, "CarreTab.ConfigureRail");

        if (!canConfigure)
        {
            await Vm.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "PARAMÉTRAGE", "SEUL UN GÉRANT OU UN ADMINISTRATEUR PEUT CHANGER CE BOUTON.");
            return;
        }

        // Opening the picker only records the slot; nothing changes until PickAsync.
        _Picking = (rail, index);
    }

    private async Task PickAsync((ERail Rail, int Index) at, string code)
    {
        // The picker closes before the save is awaited, so a slow save leaves no open picker.
        _Picking = null;

        // Any rail other than Left or Direct, that is Center, updates OrderButtons.
        if (at.Rail == ERail.Left)
            _Buttons.FunctionButtons = CarreTabButtons.With(_Buttons.FunctionButtons, at.Index, code);
        else if (at.Rail == ERail.Direct)
            _Buttons.DirectPaymentButtons = CarreTabDirectPayments.With(_Buttons.DirectPaymentButtons, at.Index, code);
        else
            _Buttons.OrderButtons = CarreTabButtons.With(_Buttons.OrderButtons, at.Index, code);

        // The new button is already in _Buttons before the save, and is undone only by the reload
        // below.
        var result = await _Buttons.SaveAsync(Vm.ViewModelService);
        if (!result.IsSuccess)
        {
            _Buttons = CarreTabButtons.Load(Vm.ViewModelService); /* Recharge : le bouton n'est pas appliqué s'il n'est pas enregistré. */
            await Vm.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "PARAMÉTRAGE", "Le bouton n'a pas pu être enregistré.", result.ErrorMessage);
        }
    }

    /// <summary>Vrai quand aucun choix de bouton, de clavier ni la page AUTRES ACTIONS n'est ouvert.</summary>
    public bool IsFree => _Picking is null && !_PickingGrid && !_Extended;

    /// <summary>
    /// Returns false and changes nothing when no picker or page is open. Otherwise it closes all
    /// three and returns true.
    /// </summary>
    public bool TryClosePicker()
    {
        if (_Picking is null && !_PickingGrid && !_Extended)
            return false;

        _Picking = null;
        _PickingGrid = false;
        _Extended = false;
        // The re-render is dispatched through InvokeAsync, so a call from outside the renderer
        // context is marshalled, and it is not awaited.
        InvokeAsync(StateHasChanged);

        return true;
    }

    /// <summary>Clic droit sur les onglets de produits : choix du clavier dans une fenêtre de sélection, réservé à un administrateur.</summary>
    private bool _PickingGrid;
    /// <summary>
    /// Grid choice needs IsAdmin, which is stricter than the manager rank that ConfigureAsync
    /// accepts for rail buttons.
    /// </summary>
    private async Task ConfigureGridAsync()
    {
        // The Peltarix build always uses the Default keyboard style (see KeyboardStyle), so there is
        // nothing to choose and the right-click is ignored.
        if (AppHost.IsPeltarix)
            return;
        // A refusal only warns; _PickingGrid stays false.
        if (!Vm.CurrentUserLogin.IsAdmin)
        {
            await Vm.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, AppRes.ProductGridTitle.ToUpperInvariant(), AppRes.ProductGridAdminOnly);
            return;
        }
        _PickingGrid = true;
    }

    /// <summary>Enregistre le style choisi, l'applique dans la session si l'enregistrement réussit.</summary>
    private async Task PickGridAsync(EPadKeyboardStyle style)
    {
        // The window closes first, whatever the save result.
        _PickingGrid = false;
        var saved = await Services.ProductGridSetting.SaveAsync(Vm.ViewModelService, style);
        if (saved.IsSuccess)
        {
            // The style applies in the session only after a successful save and only when an
            // appearance configuration is loaded. Otherwise it is saved but not yet applied.
            if (Vm.PosAppearanceConfig?.Order is { } order)
                order.ProductKeyboardStyle = style;
        }
        else
            await Vm.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, AppRes.ProductGridTitle.ToUpperInvariant(), AppRes.ProductGridSaveFailed, saved.ErrorMessage);
    }

    /// <summary>Onglets des pages : une seule ligne de quatre colonnes jusqu'à quatre pages,
    /// sinon deux lignes.</summary>
    private string TabsLayout
    {
        get
        {
            var count = Vm.ProductPageModels.Count();
            // For example, 3 pages give 4 columns on one row, 5 pages give (5+1)/2 = 3 columns on
            // two rows, and 7 pages give 4 columns on two rows.
            return count <= 4
                ? "grid-template-columns:repeat(4,1fr);"
                : $"grid-template-columns:repeat({(count + 1) / 2},1fr);grid-template-rows:repeat(2,1fr);";
        }
    }

    /// <summary>
    /// Converts the current price type Id; any result that is not a string falls back to "Black".
    /// </summary>
    private string PriceColor =>
        S_PriceColor.Convert(Vm.CurrentPriceType.Id, typeof(string), null!, System.Globalization.CultureInfo.InvariantCulture) as string ?? "Black";

    /// <summary>Couleurs de l'onglet produit.</summary>
    private static string TabStyle(PosProductPageModel tab) =>
        $"{(KioskBlazorStyle.Color(tab.BackColor) is { } back ? "background-color:" + back + ";" : null)}"
        + $"{(KioskBlazorStyle.Color(tab.TextColor) is { } fore ? "color:" + fore + ";" : null)}";
}
