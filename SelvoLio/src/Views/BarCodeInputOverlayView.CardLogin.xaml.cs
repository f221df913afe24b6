/*
 * Runs the card-login state of the barcode input overlay. The constructor fills in the title,
 * message, button text and font size. Cancel clears the view and dismisses it with a Cancel
 * status. The Okay handler sets a busy flag, shows a loading state, then shows a success message,
 * waits in PauseForward and dismisses. The shared mIsBusy flag makes both handlers ignore taps
 * while that sequence is running.
 */
using DalmevoSolution;
using System.Diagnostics;
using System.Buffers;
namespace SelvoLio.Views;

public partial class BarCodeInputOverlayView : ContentView
{
    /// <summary>
    /// Defaults to false, and every change goes through OnAutoVerifyChanged.
    /// </summary>
    public static readonly BindableProperty AutoVerifyProperty = BindableProperty.Create(
        propertyName: nameof(AutoVerify),
        returnType: typeof(bool),
        declaringType: typeof(BarCodeInputOverlayView),
        defaultValue: false,
        propertyChanged: OnAutoVerifyChanged
    );

    public bool AutoVerify {
        get
        {
            return (bool)GetValue(AutoVerifyProperty);
        }
        set
        {
            SetValue(AutoVerifyProperty, value);
        }
    }
    /// <summary>
    /// Writes a debug line only when the new value is true; setting it to false produces no output.
    /// </summary>
    private static void OnAutoVerifyChanged(BindableObject pBindable, object oldValue, object newValue)
    {
        var lInputView = (BarCodeInputOverlayView)pBindable;
        if (lInputView != null && (bool)newValue) {
            System.Diagnostics.Debug.WriteLine($"AutoVerify is set to { (bool)newValue }.");
        }
    }


    /// <summary>
    /// Set by the Okay handler and checked by both button handlers; Clear resets it to false.
    /// </summary>
    private bool mIsBusy = false;

    private string? pWebUrl;
    private string? mBarCode;
    public String? BarCode { get { return mBarCode; } }

    // Parameterless constructor for XAML
    public BarCodeInputOverlayView()
    {
        InitializeComponent();

        pWebUrl = App.Settings.ServerSite;
        labelTitle.Text = StringResources.card_login;
        labelMessage.Text = StringResources.message_plz_card;

        // The black theme adds 12 to the root font size and other themes add 20, so a root size of
        // 14 gives 26 or 34.
        var lfontSize = (AppSettings.ThemeType == Theme.eBlack) ? 12 : 20;
        labelTitle.FontSize = labelMessage.FontSize = App.GetRootFontSize() + lfontSize;

        buttonCancel.Text = StringResources.cancel_button;
        buttonMainFrame.BackgroundColor = mainFrame.BackgroundColor;
    }

    public void Clear() {
        mIsBusy = false;

        // Drops whatever input content the frame was hosting.
        loginInputFrame.Content = null;
    }

    private void CancelButton_Clicked(object sender, EventArgs args)
    {
        if (mIsBusy) return;
        ViewExtensions.CancelAnimations((VisualElement)sender);
        ViewExtensions.CancelAnimations(mainFrame);

        // After a cancel, a caller reading BarCode gets an empty string rather than null.
        mBarCode = String.Empty;

        this.Clear();

        Dismiss(DialogActionStatus.Cancel);
    }

    private async void OkayButton_Clicked(object sender, EventArgs args)
    {
        if (mIsBusy) return;
        // The flag is set before any await, so a second tap returns at the check above.
        mIsBusy = true;

        ViewExtensions.CancelAnimations((VisualElement)sender);
        ViewExtensions.CancelAnimations(mainFrame);

        mBarCode = "";

        imageCheck.Aspect = Aspect.AspectFill;

        centerView.IsVisible = false;
        avatarLoading.IsVisible = true;

        labelTitle.Text = StringResources.member_check;
        labelMessage.Text = StringResources.plz_wait_a_while;


        bool lIsSuccess = true;

        App.Logger.LogFatal("Member Login Page");

        if (lIsSuccess)
        {
            avatarLoading.IsVisible = false;
            imageCheck.Source = "shopping";
            labelTitle.Text = StringResources.great;
            labelMessage.Text = StringResources.thank_you;

            // Awaited before Dismiss, so the success message stays visible during the pause.
            await PauseForward(sender);

            Dismiss(sender, args);
        }
    }
}
