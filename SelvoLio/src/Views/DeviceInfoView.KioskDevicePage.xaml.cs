/*
 * Kiosk device settings page that shows the subscription expiry and device order reference, and
 * lets staff switch the backup opening mode, toggle remote support and edit a local contact phone
 * number. Every toggle and edit reads and writes the shared SettingsProvider.Instance.Settings
 * object and then saves it with SetUntrackedSettings. SetPhoneNumberVisibility runs at
 * construction and after each mode or contact-number change, resetting the contact controls from
 * the stored settings.
 */
using System;
using System.Threading.Tasks;
using static System.String;

namespace SelvoLio.Views;
public partial class DeviceInfoView : ContentPage
{
    private readonly DeviceStatusViewModel viewModel;
    public DeviceInfoView()
    {
        InitializeComponent();
        viewModel = new DeviceStatusViewModel();
        BindingContext = viewModel;
        // The checkboxes start from the stored settings, so the page opens showing the current
        // mode and remote-support choice.
        CheckbackupMode.IsChecked = SettingsProvider.Instance.Settings.OpeningMode == OpeningModeEnum.BACKUP;
        CheckremoteSupport.IsChecked = SettingsProvider.Instance.Settings.RemoteSupport;
        SetPhoneNumberVisibility();
        ContactNumbertext.TextChanged += ContactNumbertext_TextChanged;
    }

    protected override async void OnAppearing()
    {
        // When the subscription call reports an exception, only the no-connection text is shown
        // and the expiry date is never computed.
        var result = await viewModel.GetSubscriptionExpirationDate();
        Ord_Devicetext.Text = TvmActivationHelper.GetParameterValue("Ord_Device") ?? "";


        switch (result.Status)
        {
            case ActionResultStatusEnum.EXCEPTION:
                LabelExpireOn.Text = "Pas de connexion!";
                return;

            default:
                break;
        }

        var dateExpiration = TvmActivationHelper.GetDateActivationExpiration();
        // The cast truncates toward zero: 10.5 days left gives 10, and 0.5 days past expiry gives
        // 0, which still selects the "il vous reste" message.
        var restJours = (int)(dateExpiration - DateTime.Now).TotalDays;
        LabelExpireOn.Text = restJours >= 0
            ? string.Format("Votre abonnement expire le {0} et il vous reste {1} jours !", dateExpiration.ToShortDateString(), (int)(dateExpiration - DateTimeProvider.Now).TotalDays)
            : string.Format("Votre abonnement a expiré le {0} !", dateExpiration.ToShortDateString());
    }

    private void ScannerCodeExamineButton_Clicked(object sender, EventArgs e)
    {
        Shell.Current.Navigation.PushAsync(new ScannerCodeExamineView());
    }

    /// <summary>
    /// When staff cancel the confirmation, the checkbox has already changed state, so it is put
    /// back by hand while OpeningMode stays as it was.
    /// </summary>
    private async void CheckbackupMode_StateChanged(object? sender, AppCheckbox.AppCheckbox.StateChangedEventArgs e)
    {
        // Leaving BACKUP mode needs no confirmation and also turns remote support back on.
        // Entering BACKUP mode asks for confirmation first, and OpeningMode is written only once
        // staff confirm.
        if (SettingsProvider.Instance.Settings.OpeningMode == OpeningModeEnum.BACKUP)
        {
            SettingsProvider.Instance.Settings.OpeningMode = OpeningModeEnum.ETABLISSEMENT;
            SettingsProvider.SetUntrackedSettings(SettingsProvider.Instance.Settings);
            // Leaving BACKUP mode also saves RemoteSupport as true if it was false.
            CheckRemoteSupport(true);
        }
        else
        {
            var response = await TwoWaysDialog_visibleContent.ShowAlertConfirm(null, "Confirmation", "Êtes-vous sûr de vouloir passer la caisse en mode Offline du site et perdre tout lien avec le SAV DALMEVO ?", "Confimer", "Annuler");

            if (response == false)
            {
                // Swaps StateId between 2 and 253, turning the box back to the state it had before
                // the click.
                e.StateId = e.StateId == 2 ? 253 : 2;
                CheckbackupMode.State = e.StateId;
                CheckbackupMode.IsChecked = !CheckbackupMode.IsChecked;
            }
            else
            {
                SettingsProvider.Instance.Settings.OpeningMode = OpeningModeEnum.BACKUP;
                SettingsProvider.SetUntrackedSettings(SettingsProvider.Instance.Settings);
            }
        }
        // Runs on every path, including cancel, so the contact controls always match the stored
        // settings afterwards.
        SetPhoneNumberVisibility();
    }

