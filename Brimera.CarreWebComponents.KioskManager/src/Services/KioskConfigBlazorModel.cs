/*
 * Provides the editing layer of a kiosk configuration screen: static helpers that stamp fixed
 * style presets onto button configs, and a model that opens editing dialogs over shared
 * configuration state. Each Open method skips a null config, builds a dialog model (the style
 * dialogs also get the palette and a fresh scan of colours already in use), hooks its close event
 * to OnDialogClosed and shows it. Closing a dialog runs SaveChanges, which clears LastError,
 * copies the cart plus/minus text colour onto its icons, raises NotifyChanged and starts
 * SaveConfig in the background, kept in PendingSaveTask. The choice and legal-text dialogs write
 * their results in callbacks and start the same save themselves, and any save failure ends up as a
 * message in LastError.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.KioskManager.Services;

/// <summary>
/// Applique des presets de style aux boutons du kiosque
/// </summary>
public static class KioskButtonPresetHelper
{
    /// <summary>
    /// Applique un preset de style à un bouton de sélection de mode
    /// </summary>
    public static void ApplyModeSelectionPreset(UIButtonConfig btn, string preset, ColorPalette pal)
    {
        // Missing sub-configs are created first so every preset below can assign into them; an
        // unrecognised preset name still leaves these three objects created but changes nothing
        // else.
        btn.Border ??= new UIBorderConfig();
        btn.Text ??= new UITextConfig();
        btn.Image ??= new UIImageConfig();

        // Preset names are matched exactly and case-sensitively, as with any string switch.
        switch (preset)
        {
            case "FullBleed":
                // FullBleed keeps every capacity except the text (its wording, bold, colour and
                // size). The image carries the whole button, so that editor is withdrawn.
                btn.Capacity = UIButtonCapacity.All & ~UIButtonCapacity.CanEditText;
                // The image is given the same 320 x 380 as the border and set to Fill, so it
                // fills the button edge to edge.
                btn.Border.Width = 320;
                btn.Border.Height = 380;
                btn.Border.CornerRadius = "16";
                btn.Border.BorderWidth = 0;
                btn.Border.BorderColor = "Transparent";
                btn.Border.OverrideBorderColor = "Transparent";
                btn.Border.BackColor = "Transparent";
                btn.Border.OverrideBackColor = "Transparent";
                btn.Image.Width = 320;
                btn.Image.Height = 380;
                btn.Image.StretchMode = EStretchMode.Fill;
                break;
            // KioskBorder gives a transparent fill with a 2-wide dark outline, bold size-32 text,
            // and a 300 x 230 image kept in proportion (Uniform) inside the 320 x 380 border,
            // leaving room for the label.
            case "KioskBorder":
                // Capacity is reset to All, so switching a button from FullBleed to this preset
                // gives text editing back.
                btn.Capacity = UIButtonCapacity.All;
                btn.Border.Width = 320;
                btn.Border.Height = 380;
                btn.Border.CornerRadius = "12";
                btn.Border.BorderWidth = 2;
                btn.Border.BorderColor = "#111111";
                btn.Border.OverrideBorderColor = "#111111";
                btn.Border.BackColor = "Transparent";
                btn.Border.OverrideBackColor = "Transparent";
                btn.Text.FontSize = 32;
                btn.Text.FontAttributes = EUIFontAttributes.Bold;
                btn.Text.ForeColor = "#111111";
                btn.Text.OverrideForeColor = "#111111";
                btn.Image.Width = 300;
                btn.Image.Height = 230;
                btn.Image.StretchMode = EStretchMode.Uniform;
                break;
            // ModernWhite is a smaller 300 x 360 white card with the largest corner radius of the
            // four presets; it sets BorderColor but not OverrideBorderColor, which keeps whatever
            // value it had.
            case "ModernWhite":
                btn.Capacity = UIButtonCapacity.All;
                btn.Border.Width = 300;
                btn.Border.Height = 360;
                btn.Border.CornerRadius = "20";
                btn.Border.BorderWidth = 0;
                btn.Border.BorderColor = "Transparent";
                btn.Border.BackColor = "#FFFFFF";
                btn.Border.OverrideBackColor = "#FFFFFF";
                btn.Text.FontSize = 28;
                btn.Text.FontAttributes = EUIFontAttributes.Bold;
                btn.Text.ForeColor = "#111111";
                btn.Text.OverrideForeColor = "#111111";
                btn.Image.Width = 200;
                btn.Image.Height = 200;
                btn.Image.StretchMode = EStretchMode.Uniform;
                break;
            case "PrimaryColor":
                // The palette is read only in this preset. When pal is null, or one of its entries
                // is null, the fixed fallback replaces that entry alone: a palette with Primary
                // set and OnPrimary null gives its Primary background with #FFFFFF text.
                string primary = pal?.Primary ?? "#EA580C";
                string onPrimary = pal?.OnPrimary ?? "#FFFFFF";
                btn.Capacity = UIButtonCapacity.All;
                btn.Border.Width = 320;
                btn.Border.Height = 380;
                btn.Border.CornerRadius = "16";
                btn.Border.BorderWidth = 0;
                btn.Border.BorderColor = "Transparent";
                btn.Border.BackColor = primary;
                btn.Border.OverrideBackColor = primary;
                btn.Text.FontSize = 32;
                btn.Text.FontAttributes = EUIFontAttributes.Bold;
                btn.Text.ForeColor = onPrimary;
                btn.Text.OverrideForeColor = onPrimary;
                btn.Image.Width = 220;
                btn.Image.Height = 220;
                btn.Image.StretchMode = EStretchMode.Uniform;
                break;
        }
    }

    /// <summary>
    /// Applique un preset de style à un bouton item/catégorie
    /// </summary>
    public static void ApplyItemPreset(UIButtonConfig btn, string preset, ColorPalette pal, bool isCategory)
    {
        // Unlike ApplyModeSelectionPreset, these presets change colours, border, radius and
        // capacity only; sizes and text size stay as they were.
        btn.Border ??= new UIBorderConfig();
        btn.Text ??= new UITextConfig();
        btn.Image ??= new UIImageConfig();

        // Corner radius depends on the button kind, 12 for a category and 14 for an item;
        // KioskBorder uses its own 10 and 12 instead.
        string radius = isCategory ? "12" : "14";
        switch (preset)
        {
            case "ModernWhite":
                btn.Capacity = UIButtonCapacity.All;
                btn.Border.BackColor = "#FFFFFF";
                btn.Border.OverrideBackColor = "#FFFFFF";
                btn.Border.BorderWidth = 0;
                btn.Border.BorderColor = "Transparent";
                btn.Border.CornerRadius = radius;
                btn.Text.ForeColor = "#111111";
                btn.Text.OverrideForeColor = "#111111";
                break;
            case "KioskBorder":
                btn.Capacity = UIButtonCapacity.All;
                btn.Border.BackColor = "Transparent";
                btn.Border.OverrideBackColor = "Transparent";
                btn.Border.BorderWidth = 1;
                btn.Border.BorderColor = "#111111";
                btn.Border.OverrideBorderColor = "#111111";
                btn.Border.CornerRadius = isCategory ? "10" : "12";
                btn.Text.ForeColor = "#111111";
                btn.Text.OverrideForeColor = "#111111";
                break;
            case "PrimaryColor":
                string primary = pal?.Primary ?? "#EA580C";
                string onPrimary = pal?.OnPrimary ?? "#FFFFFF";
                btn.Capacity = UIButtonCapacity.All;
                btn.Border.BackColor = primary;
                btn.Border.OverrideBackColor = primary;
                btn.Border.BorderWidth = 0;
                btn.Border.BorderColor = "Transparent";
                btn.Border.CornerRadius = radius;
                btn.Text.ForeColor = onPrimary;
                btn.Text.OverrideForeColor = onPrimary;
                break;
            // FullBleed withdraws text editing as in the mode-selection version but sets no image
            // size, so the Fill image takes whatever size the button already has.
            case "FullBleed":
                btn.Capacity = UIButtonCapacity.All & ~UIButtonCapacity.CanEditText;
                btn.Border.BackColor = "Transparent";
                btn.Border.OverrideBackColor = "Transparent";
                btn.Border.BorderWidth = 0;
                btn.Border.BorderColor = "Transparent";
                btn.Border.CornerRadius = radius;
                btn.Image.StretchMode = EStretchMode.Fill;
                break;
        }
    }

    /// <summary>
    /// Copie les styles d'un bouton source vers un bouton destination
    /// </summary>
    public static void CopyButtonStyle(UIButtonConfig from, UIButtonConfig to)
    {
        // Each section is copied only when both buttons have it; a section missing on the target
        // is not created, so that part of the style is skipped.
        if (from.Border != null && to.Border != null)
        {
            to.Border.Width = from.Border.Width;
            to.Border.Height = from.Border.Height;
            to.Border.CornerRadius = from.Border.CornerRadius;
            to.Border.BorderWidth = from.Border.BorderWidth;
            to.Border.BorderColor = from.Border.BorderColor;
            to.Border.OverrideBorderColor = from.Border.OverrideBorderColor;
            to.Border.BackColor = from.Border.BackColor;
            to.Border.OverrideBackColor = from.Border.OverrideBackColor;
        }

        if (from.Text != null && to.Text != null)
        {
            to.Text.FontSize = from.Text.FontSize;
            to.Text.ForeColor = from.Text.ForeColor;
            to.Text.OverrideForeColor = from.Text.OverrideForeColor;
            to.Text.FontAttributes = from.Text.FontAttributes;
            // FontFamily is copied although no preset sets it, so the target also takes any font
            // the source had.
            to.Text.FontFamily = from.Text.FontFamily;
        }

        if (from.Image != null && to.Image != null)
        {
            to.Image.Width = from.Image.Width;
            to.Image.Height = from.Image.Height;
            to.Image.StretchMode = from.Image.StretchMode;
        }

        // Capacity is copied unconditionally, so copying from a FullBleed source also withdraws
        // text editing from the target.
        to.Capacity = from.Capacity;
    }
}

/// <summary>
/// Holds no configuration itself; every read and write goes through the injected
/// KioskConfigStateService, so anything else built on the same service instance sees these changes.
/// </summary>
public class KioskConfigBlazorModel
{
    private readonly BlazorDialogService _DialogService;
    private readonly KioskConfigStateService _ConfigService;

    public bool IsAdvancedMode { get; set; }

    public KioskConfigBlazorModel(BlazorDialogService dialog, KioskConfigStateService config)
    {
        _DialogService = dialog;
        _ConfigService = config;
    }

    /// <summary>
    /// Nothing opens when cfg is null. Used colours are rescanned from the current appearance on
    /// each call, so the dialog sees colours set since the last one; the scan's keys go in as a
    /// flat list and the whole map as paths. A null isAdvanced means simple mode.
    /// </summary>
    public void OpenUIBorderConfiguration(UIBorderConfig? cfg, bool sizeAsPercent = false, bool? isAdvanced = null)
    {
        if (cfg == null) return;
        var usedColors = KioskAppearanceConfigColorScanner.CollectUsedColorPaths(_ConfigService.AppearanceConfig);
        var dialogModel = new UIBorderDialogModel(
            _DialogService,
            cfg.ConfigName,
            cfg,
            sizeAsPercent,
            _ConfigService.AppearanceConfig?.Palette,
            usedColors: usedColors.Keys.ToList(),
            usedColorPaths: usedColors,
            isAdvanced: isAdvanced ?? false);
        // This subscription is what persists the edit: closing the dialog runs SaveChanges.
        dialogModel.CloseRequested += OnDialogClosed;
        _DialogService.ShowDialog(dialogModel);
    }

    /// <summary>
    /// Same flow as the border dialog, without the size-as-percent option.
    /// </summary>
    public void OpenUITextConfiguration(UITextConfig? cfg, bool? isAdvanced = null)
    {
        if (cfg == null) return;

        var usedColors = KioskAppearanceConfigColorScanner.CollectUsedColorPaths(_ConfigService.AppearanceConfig);
        var dialogModel = new UITextDialogModel(
            _DialogService,
            cfg.ConfigName,
            cfg,
            _ConfigService.AppearanceConfig?.Palette,
            usedColors: usedColors.Keys.ToList(),
            usedColorPaths: usedColors,
            isAdvanced: isAdvanced ?? false);
        dialogModel.CloseRequested += OnDialogClosed;
        _DialogService.ShowDialog(dialogModel);
    }

    public void OpenUIImageConfiguration(UIImageConfig? cfg, bool? isAdvanced = null)
    {
        if (cfg == null) return;

        // Unlike the border and text dialogs, the image dialog gets no palette or colour scan but
        // receives the whole config service.
        var dialogModel = new UIImageDialogModel(_DialogService, cfg.ConfigName, cfg, _ConfigService, isAdvanced: isAdvanced ?? false);
        dialogModel.CloseRequested += OnDialogClosed;
        _DialogService.ShowDialog(dialogModel);
    }

    public void OpenGifLibrary(UIImageConfig? cfg, IReadOnlyList<string> library)
    {
        if (cfg == null) return;

        // The GIF dialog is built without the dialog service; it only gets the target config and
        // the library entries to pick from.
        var dialogModel = new GifLibraryDialogModel(cfg.ConfigName, cfg, library);
        dialogModel.CloseRequested += OnDialogClosed;
        _DialogService.ShowDialog(dialogModel);
    }

    public void OpenCarouselConfiguration(UICarouselConfig? cfg)
    {
        if (cfg == null) return;

        // The carousel dialog also receives the config service, and takes no advanced flag.
        var dialogModel = new UICarouselDialogModel(_DialogService, _ConfigService, cfg);
        dialogModel.CloseRequested += OnDialogClosed;
        _DialogService.ShowDialog(dialogModel);
    }

        public void OpenUIButtonConfiguration(UIButtonConfig? cfg, UIImageButtonConfig? imgBtnCfg = null,
                                      string? previewText = null, bool? isAdvanced = null,
                                      bool canEditText = true, bool canAddImage = true,
                                      bool isProductButton = false, string? previewImageUrl = null,
                                      UITextConfig? priceTextConfig = null, bool? isVertical = null)
    {
        if (cfg == null) return;

        // isVertical stays nullable and is passed on as given, whereas isAdvanced collapses null
        // to false.
        var usedColors = KioskAppearanceConfigColorScanner.CollectUsedColorPaths(_ConfigService.AppearanceConfig);
        var dialogModel = new UIButtonDialogModel(
            _DialogService,
            cfg.ConfigName,
            cfg,
            imgBtnCfg,
            _ConfigService.AppearanceConfig?.Palette,
            previewText,
            usedColors: usedColors.Keys.ToList(),
            usedColorPaths: usedColors,
            isAdvanced: isAdvanced ?? false,
            canEditText: canEditText,
            canAddImage: canAddImage,
            isProductButton: isProductButton,
            previewImageUrl: previewImageUrl,
            priceTextConfig: priceTextConfig,
            isVertical: isVertical);
        dialogModel.CloseRequested += OnDialogClosed;
        _DialogService.ShowDialog(dialogModel);
    }

    public void OpenColorPaletteConfiguration()
    {
        var appearance = _ConfigService.AppearanceConfig;
        if (appearance == null) return;

        // The palette dialog starts from the current palette. Its callback ignores a cancel or a
        // null result; otherwise ApplyPalette updates the appearance and, when a theme exists, the
        // theme gets a Clone of the resulting palette and its name rather than the same object.
        var dialogModel = new UIColorPaletteDialogModel(_DialogService, "Palette de couleurs", appearance.Palette) { Callback = (bool ok, ColorPalette? palette) =>
        {
            if (!ok || palette == null) return;
            appearance.ApplyPalette(palette);
            if (appearance.Theme != null)
            {
                // The theme copies appearance.Palette after ApplyPalette, not the dialog's palette
                // argument, so it receives whatever ApplyPalette left there.
                appearance.Theme.Palette = appearance.Palette?.Clone();
                appearance.Theme.PaletteName = appearance.Palette?.Name;
            }
        } };
        dialogModel.CloseRequested += OnDialogClosed;
        _DialogService.ShowDialog(dialogModel);
    }

    /// <summary>
    /// Wraps a save so awaiting PendingSaveTask never throws: the exception message goes into
    /// LastError and NotifyChanged lets the view show it.
    /// </summary>
    private async Task SaveSafelyAsync(Func<Task> save)
    {
        try
        {
            await save();
        }
        catch (Exception ex)
        {
            _ConfigService.LastError = $"Erreur lors de la sauvegarde : {ex.Message}";
            _ConfigService.NotifyChanged();
        }
    }

    private void OnDialogClosed()
    {
        // Every dialog opened through the Open methods and the legal-text editor saves through
        // here on close, including those whose callbacks have already changed the config.
        SaveChanges();
    }

    public void SaveChanges()
    {
        try
        {
            // The previous error is cleared first, so an error present right after this call
            // belongs to this attempt; a failing save can still set it later, when its background
            // task ends.
            _ConfigService.LastError = null;
            // Icons are synced before NotifyChanged so the refreshed view and the saved config
            // already carry the matching icon colours.
            SyncCartPlusMinusIcons();
            _ConfigService.NotifyChanged();
            // SaveConfig is read once into a local so the null check and the call use the same
            // delegate. The save is not awaited: its task replaces PendingSaveTask, so code that
            // must wait for the write can await that.
            var saveConfig = _ConfigService.SaveConfig;
            if (saveConfig != null)
                _ConfigService.PendingSaveTask = SaveSafelyAsync(saveConfig);
        }
        catch (Exception ex)
        {
            // This catch covers only the synchronous steps (sync, notify, starting the save);
            // errors inside the save itself are handled by SaveSafelyAsync.
            _ConfigService.LastError = $"Erreur : {ex.Message}";
            _ConfigService.NotifyChanged();
        }
    }

    /// <summary>
    /// Synchronise les couleurs des icônes minus/plus du panier avec la couleur du bouton plus/minus.
    /// </summary>
    private void SyncCartPlusMinusIcons()
    {
        var cartCfg = _ConfigService.AppearanceConfig?.Cart;
        if (cartCfg?.PlusMinusQuantityButton?.Text != null)
        {
            // The override colour wins over the base one. Example: OverrideForeColor null and
            // ForeColor #111111 give both icons #111111. An empty OverrideForeColor is not null,
            // so it is picked, and the icons then stay unchanged even when ForeColor is set.
            string? colors = cartCfg.PlusMinusQuantityButton.Text.OverrideForeColor
                             ?? cartCfg.PlusMinusQuantityButton.Text.ForeColor;
            if (!string.IsNullOrEmpty(colors))
            {
                if (cartCfg.MinusIcon != null) cartCfg.MinusIcon.Color = colors;
                if (cartCfg.PlusIcon != null) cartCfg.PlusIcon.Color = colors;
            }
        }
    }

    /// <summary>
    /// Supprime de façon asynchrone la source d'un UIImageConfig (image ou GIF).
    /// </summary>
    public async Task ResetUIImage(Brimera.Objects.UIConfig.UIImageConfig? cfg)
    {
        try
        {
            _ConfigService.LastError = null;
            // A null cfg does nothing beyond clearing LastError.
            if (cfg != null)
            {
                // Source is cleared before the awaited delete, so the configuration stops pointing
                // at the file even if the server call throws; in that case the cache removal,
                // notify and save below are skipped and only LastError is set.
                string? oldSource = cfg.Source;
                cfg.Source = null;

                // An empty or null previous source has nothing to delete, but the cleared config
                // is still notified and saved.
                if (!string.IsNullOrEmpty(oldSource))
                {
                    // On propage la suppression au serveur
                    if (_ConfigService.DeleteImageAsync != null)
                    {
                        await _ConfigService.DeleteImageAsync(oldSource);
                    }

                    // On supprime aussi de l'aperçu en mémoire (cache)
                    _ConfigService.RemoveImageFromCache(oldSource);
                }

                _ConfigService.NotifyChanged();

                var saveConfig = _ConfigService.SaveConfig;
                if (saveConfig != null)
                    _ConfigService.PendingSaveTask = SaveSafelyAsync(saveConfig);
            }
        }
        catch (Exception ex)
        {
            _ConfigService.LastError = $"Erreur lors de la suppression de l'image : {ex.Message}";
            _ConfigService.NotifyChanged();
        }
    }

    public void SelectCheckoutUpSellProductPage()
    {
        // Choices are the side-dish page names in their stored order and the current name
        // preselects one; with no pages no dialog is shown.
        var pages = _ConfigService.SideDishPages;
        if (!pages.Any()) return;

        var choices = pages.Select(sdp => new ChoiceItem(sdp.Name)).ToList();
        var currentName = _ConfigService.AppConfig?.CheckoutUpSellProductPageName;

        _DialogService.ShowChoiceDialog(
            title: "Page de suppléments",
            label: "Sélectionnez la page affichée avant le paiement",
            choices: choices,
            selectedLabel: currentName,
            onResult: (bool ok, ChoiceItem? item) =>
            {
                // The chosen label is stored as the page name. A cancel, a null item or a null
                // AppConfig leaves the setting unchanged and starts no save.
                if (ok && item != null && _ConfigService.AppConfig != null)
                {
                    _ConfigService.AppConfig.CheckoutUpSellProductPageName = item.Label;
                    _ConfigService.NotifyChanged();
                    var saveConfig = _ConfigService.SaveConfig;
                    if (saveConfig != null)
                        _ConfigService.PendingSaveTask = SaveSafelyAsync(saveConfig);
                }
            });
    }

    public void SelectEatInKeyboard()
    {
        var keyboards = _ConfigService.KeyboardNames;
        if (keyboards == null || !keyboards.Any()) return;

        // A sentinel first entry stands for no dedicated keyboard: choosing it stores an empty
        // name, and an empty or null stored name preselects it.
        var choices = new List<ChoiceItem> { new("Aucun (config de base)") };
        choices.AddRange(keyboards.Select(k => new ChoiceItem(k)));

        string? currentName = string.IsNullOrEmpty(_ConfigService.AppConfig?.EatInKeyboardName)
            ? "Aucun (config de base)"
            : _ConfigService.AppConfig?.EatInKeyboardName;

        _DialogService.ShowChoiceDialog(
            title: "Clavier Sur Place",
            label: "Sélectionnez le clavier pour le mode Sur Place",
            choices: choices,
            selectedLabel: currentName,
            onResult: (bool ok, ChoiceItem? item) =>
            {
                if (ok && _ConfigService.AppConfig != null)
                {
                    // Both the sentinel and a confirmed dialog with no item store an empty name;
                    // any other label is stored as it stands.
                    _ConfigService.AppConfig.EatInKeyboardName = item?.Label == "Aucun (config de base)" ? string.Empty : (item?.Label ?? string.Empty);
                    _ConfigService.NotifyChanged();
                    var saveConfig = _ConfigService.SaveConfig;
                    if (saveConfig != null)
                        _ConfigService.PendingSaveTask = SaveSafelyAsync(saveConfig);
                }
            });
    }

    /// <summary>
    /// Same flow as SelectEatInKeyboard, writing TakeAwayKeyboardName instead; the sentinel label
    /// must stay identical in its three places, since the mapping compares strings.
    /// </summary>
    public void SelectTakeAwayKeyboard()
    {
        var keyboards = _ConfigService.KeyboardNames;
        if (keyboards == null || !keyboards.Any()) return;

        var choices = new List<ChoiceItem> { new("Aucun (config de base)") };
        choices.AddRange(keyboards.Select(k => new ChoiceItem(k)));

        string? currentName = string.IsNullOrEmpty(_ConfigService.AppConfig?.TakeAwayKeyboardName)
            ? "Aucun (config de base)"
            : _ConfigService.AppConfig?.TakeAwayKeyboardName;

        _DialogService.ShowChoiceDialog(
            title: "Clavier À Emporter",
            label: "Sélectionnez le clavier pour le mode À Emporter",
            choices: choices,
            selectedLabel: currentName,
            onResult: (bool ok, ChoiceItem? item) =>
            {
                if (ok && _ConfigService.AppConfig != null)
                {
                    _ConfigService.AppConfig.TakeAwayKeyboardName = item?.Label == "Aucun (config de base)" ? string.Empty : (item?.Label ?? string.Empty);
                    _ConfigService.NotifyChanged();
                    var saveConfig = _ConfigService.SaveConfig;
                    if (saveConfig != null)
                        _ConfigService.PendingSaveTask = SaveSafelyAsync(saveConfig);
                }
            });
    }

    public void SelectCGVText()
    {
        var app = _ConfigService.AppConfig;
        if (app == null) return;

        // The editor is seeded with the director name and the French, English, Spanish and German
        // versions of both texts; French uses the unsuffixed properties CGVText and OriginMeet.
        var dialogModel = new CGVEditorDialogModel(
            directorName: app.LegalNoticeDirectorName,
            cgvTextFR: app.CGVText,
            cgvTextEN: app.CGVTextEN,
            cgvTextES: app.CGVTextES,
            cgvTextDE: app.CGVTextDE,
            originMeetFR: app.OriginMeet,
            originMeetEN: app.OriginMeetEN,
            originMeetES: app.OriginMeetES,
            originMeetDE: app.OriginMeetDE,
            callback: (ok, result) =>
            {
                // All nine fields are written back together, only when ok is true and a result
                // came back. app is captured when the dialog opens, so the edit lands on that
                // AppConfig even if the service's AppConfig is replaced meanwhile.
                if (ok == true && app != null && result != null)
                {
                    app.LegalNoticeDirectorName = result.DirectorName;
                    app.CGVText = result.CGVTextFR;
                    app.CGVTextEN = result.CGVTextEN;
                    app.CGVTextES = result.CGVTextES;
                    app.CGVTextDE = result.CGVTextDE;
                    app.OriginMeet = result.OriginMeetFR;
                    app.OriginMeetEN = result.OriginMeetEN;
                    app.OriginMeetES = result.OriginMeetES;
                    app.OriginMeetDE = result.OriginMeetDE;

                    _ConfigService.NotifyChanged();
                    var saveConfig = _ConfigService.SaveConfig;
                    if (saveConfig != null)
                        _ConfigService.PendingSaveTask = SaveSafelyAsync(saveConfig);
                }
            }
        );
        // Closing also runs SaveChanges, so a confirmed edit can start two saves, and the one
        // started last replaces PendingSaveTask.
        dialogModel.CloseRequested += OnDialogClosed;
        _DialogService.ShowDialog(dialogModel);
    }
}
