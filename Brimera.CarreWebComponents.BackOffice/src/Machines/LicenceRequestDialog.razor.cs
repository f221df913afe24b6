/*
 * Runs a dialog that collects a licence request for one POS machine: the requester, an optional
 * verified vendor, a licence object picked from a fixed choice table, and contact details, then
 * sends it to the server as a command. The wizard's state lives in private fields that the
 * handlers change: VerifyVendorAsync sets the vendor and prefills the contact fields, Choose
 * stores the selection and jumps to the contact step, and GoBack walks backwards. SendAsync
 * fetches site data, builds a status record and a form, and nests both as serialized strings in
 * the request content. The dialog closes only after a successful send.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Licences;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

/// <summary>
/// Wizard for requesting a new licence for a machine.
/// The request is sent as a command <c>Message</c> to the server.
/// </summary>
[Authorize]
public partial class LicenceRequestDialog : ComponentBase
{
    /// <summary>
    /// One selectable licence object. Months is read only for Permanent and ExtendUpdateDuration,
    /// where it feeds the label, the French description and the billing code.
    /// </summary>
    private sealed record Choice( LicenceObject Object
                                , int Months
                                , string Group );

    /// <summary>
    /// The choices on offer. Objects whose texts and codes use no duration carry 0 months. The 12
    /// on the subscription entries is never read by this code.
    /// </summary>
    private static readonly Choice[] S_Choices =
    [
        new Choice( LicenceObject.Permanent,                   36, "GroupPermanent"    ),
        new Choice( LicenceObject.Permanent,                   48, "GroupPermanent"    ),
        new Choice( LicenceObject.Permanent,                   60, "GroupPermanent"    ),
        new Choice( LicenceObject.ExtendUpdateDuration,        36, "GroupUpdate"       ),
        new Choice( LicenceObject.ExtendUpdateDuration,        48, "GroupUpdate"       ),
        new Choice( LicenceObject.ExtendUpdateDuration,        60, "GroupUpdate"       ),
        new Choice( LicenceObject.ExtendUpdateDuration,        12, "GroupUpdate"       ),
        new Choice( LicenceObject.RightOfUse,                  12, "GroupSubscription" ),
        new Choice( LicenceObject.SeasonMonthly,               12, "GroupSubscription" ),
        new Choice( LicenceObject.ExtendSubscriptionDuration,  12, "GroupSubscription" ),
        new Choice( LicenceObject.ChangeOwner,                  0, "GroupOwner"        ),
        new Choice( LicenceObject.NewInstall,                   0, "GroupOther"        ),
        new Choice( LicenceObject.DemoInstall,                  0, "GroupOther"        ),
        new Choice( LicenceObject.TestInstall,                  0, "GroupOther"        ),
    ];

    /// <summary>
    /// Supplied by the hosting MudBlazor dialog. SendAsync uses it to close the dialog with an Ok
    /// result.
    /// </summary>
    [CascadingParameter] private     IMudDialogInstance  MudDialog     { get; set; }
    [Parameter, EditorRequired] public PosMachine        Machine       { get; set; }
    [Inject]                    private ISnackbar        Snackbar      { get; set; }
    [Inject]                    private IPosContext      PosContext    { get; set; }
    [Inject]                    private MessageApiService MessageApi   { get; set; }
    [Inject]                    private BusinessEntityApiService BusinessEntityApi { get; set; }
    [Inject]                    private PosMachineApiService PosMachineApi { get; set; }
    [Inject]                    private IStringLocalizer<MachinesText> L { get; set; }
    [Inject]                    private EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// Steps in forward order. GoBack skips Vendor when no vendor was verified.
    /// </summary>
    private enum RequestStep { Requester, Vendor, Object, Contact }
    private enum LicenceObject { Permanent, ExtendUpdateDuration, RightOfUse, SeasonMonthly, ExtendSubscriptionDuration, ChangeOwner, NewInstall, DemoInstall, TestInstall }
    /// <summary>
    /// The wizard always starts at Requester. _Vendor stays null until VerifyVendorAsync succeeds,
    /// and GoBack resets it to null.
    /// </summary>
    private RequestStep _Step = RequestStep.Requester;
    private string      _VendorCode = string.Empty;
    private string      _Vendor = null;
    private bool        _VendorError = false;
    /// <summary>
    /// Defaults to "Pro". It is copied into labels, descriptions and the request, and it is
    /// upper-cased into billing codes.
    /// </summary>
    private string      _Level = "Pro";
    /// <summary>
    /// Stays null until Choose runs. While it is null, SendAsync does nothing and the description
    /// helpers give empty text.
    /// </summary>
    private Choice      _Choice = null;
    private string      _ContactName = string.Empty;
    private string      _ContactMail = string.Empty;
    private string      _Comments = string.Empty;
    private bool        _Busy = false;

    /// <summary>
    /// A machine counts as the server when its name matches the context's server name, ignoring
    /// case. This decides the billing level and the sub-type text.
    /// </summary>
    private bool IsServer => string.Equals( Machine.Name, PosContext.ServerMachineName, StringComparison.OrdinalIgnoreCase );
    private string SubType => IsServer ? "Principale" : "Secondaire";

    private void GoBack( )
    {
        // Back from Object goes to Vendor only if a vendor was verified, and back from Contact
        // goes to Object. Every other case, including Object with no vendor, falls back to
        // Requester.
        _Step = _Step switch
                {
                    RequestStep.Object  when _Vendor != null => RequestStep.Vendor,
                    RequestStep.Contact                      => RequestStep.Object,
                    _                                        => RequestStep.Requester,
                };

        if ( _Step == RequestStep.Requester )
        {
            // Going back to Requester forgets the verified vendor, so the vendor must be checked
            // again. The typed code and the error flag are kept.
            _Vendor = null;
        }
    }

    private void Choose( Choice choice )
    {
        _Choice = choice;
        // Choosing an object skips straight to the contact step.
        _Step   = RequestStep.Contact;
    }

    private async Task VerifyVendorAsync( )
    {
        // A blank code is ignored, and the previous vendor state is left as it is.
        if ( string.IsNullOrWhiteSpace( _VendorCode ) ) return;

        _Busy = true;
        var result = await PosMachineApi.GetCustomerVendor( _VendorCode );
        _Busy      = false;

        // A successful result with data sets the vendor to the returned login, or to the typed
        // code when the login is null. Any other result clears the vendor and raises the error
        // flag.
        _Vendor      = result is { IsSuccess: true, Data      : { } cust   } ? cust.Login ?? _VendorCode : null;
        _VendorError = _Vendor == null;

        // Whenever data comes back, even on a failed result, the contact name and mail are
        // overwritten with the returned login and email.
        if ( result is { Data: { } details } )
        {
            _ContactName = details.Login ?? string.Empty;
            _ContactMail = details.Email ?? string.Empty;
        }
    }

    /// <summary>
    /// The localized label passes the months to the Permanent and update texts, and the level to
    /// the subscription text. TestInstall falls through to the default arm.
    /// </summary>
    private string ChoiceLabel( Choice choice ) => choice.Object switch
                                                   {
                                                       LicenceObject.Permanent                  => L["ObjectPermanent", choice.Months],
                                                       LicenceObject.ExtendUpdateDuration       => L["ObjectUpdate", choice.Months],
                                                       LicenceObject.RightOfUse                 => L["ObjectSubscription", _Level],
                                                       LicenceObject.SeasonMonthly              => L["ObjectSeason"],
                                                       LicenceObject.ExtendSubscriptionDuration => L["ObjectExtend"],
                                                       LicenceObject.ChangeOwner                => L["ObjectOwner"],
                                                       LicenceObject.NewInstall                 => L["ObjectSetup"],
                                                       LicenceObject.DemoInstall                => L["ObjectDemo"],
                                                       _                                        => L["ObjectTest"],
                                                   };

    /// <summary>Full description of the requested licence object.</summary>
    private string FullObject( ) => _Choice?.Object switch
                                    {
                                        LicenceObject.Permanent                => $"Permanente MAJ {_Choice.Months} mois",
                                        LicenceObject.ExtendUpdateDuration     => $"Renouvellement contrat MAJ {_Choice.Months} mois",
                                        LicenceObject.RightOfUse               => $"Abonnement {_Level}",
                                        LicenceObject.SeasonMonthly            => "Licence saisonnière au mois",
                                        LicenceObject.ExtendSubscriptionDuration => "Prolongation abonnement",
                                        LicenceObject.ChangeOwner              => "Changement de propriétaire",
                                        LicenceObject.NewInstall               => "Licence paramétrage 30 jours",
                                        LicenceObject.DemoInstall              => "Licence démonstration 365 jours",
                                        LicenceObject.TestInstall              => "Licence test technique 7 jours",
                                        _                                      => string.Empty,
                                    };

    private string BillingCode( )
    {
        // Satellite machines always bill at level "SAT", whatever level is selected.
        var level = IsServer ? _Level.ToUpperInvariant( ) : "SAT";
        // For example, a server at "Pro" gives PRO48 for a 48-month Permanent, MJPRO36 for a
        // 36-month update, ABT-PRO, MJPRO12 for the seasonal licence and MPRO12 for an extension.
        // The install objects and a null choice give an empty code.
        return _Choice?.Object switch
               {
                   LicenceObject.Permanent                => $"{level}{_Choice.Months}",
                   LicenceObject.ExtendUpdateDuration     => $"MJ{level}{_Choice.Months}",
                   LicenceObject.RightOfUse               => $"ABT-{level}",
                   LicenceObject.SeasonMonthly            => $"MJ{level}12",
                   LicenceObject.ExtendSubscriptionDuration => $"M{level}12",
                   LicenceObject.ChangeOwner              => "FTL",
                   _                                      => string.Empty,
               };
    }

    private string Description( string profil = "" )
    {
        var code = BillingCode();
        // The billing code is added in parentheses with no space. For example, "Permanente MAJ 36
        // mois(PRO36)", or just the object text when the code is empty.
        var middle = $"{FullObject( )}{( code.Length > 0 ? "(" + code + ")" : string.Empty )}";

        // Gives "level / sub-type / profile / object", leaving out the profile segment when it is
        // empty. For example, "Pro / Principale / Permanente MAJ 36 mois(PRO36)".
        return profil.Length > 0
                   ? $"{_Level} / {SubType} / {profil} / {middle}"
                   : $"{_Level} / {SubType} / {middle}";
    }

    private async Task SendAsync( )
    {
        if ( _Choice == null ) return;

        // The mail check runs on the untrimmed text and only looks for an '@'. A failure shows an
        // error and returns before the dialog is marked busy.
        if ( string.IsNullOrWhiteSpace( _ContactMail ) || !_ContactMail.Contains( '@' ) )
        {
            Snackbar.Add( L["ContactMailRequired"], Severity.Error );
            return;
        }

        _Busy = true;

        // Site identification - current business entity
        var header = ( await BusinessEntityApi.GetCurrentBusinessEntityHeaderAsync( ) ).Data;
        // The version, the profile and every header field fall back to empty strings, so a missing
        // header still gives a complete request.
        var version = ( await PosMachineApi.GetAppVersionApiAsync( ) ).Data ?? string.Empty;
        var profile = ( await BusinessEntityApi.GetBusinessEntityProfilAsync( ) ).Data ?? string.Empty;
        // Site and licence details are gathered here, then serialized into the form's
        // PosMachineInfo string.
        var status = new LicenceStatusInfo
        {
            SubscriptionMode      = Description( profile ),
            PrimaryLicenceLevelName  = _Level,
            PrimaryLicenceProfilName = profile,
            PostalCode = header?.PostalCode ?? string.Empty,
            City       = header?.City       ?? string.Empty,
            AddressLine1 = header?.AddressLine1 ?? string.Empty,
            AddressLine2 = header?.AddressLine2 ?? string.Empty,
            AltId1     = header?.AltId1     ?? string.Empty,
            Vendor  = _Vendor             ?? string.Empty,
            Version = version,
        };

        // The contact mail is trimmed only at this point, and the contact name is sent unchecked.
        var form = new LicenceRequestForm
        {
            SiteName        = header?.Name              ?? string.Empty,
            BrimeraCode     = header?.Code              ?? string.Empty,
            ServiceId       = Machine.ServiceId         ?? string.Empty,
            PosMachineId    = Machine.PosMachineId,
            PosMachineInfo  = LicenceStatusInfo.Serialize( status ),
            DeviceName      = Machine.Name,
            PreviousLicenceKey = Machine.LicenceKey     ?? string.Empty,
            ContactName     = _ContactName,
            ContactMail     = _ContactMail.Trim( ),
            Comments        = _Comments,
        };

        // The form travels as a serialized string inside the content. NewInstall and ChangeOwner
        // both count as PROD, and the billing code is computed again from the current choice.
        var request = new SendLicenceRequestContent
        {
            LicenceRequestFormData = ObjectHelper.SerializeObject( form, false ),
            Vendor       = _Vendor ?? string.Empty,
            LicenceLevel = _Level,
            LicenceType  = _Choice.Object switch
                           {
                               LicenceObject.DemoInstall => "DEMO",
                               LicenceObject.TestInstall => "TEST",
                               _ => "PROD",
                           },
            BillingCode  = BillingCode(),
        };

        // A blank configured machine name falls back to the context's server machine name.
        var server = string.IsNullOrWhiteSpace( SystemConfig.MachineName )
                         ? PosContext.ServerMachineName
                         : SystemConfig.MachineName;

        // Sends the "SendLicenceRequest" command with the content's ToString form as its payload.
        var result = await MessageApi.SendCommandAsync( PosContext.ServerMachineName
                                                      , server
                                                      , SystemConfig.AppName
                                                      , "SendLicenceRequest"
                                                      , request.ToString());

        // Busy is cleared before the result is checked, so a failed send leaves the dialog usable
        // for another try.
        _Busy   = false;

        if ( ! result.IsSuccess )
        {
            // On failure, the dialog stays open and shows the machine name with the error message,
            // or an empty string if there is none.
            Snackbar.Add( L["CommandFailed", Machine.Name, result.ErrorMessage ?? string.Empty], Severity.Error );
            return;
        }

        Snackbar.Add( L["LicenceRequestSent", Machine.Name], Severity.Success );
        // The dialog closes with Ok(true) only after a successful send.
        MudDialog.Close( DialogResult.Ok( true ) );
    }

    /// <summary>Opens the request wizard for a machine.</summary>
    public static async Task OpenAsync( IDialogService dialogService, PosMachine machine )
    {
        // Passes the machine as the required parameter.
        var parameters = new DialogParameters<LicenceRequestDialog> { { x => x.Machine, machine } };
        // The dialog closes on Escape and takes the full extra-large width.
        var options    = new DialogOptions { CloseOnEscapeKey = true, MaxWidth = MaxWidth.ExtraLarge, FullWidth = true };
        // There is no title. The awaited task ends once the dialog is shown, and the reference it
        // returns is not kept.
        await dialogService.ShowAsync<LicenceRequestDialog>( null, parameters, options );
    }
}