    private void ContactNumbertext_TextChanged(object sender, TextChangedEventArgs e)
    {
        // A null Text gives a null length, the comparison is false and nothing is cut; otherwise
        // the text is cut to its first 13 characters.
        if (ContactNumbertext.Text?.Length > 13)
        {
            ContactNumbertext.Text = ContactNumbertext.Text[..13];
        }
        // The confirm button is enabled only while the text passes the helper's digit-count check,
        // so a short entry cannot be saved.
        if (!TextValidationHelper.HasAtLeastNDigits(ContactNumbertext.Text))
        {
            ConfimationNumbertbn.IsEnabled = false;
        }
        else
        {
            ConfimationNumbertbn.IsEnabled = true;
        }
    }

    private async Task CheckRemoteSupport(bool isChecked)
    {
        // Writes and saves only when the value really changes, avoiding a save when the checkbox
        // merely mirrors the stored value.
        if (SettingsProvider.Instance.Settings.RemoteSupport != isChecked)
        {
            SettingsProvider.Instance.Settings.RemoteSupport = isChecked;
            SettingsProvider.SetUntrackedSettings(SettingsProvider.Instance.Settings);
        }
    }

    private void BackImage_Tapped(object sender, TappedEventArgs e)
    {
        Shell.Current.Navigation.PopAsync();
    }

    private void ChangeContactNumber_Clicked(object sender, EventArgs e)
    {
        // Calls OnCancel on the other box, then shows the edit box filled with the stored number.
        TwoWaysBox1.OnCancel();
        TwoWaysBox.IsVisible = true;
        ContactNumbertext.Text = SettingsProvider.Instance.Settings.LocalContactPhoneNumber;
    }

    private void BtnCancelSetting_Clicked(object sender, EventArgs e)
    {
        TwoWaysBox.IsVisible = false;
        // Discards any typed text by reloading the stored number into the field.
        SetPhoneNumberVisibility();
    }

    private void BtnConfirmSetting_Clicked(object sender, EventArgs e)
    {            
        // Only the digits of the typed text are kept, so separators or spaces never reach the
        // settings.
        SettingsProvider.Instance.Settings.LocalContactPhoneNumber = TextValidationHelper.GetDigits(ContactNumbertext.Text);
        SettingsProvider.SetUntrackedSettings(SettingsProvider.Instance.Settings);
        // The number is saved to both the untracked and the legacy settings.
        SettingsProvider.SetLegacySettings(SettingsProvider.Instance.Settings);
        TwoWaysBox.IsVisible = false;
        SetPhoneNumberVisibility();
    }

    private void SetPhoneNumberVisibility() 
    {   
        // The custom contact block is shown only when the standard contact number is turned off.
        ContactNumber.IsVisible = !SettingsProvider.Instance.Settings.UseStandardContactNumber;
        ContactNumbertext.Text = SettingsProvider.Instance.Settings.LocalContactPhoneNumber;
        // The button label reads "Ajouter" when no local number is stored and "Modifier"
        // otherwise.
        ChangeContactNumber.Text = IsNullOrEmpty(SettingsProvider.Instance.Settings.LocalContactPhoneNumber) ? "Ajouter un numéro d'appel" : "Modifier le numéro d'appel";
    }

    private void CheckremoteSupport_StateChanged(object sender, AppCheckbox.AppCheckbox.StateChangedEventArgs e)
    {
        CheckRemoteSupport(CheckremoteSupport.IsChecked);
    }

    /// <summary>
    /// Builds a Button style in code from colour and font-size resources of the page, with Normal,
    /// Disabled and Pressed states in the CommonStates group. Each colour is picked by ThemeColor
    /// at build time, so a later theme change does not alter a style that has already been built.
    /// </summary>
    private Style CreateButtonStyle()
    {
        var buttonStyle = new Style(typeof(Button));
        buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor((Color)Resources["Black"], (Color)Resources["White"]) });
        buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor((Color)Resources["Gray100"], (Color)Resources["Gray600"]) });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });
        buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) });
        buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor((Color)Resources["Gray400"], (Color)Resources["Gray200"]) });
        disabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor((Color)Resources["Gray200"], (Color)Resources["Gray600"]) });
        commonStates.States.Add(disabledState);

        var pressedState = new VisualState { Name = "Pressed" };
        pressedState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor((Color)Resources["Gray950"], (Color)Resources["Gray200"]) });
        pressedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor((Color)Resources["Ripple"], (Color)Resources["Ripple"]) });
        commonStates.States.Add(pressedState);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        buttonStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
        return buttonStyle;
    }

    private static Color ThemeColor(Color light, Color dark)
    {
        // When Application.Current is null the comparison is false and the light colour is
        // returned.
        return Application.Current?.RequestedTheme == AppTheme.Dark ? dark : light;
    }

}
