using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.Models;

/// <summary>
/// Dialog model for configuring a UI button (text, border, colors, layout).
/// </summary>
public class UIButtonDialogModel : BlazorDialogModelBase
{
    /// <summary>
    /// Each of these collaborators is handed unchanged to every nested border, text and price
    /// dialog this model opens.
    /// </summary>
    private readonly BlazorDialogService _DialogService;
    private readonly Brimera.Objects.UIConfig.ColorPalette _ColorPalette;
    private readonly System.Collections.Generic.IReadOnlyList<string> _UsedColors;
    private readonly System.Collections.Generic.IReadOnlyDictionary<string, string> _UsedColorPaths;

    /// <summary>
    /// Gets the button configuration being edited.
    /// </summary>
    public UIButtonConfig ButtonConfig { get; }

    /// <summary>
    /// Gets the image button configuration (may be null for non-image buttons).
    /// </summary>
    public UIImageButtonConfig? ImageButtonConfig { get; }

    /// <summary>
    /// Gets the color palette available for this button.
    /// </summary>
    public ColorPalette Palette => _ColorPalette;

    /// <summary>
    /// Gets or sets the preview text displayed on the button.
    /// </summary>
    public string? PreviewText { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether advanced mode is active (allows free resize).
    /// </summary>
    public bool IsAdvancedMode { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether text editing is available for this button.
    /// </summary>
    public bool CanEditText { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether adding an image to this button is available.
    /// </summary>
    public bool CanAddImage { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether this button is a product button (allows price text, product color categories).
    /// </summary>
    public bool IsProductButton { get; set; }

    /// <summary>
    /// Gets or sets whether the button is in vertical mode.
    /// </summary>
    public bool? IsVertical { get; set; }

    /// <summary>
    /// Gets or sets the URL of the preview image used when no image is configured.
    /// </summary>
    public string? PreviewImageUrl { get; set; }

    /// <summary>
    /// Gets or sets the price text configuration for the product (only used when IsProductButton = true).
    /// </summary>
    public UITextConfig? PriceTextConfig { get; set; }

    /// <summary>
    /// Gets a value indicating whether the button has text capacity enabled.
    /// </summary>
    public bool IsTextEnabled => ButtonConfig.Capacity.HasFlag(UIButtonCapacity.CanEditText);

    /// <summary>
    /// Gets or sets the callback to invoke when the dialog is closed.
    /// </summary>
    public Action<bool?>? Callback { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="UIButtonDialogModel"/> class.
    /// </summary>
    /// <param name="dialogService">The dialog service used to open nested dialogs.</param>
    /// <param name="title">The dialog title (auto-generated if null).</param>
    /// <param name="buttonConfig">The button configuration to edit.</param>
    /// <param name="imageButtonConfig">The image button configuration (null for non-image buttons).</param>
    /// <param name="colorPalette">The available color palette.</param>
    /// <param name="previewText">The initial preview text.</param>
    /// <param name="usedColors">Colors currently used elsewhere in the configuration.</param>
    /// <param name="usedColorPaths">Mapping of used colors to their configuration property paths.</param>
    /// <param name="isAdvanced">Whether advanced mode is active.</param>
    /// <param name="canEditText">Whether text editing is available.</param>
    /// <param name="canAddImage">Whether image addition is available.</param>
    /// <param name="isProductButton">Whether this is a product button.</param>
    /// <param name="previewImageUrl">URL of the preview image.</param>
    /// <param name="priceTextConfig">The price text configuration for the product (only used when isProductButton = true).</param>
    /// <param name="isVertical">Whether the button is in vertical mode.</param>
    public UIButtonDialogModel(
        BlazorDialogService dialogService,
        string? title,
        UIButtonConfig? buttonConfig = null,
        UIImageButtonConfig? imageButtonConfig = null,
        ColorPalette? colorPalette = null,
        string? previewText = null,
        System.Collections.Generic.IReadOnlyList<string>? usedColors = null,
        System.Collections.Generic.IReadOnlyDictionary<string, string>? usedColorPaths = null,
        bool isAdvanced = false,
        bool canEditText = true,
        bool canAddImage = true,
        bool isProductButton = false,
        string? previewImageUrl = null,
        UITextConfig? priceTextConfig = null,
        bool? isVertical = null)
    {
        _DialogService = dialogService;
        // The null-forgiving operators only silence the compiler; with the default arguments these
        // fields hold null and are passed on as null to the nested dialogs.
        _ColorPalette = colorPalette!;
        _UsedColors = usedColors!;
        _UsedColorPaths = usedColorPaths!;
        // The title falls back to the config name, then to a fixed label, so a dialog opened with
        // neither still has a title.
        Title = title ?? buttonConfig?.ConfigName ?? "Bouton";
        // A missing config is replaced by a fresh one, so ButtonConfig is never null, but its
        // Border, Text and Image may still be null and every method below checks them.
        ButtonConfig = buttonConfig ?? new UIButtonConfig();
        ImageButtonConfig = imageButtonConfig;
        PreviewText = previewText;
        IsAdvancedMode = isAdvanced;
        CanEditText = canEditText;
        CanAddImage = canAddImage;
        IsProductButton = isProductButton;
        PreviewImageUrl = previewImageUrl;
        PriceTextConfig = priceTextConfig;
        IsVertical = isVertical;
    }

    /// <summary>
    /// Toggles the text capacity flag on the button configuration.
    /// Adjusts image size as needed to accommodate text space.
    /// </summary>
    /// <param name="enabled">True to enable text capacity, false to disable it.</param>
    public void SetTextEnabled(bool enabled)
    {
        // Nothing changes unless both Image and Border exist, so toggling on a button without a
        // border only flips the flag.
        if (enabled)
        {
            ButtonConfig.Capacity |= UIButtonCapacity.CanEditText;

            if (ButtonConfig.Image is not null && ButtonConfig.Border is not null)
            {
                // With text on, the image keeps 90% of the width and 65% of the height so the rest
                // is left for the label; with the default 320x380 border that gives 288x247.
                ButtonConfig.Image.Width = (int)((ButtonConfig.Border.Width ?? 320) * 0.9);
                ButtonConfig.Image.Height = (int)((ButtonConfig.Border.Height ?? 380) * 0.65);
                // Uniform keeps the aspect ratio inside the reduced box, while the branch without
                // text uses Fill to cover the whole border.
                ButtonConfig.Image.StretchMode = Brimera.Objects.UIConfig.EStretchMode.Uniform;
            }
        }
        else
        {
            ButtonConfig.Capacity &= ~UIButtonCapacity.CanEditText;

            if (ButtonConfig.Image is not null && ButtonConfig.Border is not null)
            {
                // Without text the image takes the full border size again, the same result as
                // SetImageFullBleed.
                ButtonConfig.Image.Width = ButtonConfig.Border.Width ?? 320;
                ButtonConfig.Image.Height = ButtonConfig.Border.Height ?? 380;
                ButtonConfig.Image.StretchMode = Brimera.Objects.UIConfig.EStretchMode.Fill;
            }
        }
        // The notification fires even when Image or Border is null, because the capacity flag has
        // changed anyway.
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Sets the image dimensions to fill the entire visible button area (full bleed).
    /// </summary>
    public void SetImageFullBleed()
    {
        if (ButtonConfig.Image is not null && ButtonConfig.Border is not null)
        {
            var w = ButtonConfig.Border.Width ?? 320;
            var h = ButtonConfig.Border.Height ?? 380;
            ButtonConfig.Image.Width = w;
            ButtonConfig.Image.Height = h;
            ButtonConfig.Image.StretchMode = Brimera.Objects.UIConfig.EStretchMode.Fill;
            // Unlike the other setters this one notifies only when something changed.
            NotifyPropertyChanged(nameof(ButtonConfig));
        }
    }

    /// <summary>
    /// Backward navigation - simply closes the dialog without opening anything else.
    /// </summary>
    public void GoBackward()
    {
        // The callback gets false so the caller can tell a backward close apart from a confirmed
        // one.
        Callback?.Invoke(false);
        RequestClose();
    }

    /// <summary>
    /// Sets the background color of the button.
    /// </summary>
    public void SetBackgroundColor(string color)
    {
        if (ButtonConfig.Border is not null)
        {
            // Both the base and the override color are written so they stay in step.
            ButtonConfig.Border.BackColor = color;
            ButtonConfig.Border.OverrideBackColor = color;
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Sets the text color of the button.
    /// </summary>
    public void SetTextColor(string color)
    {
        if (ButtonConfig.Text is not null)
        {
            // Both the base and the override color are written so they stay in step.
            ButtonConfig.Text.ForeColor = color;
            ButtonConfig.Text.OverrideForeColor = color;
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Sets the corner radius of the button border.
    /// </summary>
    public void SetCornerRadius(double radius)
    {
        if (ButtonConfig.Border is not null)
        {
            // Invariant culture keeps the decimal point a dot, so ParseCornerRadius, which parses
            // with invariant culture, reads back the same value.
            ButtonConfig.Border.CornerRadius = radius.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Sets the font size of the button text.
    /// </summary>
    public void SetTextSize(int fontSize)
    {
        if (ButtonConfig.Text is not null)
        {
            ButtonConfig.Text.FontSize = fontSize;
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Sets horizontal size preset (font size + button height).
    /// </summary>
    public void SetHorizontalSizePreset(int fontSize, int buttonHeight)
    {
        if (ButtonConfig.Text is not null)
        {
            ButtonConfig.Text.FontSize = fontSize;
        }
        if (ButtonConfig.Border is not null)
        {
            ButtonConfig.Border.Height = buttonHeight;
            // A width of 380 or less is cleared to null, which lets the width fall back to
            // whatever a null width means; a larger explicit width is kept.
            if (ButtonConfig.Border.Width.HasValue && ButtonConfig.Border.Width.Value <= 380)
            {
                ButtonConfig.Border.Width = null;
            }
        }
        if (ButtonConfig.Image is not null)
        {
            // The image is shrunk only when it is taller than the new button, to a square 16 px
            // smaller than the height but never under 24 px; for a height of 30 that is 24x24, for
            // 80 it is 64x64.
            if (ButtonConfig.Image.Height > buttonHeight)
            {
                var imageSize = Math.Max(24, buttonHeight - 16);
                ButtonConfig.Image.Height = imageSize;
                ButtonConfig.Image.Width = imageSize;
            }
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Sets vertical size preset (width, height, image, font size).
    /// </summary>
    public void SetVerticalSizePreset(int width, int height, int imageSize, int fontSize)
    {
        if (ButtonConfig.Text is not null)
        {
            ButtonConfig.Text.FontSize = fontSize;
        }
        if (ButtonConfig.Border is not null)
        {
            ButtonConfig.Border.Width = width;
            ButtonConfig.Border.Height = height;
        }
        if (ButtonConfig.Image is not null)
        {
            // A zero height is taken to mean no image is shown, so the preset size is not applied
            // and the image stays hidden.
            if (ButtonConfig.Image.Height != 0)
            {
                ButtonConfig.Image.Width = imageSize;
                ButtonConfig.Image.Height = imageSize;
            }
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Removes the image from the button configuration.
    /// </summary>
    public void RemoveImage()
    {
        if (ButtonConfig.Image is not null)
        {
            // Source and both sizes are cleared, but the Image object itself stays so the image
            // dialog can still open.
            ButtonConfig.Image.Source = null;
            ButtonConfig.Image.Height = null;
            ButtonConfig.Image.Width = null;
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Toggles bold font attributes on the button text.
    /// </summary>
    public void ToggleBold()
    {
        if (ButtonConfig.Text is not null)
        {
            // XOR flips only the Bold bit and keeps the other attributes; a null value counts as
            // no attributes.
            ButtonConfig.Text.FontAttributes = ButtonConfig.Text.FontAttributes.GetValueOrDefault() ^ Brimera.Objects.UIConfig.EUIFontAttributes.Bold;
            // The text-change notification is raised on the config itself as well as the dialog's
            // own property notification below.
            ButtonConfig.NotifyTextChanged();
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Toggles italic font attributes on the button text.
    /// </summary>
    public void ToggleItalic()
    {
        if (ButtonConfig.Text is not null)
        {
            ButtonConfig.Text.FontAttributes = ButtonConfig.Text.FontAttributes.GetValueOrDefault() ^ Brimera.Objects.UIConfig.EUIFontAttributes.Italic;
            ButtonConfig.NotifyTextChanged();
        }
        NotifyPropertyChanged(nameof(ButtonConfig));
    }

    /// <summary>
    /// Opens the border dialog for editing the button border.
    /// </summary>
    public void OpenBorderDialog()
    {
        // Without a border there is nothing to edit, so no dialog opens.
        if (ButtonConfig.Border is null) return;

        var borderDialog = new UIBorderDialogModel(
            _DialogService,
            "Cadre du bouton",
            ButtonConfig.Border,
            false,
            _ColorPalette,
            _UsedColors,
            _UsedColorPaths,
            false);

        _DialogService.ShowDialog(borderDialog);
    }

    /// <summary>
    /// Opens the text dialog for editing the button text.
    /// </summary>
    public void OpenTextDialog()
    {
        if (ButtonConfig.Text is null) return;

        var textDialog = new Brimera.CarreWebComponents.KioskManager.Models.UITextDialogModel(
            _DialogService,
            "Texte du bouton",
            ButtonConfig.Text,
            _ColorPalette,
            _UsedColors,
            _UsedColorPaths,
            false);

        _DialogService.ShowDialog(textDialog);
    }

    /// <summary>
    /// Opens the image dialog for editing the button image.
    /// </summary>
    public void OpenImageDialog(KioskConfigStateService configService)
    {
        if (ButtonConfig.Image is null) return;

        var imageDialog = new Brimera.CarreWebComponents.KioskManager.Models.UIImageDialogModel(
            _DialogService,
            "Image du bouton",
            ButtonConfig.Image,
            configService,
            false);

        _DialogService.ShowDialog(imageDialog);
    }

    /// <summary>
    /// Opens the product price text dialog (only available when PriceTextConfig is not null).
    /// </summary>
    public void OpenPriceTextDialog()
    {
        // The price dialog needs a price text config, which only product buttons get.
        if (PriceTextConfig is null) return;

        var priceDialog = new Brimera.CarreWebComponents.KioskManager.Models.UITextDialogModel(
            _DialogService,
            "Prix du produit",
            PriceTextConfig,
            _ColorPalette,
            _UsedColors,
            _UsedColorPaths,
            false);

        _DialogService.ShowDialog(priceDialog);
    }
}
