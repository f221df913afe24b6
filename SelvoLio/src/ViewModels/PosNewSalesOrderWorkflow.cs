/*
 * Creates a new offline sales order through a chain of prompts. It first refuses when a sales lock
 * blocks new sales or the user may not order the starting type. It then may ask for a concrete
 * sales type, a table name and a guest count, and finally builds the order. Each step passes the
 * sales type chosen so far to the next, so a later choice replaces an earlier one, such as the
 * name overlay's returned type or the guest overlay's LIM flag. Cancelling any overlay ends with
 * CancelStep; only Step4 sets SalesOrder and OpSalesOrder and calls FinalStep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using SelvoLio.Services;
using SelvoLio.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;

namespace SelvoLio.ViewModels;

public class PosNewSalesOrderWorkflow : BaseBusinessWorkFlow
{
    public BaseBusinessPageViewModel PageViewModel { get; }
    public SalesType SalesType { get; private set; }
    public string DefaultTableName { get; }
    public SalesLocationItem SalesLocationItem { get; }
    public User OwnerUser { get; private set; }
    /// <summary>
    /// When true, the table-name prompt is skipped and DefaultTableName, or the location's name, is
    /// used instead.
    /// </summary>
    public bool IsTableChosen { get; }
    /// <summary>
    /// Stays empty until Step2 sets it and may remain empty, in which case Step4 derives the name.
    /// </summary>
    public string SalesOrderName { get; private set; } = string.Empty;
    public SalesOrder SalesOrder { get; private set; }
    public OpSalesOrder OpSalesOrder { get; private set; }
    /// <summary>
    /// Set in Step3; it is 0 when no guest prompt is shown.
    /// </summary>
    public int GuestCount { get; private set; }

    public PosNewSalesOrderWorkflow(
        SalesType salesType,
        BaseBusinessPageViewModel pageViewModel,
        string defaultTableName,
        SalesLocationItem salesLocationItem = null,
        User ownerUser = null,
        bool isTableChosen = false)
        : base(pageViewModel.ViewModelService)
    {
        PageViewModel = pageViewModel;
        SalesType = salesType;
        DefaultTableName = defaultTableName;
        SalesLocationItem = salesLocationItem;
        OwnerUser = ownerUser;
        IsTableChosen = isTableChosen;
    }

    protected override void Execute(Action<bool?> callback)
    {
        var salesLock = IPlatformApplication.Current?.Services.GetService<SalesLockService>();
        // Blocks only when the lock service exists, refuses new sales and exposes a
        // SalesLockState, whose text is given as the cancel reason.
        if (salesLock is { NewSaleAllowed: false } && salesLock.Current is SalesLockState lockState)
        {
            CancelStep(callback, lockState.Text);
            return;
        }

        // The access check uses the workflow's starting sales type, before any other type is
        // chosen.
        if (!SecurityCheckWorkflow.CanOrder(ViewModelService, SalesType))
        {
            FireAndForget.Forget(DenyAccessAsync(callback), callback);
            return;
        }
        Step1PromptSalesType(callback);
    }

    private async Task DenyAccessAsync(Action<bool?> callback)
    {
        await SecurityCheckWorkflow.ShowAccessDeniedAsync(ViewModelService);
        CancelStep(callback);
    }

    private void Step1PromptSalesType(Action<bool?> callback)
    {
        // For the DIR sales type in a mode other than DIR, the user picks a concrete type: SP or
        // EMP, or SP, LIV or EMP, depending on the mode. Any other type goes straight to naming.
        if (SalesType.SalesTypeId == SalesType.DIR_Id && SalesType.SalesTypeModeId != SalesTypeMode.DIR.Id)
        {
            // If a table name must be typed, the choice list is skipped and the name overlay,
            // opened with phantomAllowed true, can return the sales type instead.
            if (SalesType.PromptSalesLocationItemName && !IsTableChosen)
            {
                Step2PromptSalesOrderName(SalesType, callback);
                return;
            }

            var availableChoices = new List<ChoiceItem>();
            if (SalesType.SalesTypeModeId == SalesTypeMode.SPEMP.Id)
            {
                var stSP = ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.SP_Id);
                var stEMP = ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.EMP_Id);
                availableChoices.Add(new ChoiceItem { Value = stSP.Name, Name = stSP.Name, Description = stSP.Description, Tag = stSP, ImageSource = Converters.SalesTypeToImageConverter.ConvertSalesTypeToImage("SP") });
                availableChoices.Add(new ChoiceItem { Value = stEMP.Name, Name = stEMP.Name, Description = stEMP.Description, Tag = stEMP, ImageSource = Converters.SalesTypeToImageConverter.ConvertSalesTypeToImage("EMP") });
            }
            else if (SalesType.SalesTypeModeId == SalesTypeMode.SPLIVEMP.Id)
            {
                var stSP = ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.SP_Id);
                var stLIV = ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.LIV_Id);
                var stEMP = ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.EMP_Id);
                availableChoices.Add(new ChoiceItem { Value = stSP.Name, Name = stSP.Name, Description = stSP.Description, Tag = stSP, ImageSource = Converters.SalesTypeToImageConverter.ConvertSalesTypeToImage("SP") });
                availableChoices.Add(new ChoiceItem { Value = stLIV.Name, Name = stLIV.Name, Description = stLIV.Description, Tag = stLIV, ImageSource = Converters.SalesTypeToImageConverter.ConvertSalesTypeToImage("LIV") });
                availableChoices.Add(new ChoiceItem { Value = stEMP.Name, Name = stEMP.Name, Description = stEMP.Description, Tag = stEMP, ImageSource = Converters.SalesTypeToImageConverter.ConvertSalesTypeToImage("EMP") });
            }

            // The second choice's value preselects EMP in the two-item list and LIV in the three-item
            // one.
            ViewModelService.ShowChoiceOverlayAsync("CHOISIR TYPE DE VENTE", string.Empty, availableChoices[1].Value, availableChoices, 1,
                (dialogResult, selectedChoice) =>
                {
                    if (dialogResult == true && selectedChoice != null)
                    {
                        // A choice without a SalesType tag cancels rather than continuing without
                        // a type.
                        if (selectedChoice.Tag is SalesType chosenType)
                        {
                            Step2PromptSalesOrderName(chosenType, callback);
                        }
                        else
                        {
                            CancelStep(callback);
                        }
                    }
                    else
                    {
                        CancelStep(callback);
                    }
                });
        }
        else
        {
            Step2PromptSalesOrderName(SalesType, callback);
        }
    }

    private void Step2PromptSalesOrderName(SalesType activeSalesType, Action<bool?> callback)
    {
        if (activeSalesType.PromptSalesLocationItemName && !IsTableChosen)
        {
            // phantomAllowed is true for the same DIR case that Step1 handles.
            bool phantomAllowed = activeSalesType.SalesTypeId == SalesType.DIR_Id
                && activeSalesType.SalesTypeModeId != SalesTypeMode.DIR.Id;

            ViewModelService.ShowSalesOrderNameInputOverlayAsync(
                "ENTRER N° TABLE",
                activeSalesType.PromptSalesLocationItemName_Letters,
                DefaultTableName,
                phantomAllowed,
                (dialogResult, value, selectedSalesType) =>
                {
                    if (dialogResult == true)
                    {
                        SalesOrderName = value ?? string.Empty;
                        // A null sales type from the overlay keeps the type chosen so far.
                        SalesType activeType = selectedSalesType ?? activeSalesType;
                        Step3PromptGuestCount(activeType, callback);
                    }
                    else
                    {
                        CancelStep(callback);
                    }
                });
        }
        else
        {
            // Without a name prompt the default table name is used. If it is empty and the type is
            // not LIM, the location's name fills in, e.g. no default and a location named "T12"
            // gives "T12".
            SalesOrderName = DefaultTableName;
            if (string.IsNullOrEmpty(SalesOrderName) && activeSalesType.SalesTypeId != SalesType.LIM_Id && SalesLocationItem != null)
            {
                SalesOrderName = SalesLocationItem.Name;
            }
            Step3PromptGuestCount(activeSalesType, callback);
        }
    }

    private void Step3PromptGuestCount(SalesType activeSalesType, Action<bool?> callback)
    {
        // GuestCountRules combines the type's PromptGuestCount with the system guest-count
        // visibility setting to decide whether to ask.
        if (GuestCountRules.ShouldPrompt(activeSalesType.PromptGuestCount, Brimera.ApplicationObjects.SystemConfig.IsGuestCountVisible))
        {
            string guestInfoText = "CHOISIR NOMBRE DE COUVERTS";
            if (!string.IsNullOrEmpty(SalesOrderName))
            {
                guestInfoText += $" TABLE {SalesOrderName}";
            }

            ViewModelService.ShowSalesOrderGuestInputOverlayAsync(
                guestInfoText,
                0,
                activeSalesType,
                (dialogResult, count, isLim) =>
                {
                    if (dialogResult == true)
                    {
                        GuestCount = count;
                        // The guest overlay can switch the sale to LIM; that type is then fetched
                        // by the code "LIM" and replaces the active type.
                        SalesType activeType = isLim
                            ? ViewModelService.SalesTypeService.GetSalesTypeByCode("LIM")
                            : activeSalesType;
                        Step4CreateSalesOrder(activeType, callback);
                    }
                    else
                    {
                        CancelStep(callback);
                    }
                });
        }
        else
        {
            GuestCount = 0;
            Step4CreateSalesOrder(activeSalesType, callback);
        }
    }

    private void Step4CreateSalesOrder(SalesType finalSalesType, Action<bool?> callback)
    {
        string finalName = SalesOrderName;
        // Name fallback when the name is still empty: with a location, LIM orders keep an empty
        // name and others take the location name. Without a location, the POS machine service
        // computes a default from the final type.
        if (string.IsNullOrEmpty(finalName))
        {
            if (SalesLocationItem != null)
            {
                finalName = finalSalesType.SalesTypeId == SalesType.LIM_Id ? string.Empty : SalesLocationItem.Name;
            }
            else
            {
                finalName = ViewModelService.PosMachineService.ComputeDefaultSalesOrderName(finalSalesType);
            }
        }

        SalesLocationItem finalLocationItem = SalesLocationItem;
        // Without a given location, non-LIM orders look for one among items whose sales type is in
        // PadSalesTypeIds and is not LIM; UniqueByName resolves it from finalName.
        if (finalLocationItem == null && finalSalesType.SalesTypeId != SalesType.LIM_Id)
        {
            finalLocationItem = SalesLocationRules.UniqueByName(
                ViewModelService.SalesLocationItemService.GetSalesLocationItems()
                    .Where(it => SalesType.PadSalesTypeIds.Contains(it.SalesTypeId) && it.SalesTypeId != SalesType.LIM_Id),
                finalName);
        }

        // The explicit owner takes precedence; otherwise the logged-in user owns the order.
        string finalOwner = OwnerUser?.Login ?? ViewModelService.UserService.GetCurrentUserLogin();

        SalesOrder = ViewModelService.SalesOrderService.NewSalesOrderOffline(
            finalSalesType,
            finalOwner,
            GuestCount,
            finalLocationItem,
            finalName);

        // Wraps the new order so callers can read both SalesOrder and OpSalesOrder after
        // FinalStep.
        OpSalesOrder = new OpSalesOrder(SalesOrder);
        FinalStep(callback);
    }
}
