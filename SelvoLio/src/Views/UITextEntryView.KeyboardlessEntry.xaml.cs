/*
 * Implements a text entry that shows no on-screen keyboard. The constructor adds a themed
 * ImageButton style, and edits in the inner entry are checked after a short delay, then either
 * rewritten by an interception callback or cut to 16 characters. The EntryFirstKeyClicked flag
 * links the steps: EntryUpdateEntryFocus sets it, the text handler acts only while it is set and
 * clears it when done, and its setter recolors ButtonDefault. Raising a property change can refill
 * an empty inner entry from Text.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics.Platform;
using System;
using System.Timers;
using GraphicsColors = Microsoft.Maui.Graphics.Colors;
namespace SelvoLio.Views;

// All the code in this file is included in all platforms.
public partial class UITextEntryView : ContentView
{
	public UITextEntryView()
	{
		// InitializeComponent runs first because the style below reads Gray100, Gray600, Gray200
		// and Ripple from this.Resources, and those keys must resolve at this point.
		InitializeComponent();

		// The style is keyed EntryButtonStyle: a theme-bound gray background, corner radius 8,
		// padding 10 and no margin.
		this.Resources.Add("EntryButtonStyle", new Style(typeof(ImageButton))
		{
			Setters =
			   {
						new Setter
						{
							Property = ImageButton.BackgroundColorProperty,
							Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
								Light = (Color)this.Resources["Gray100"],
								Dark = (Color)this.Resources["Gray600"]
							})
						},
						new Setter
						{
							Property = ImageButton.CornerRadiusProperty,
							Value = 8
						},
						new Setter
						{
							Property = ImageButton.PaddingProperty,
							Value = new Thickness(10)
						},
						new Setter
						{
							Property = ImageButton.MarginProperty,
							Value = new Thickness(0,0,0,0)
						},

						new Setter
						{
							Property = VisualStateManager.VisualStateGroupsProperty,
							Value = new VisualStateGroupList
								  {
									new VisualStateGroup
									{
										// Only Disabled and Pressed set a background, so Normal
										// keeps the base setter's color.
										Name = "CommonStates",
										States =
										{
											new VisualState
											{
												Name = "Normal",
											},
											new VisualState
											{
												Name = "Disabled",
												Setters = { new Setter
															{
																Property = ImageButton.BackgroundColorProperty,
																Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
																	Light = (Color)this.Resources["Gray200"],
																	Dark = (Color)this.Resources["Gray600"]
																})
															}
														  }
											},
											new VisualState
											{
												Name = "Pressed",
												Setters = { new Setter
															{
																Property = ImageButton.BackgroundColorProperty,
																Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
																	Light = (Color)this.Resources["Ripple"],
																	Dark = (Color)this.Resources["Ripple"]
																})
															}
														  }
											},
										}
									}
								  }
						  }
				}
		});
	}

	#region OnPropertyChanged
	/// <summary>
	/// Runs on every property change. When the inner entry is empty and Text has a value, Text is
	/// copied into the entry, so Text "42" with an empty entry shows "42". The nested notification
	/// then finds the entry filled and copies nothing.
	/// </summary>
	protected override void OnPropertyChanged(string? propertyName = null)
	{
        string? text = this.CustomEntryWithoutKeyboard?.Text;
        if (this.CustomEntryWithoutKeyboard != null &&
			string.IsNullOrEmpty(text) &&
			!string.IsNullOrEmpty(this.Text))
        {
			this.CustomEntryWithoutKeyboard.Text = this.Text;
            this.OnPropertyChanged(nameof(this.EntryFirstKeyClicked));
        }
        base.OnPropertyChanged(propertyName);
	}

	#endregion OnPropertyChanged

	// CustomEntryWithoutKeyboard clicked button is modified and inserted into the CustomEntryWithoutKeyboard Text - format accordingly
	#region OnTextChanged

    private async void TextischangedHandler(object? sender, EventArgs e)
	{
		// Text changes made while the flag is unset are left untouched.
		if (this.EntryFirstKeyClicked)
        {
            string? text = this.CustomEntryWithoutKeyboard.Text;

            if (this.CustomEntryWithoutKeyboard.Text == null) return;
            // An emptied entry ends the edit. EntryReset raises a change while Text still holds
            // its old value, which copies that value back into the entry, so the entry is cleared
            // again last.
            if (text.Length == 0)
            {
                this.EntryReset();
				this.Text = string.Empty;
                this.EntryFirstKeyClicked = false;
				this.CustomEntryWithoutKeyboard.Text = "";
                return;
            }
            // The text was read before this delay, so the checks below use that snapshot, not
            // edits made during the 100 ms.
            await Task.Delay(100);
            if (!string.IsNullOrEmpty(this.InterceptionPattern) && this.interceptionMethod != null)
            {
                // A null or empty result from the callback leaves the entry as typed.
                string result = this.interceptionMethod.Invoke(text ?? string.Empty, this.Text ?? string.Empty);
                if (!string.IsNullOrEmpty(result)) this.CustomEntryWithoutKeyboard.Text = result;
            }
            else if (string.IsNullOrEmpty(this.InterceptionPattern) && this.interceptionMethod == null && this.Type == UITextEntryViewType.AlphaNumExClearable && text.Length > 16)
            {
                string result = text.Substring(0, 16);
                this.CustomEntryWithoutKeyboard.Text = result;
            }
            this.EntryFirstKeyClicked = false;
            this.OnPropertyChanged(nameof(this.EntryFirstKeyClicked));
        }
	}
	#endregion OnTextChanged

    /// <summary>
    /// Method to reset CustomEntryWithoutKeyboard change, focus and properties if required
    /// </summary>
    #region EntryUpdateFocus
    public void EntryUpdateEntryFocus()
    {
		// If the entry already has focus and the view does not, its text is kept rather than
		// reset.
		if (this.IsFocused)
		{
            this.EntryReset();
            _ = this.Focus();
        }
        else
        {
            if (!this.CustomEntryWithoutKeyboard.IsFocused)
            {
                this.EntryReset();
                _ = this.CustomEntryWithoutKeyboard.Focus();
            }
        }
		// The flag is set in every branch, which arms the text handler and turns ButtonDefault
		// green.
		this.EntryFirstKeyClicked = true;
    }
    /// <summary>
    /// nameof here yields "Text", so the override above runs and refills the cleared entry whenever
    /// Text is non-empty.
    /// </summary>
    public void EntryReset()
    {
		this.CustomEntryWithoutKeyboard.Text = string.Empty;
        this.OnPropertyChanged(nameof(this.CustomEntryWithoutKeyboard.Text));
        this.OnPropertyChanged(nameof(this.EntryFirstKeyClicked));
    }
    #endregion
    #region Bindable Properties
    public static readonly BindableProperty HideKeyboardOnLoadProperty =
        BindableProperty.Create(nameof(HideKeyboardOnLoad), typeof(bool), typeof(UITextEntryView), true);
    /// <summary>
    /// Values set through this bindable property only reach the field through the callback and
    /// never rerun InitializeComponent.
    /// </summary>
    public static readonly new BindableProperty BackgroundProperty =
        BindableProperty.Create(propertyName: nameof(Background), returnType: typeof(Paint), declaringType: typeof(UITextEntryView), defaultValue: new SolidPaint(GraphicsColors.Transparent), propertyChanged: (b, o, n) => ((UITextEntryView)b).background = (Paint)n);
    private Paint background = new SolidPaint(GraphicsColors.Transparent);
    public new Paint Background
    {
        get => this.background;
        set
        {
            // This setter bypasses SetValue. It stores the new paint and rebuilds the component
            // only when the value differs.
            if (this.background != value)
            {
                this.background = value;
                this.InitializeComponent();
            }
        }
    }
    /// <summary>
    /// Defaults to false.
    /// </summary>
    public static readonly BindableProperty EntryFirstKeyClickedProperty =
        BindableProperty.Create(nameof(EntryFirstKeyClicked), typeof(bool), typeof(UITextEntryView), default);
    public bool HideKeyboardOnLoad
    {
        get => (bool)this.GetValue(HideKeyboardOnLoadProperty);
        set => this.SetValue(HideKeyboardOnLoadProperty, value);
    }
    public bool EntryFirstKeyClicked
    {
        get => (bool)this.GetValue(EntryFirstKeyClickedProperty);
        set
        {
            // The recolor and notifications run only through this CLR setter. A binding or a
            // direct SetValue changes the flag without recoloring ButtonDefault.
            this.SetValue(EntryFirstKeyClickedProperty, value);
            this.ButtonDefault.BackgroundColor = value ? this.GreenColor : this.LightGrayColor;
            this.OnPropertyChanged(nameof(EntryFirstKeyClicked));
            this.OnPropertyChanged(nameof(ButtonDefault.BackgroundColor));
        }
    }

    public static readonly BindableProperty IntentTypeProperty =
    BindableProperty.Create(nameof(IntentType), typeof(string), typeof(UITextEntryView), string.Empty);
    public string IntentType
    {
        get => (string)this.GetValue(IntentTypeProperty);
        set => this.SetValue(IntentTypeProperty, value);
    }
    #endregion Bindable Properties
}
