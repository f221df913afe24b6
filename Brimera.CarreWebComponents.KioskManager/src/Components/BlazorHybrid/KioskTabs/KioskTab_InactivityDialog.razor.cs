/*
 * Renders the editor tab for the kiosk inactivity dialog. The left column draws a scaled preview
 * of the dialog from the shared appearance configuration, and the right column holds collapsible
 * option sections that edit the same InactivityDialog object. Every read and write goes through
 * ID, which re-reads ConfigService.AppearanceConfig on each access, so the preview and the editors
 * follow the current in-memory configuration. Text edits call Save at once, while the two delay
 * sliders share a 400 ms debounce before Save. PropertyChanged handlers on the border, title,
 * message and OK-button border objects are re-attached on each parameter set and removed on
 * Dispose, so changes raised on those objects redraw the tab.
 */
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.ComponentModel;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs
{
    /// <summary>
    /// Onglet de configuration de la boîte d'inactivité kiosque :
    /// aperçu visuel à gauche, panneau d'options à droite.
    /// </summary>
    public class KioskTab_InactivityDialog : KioskTabBase
    {
        /// <summary>
        /// Token source of the pending delayed save. Both sliders share it, so moving one cancels
        /// the other's pending save. Nothing is lost by that: each handler writes its value into ID
        /// before rescheduling, and the surviving save persists both values.
        /// </summary>
        private CancellationTokenSource? _DelaysSaveCts;

        /// <summary>
        /// The handlers are kept in fields so that the same delegate instances can be detached
        /// later. A new lambda would not be equal to the one attached, and -= would then remove
        /// nothing.
        /// </summary>
        private PropertyChangedEventHandler? _BorderHandler;
        private PropertyChangedEventHandler? _TitleHandler;
        private PropertyChangedEventHandler? _MessageHandler;
        private PropertyChangedEventHandler? _BtnHandler;

        /// <summary>
        /// Open state of each options section, bound two-way to KioskOptsSection. All sections
        /// start expanded, and the state lasts only as long as this component instance.
        /// </summary>
        protected bool ShapeSectionExpanded = true;
        protected bool TitleSectionExpanded = true;
        protected bool MessageSectionExpanded = true;
        protected bool OkButtonSectionExpanded = true;
        protected bool DelaysSectionExpanded = true;

        /// <summary>
        /// Re-evaluated on every access, so it follows a replaced AppearanceConfig. It yields null
        /// when either the configuration or its InactivityDialog is missing, and every caller below
        /// guards for that.
        /// </summary>
        protected KioskInactivityDialogConfig? ID => ConfigService.AppearanceConfig?.InactivityDialog;

        protected string TitleText
        {
            // Falls back to an empty string so the text field never receives null. Only the French
            // text is read and written.
            get => ID?.Title?.TextFR ?? string.Empty;
            set
            {
                // When there is no title object, the edit is dropped silently and nothing is
                // saved. Otherwise the change is persisted at once rather than debounced like the
                // delays.
                if (ID?.Title is not null)
                {
                    ID.Title.TextFR = value;
                    Save();
                }
            }
        }

        protected string MessageText
        {
            get => ID?.Message?.TextFR ?? string.Empty;
            set
            {
                // Same rule as TitleText, applied to the message object.
                if (ID?.Message is not null)
                {
                    ID.Message.TextFR = value;
                    Save();
                }
            }
        }

        protected void OnInactivityChanged(int v)
        {
            // The value lands in the configuration immediately, so the preview and the seconds
            // label show it on the next render. Persistence waits for the debounce.
            if (ID is null) return;
            ID.InactivityDurationSeconds = v;
            DebounceSave();
        }

        protected void OnWarningChanged(int v)
        {
            // Same flow as OnInactivityChanged. The preview's countdown circle reads
            // WarningCountdownSeconds directly.
            if (ID is null) return;
            ID.WarningCountdownSeconds = v;
            DebounceSave();
        }

        private void DebounceSave()
        {
            // Cancelling the previous source makes its Task.Delay finish as canceled, so its
            // continuation skips the save. Example: changes at 0, 150 and 300 ms leave only the
            // third delay alive, and a single Save runs at about 700 ms.
            _DelaysSaveCts?.Cancel();
            _DelaysSaveCts = new CancellationTokenSource();
            var ct = _DelaysSaveCts.Token;
            // The continuation is not given the token, so it always runs and has to check
            // IsCanceled itself. It runs on the thread pool (TaskScheduler.Default), which is why
            // InvokeAsync brings Save back onto the component's dispatcher.
            Task.Delay(400, ct).ContinueWith(t =>
            {
                if (!t.IsCanceled) InvokeAsync(Save);
            }, TaskScheduler.Default);
        }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // Detaching before attaching leaves at most one handler per object, however often
            // parameters are set. Without it, every parameter update would add another
            // subscription and another re-render per property change.
            UnsubscribeConfigHandlers();
            SubscribeConfigHandlers();
        }

        private void SubscribeConfigHandlers()
        {
            var border = ID?.Border;
            if (border is not null)
            {
                // PropertyChanged may be raised outside the renderer's context, so the handler
                // schedules StateHasChanged through InvokeAsync instead of calling it directly.
                _BorderHandler = (_, _) => InvokeAsync(StateHasChanged);
                border.PropertyChanged += _BorderHandler;
            }

            var title = ID?.Title;
            if (title is not null)
            {
                _TitleHandler = (_, _) => InvokeAsync(StateHasChanged);
                title.PropertyChanged += _TitleHandler;
            }

            var message = ID?.Message;
            if (message is not null)
            {
                _MessageHandler = (_, _) => InvokeAsync(StateHasChanged);
                message.PropertyChanged += _MessageHandler;
            }

            // The OK button is watched through its border only. Changes raised on its image or
            // text objects do not trigger a redraw from here.
            var okButtonBorder = ID?.OkButton?.Border;
            if (okButtonBorder is not null)
            {
                _BtnHandler = (_, _) => InvokeAsync(StateHasChanged);
                okButtonBorder.PropertyChanged += _BtnHandler;
            }
        }

        private void UnsubscribeConfigHandlers()
        {
            // Each removal targets whatever object ID exposes at this moment. The try/catch blocks
            // keep one failing removal from stopping the others or the reset below.
            if (_BorderHandler is not null) try { if (ID?.Border is not null) ID.Border.PropertyChanged -= _BorderHandler; } catch { }
            if (_TitleHandler is not null) try { if (ID?.Title is not null) ID.Title.PropertyChanged -= _TitleHandler; } catch { }
            if (_MessageHandler is not null) try { if (ID?.Message is not null) ID.Message.PropertyChanged -= _MessageHandler; } catch { }
            if (_BtnHandler is not null) try { if (ID?.OkButton?.Border is not null) ID.OkButton.Border.PropertyChanged -= _BtnHandler; } catch { }
            // Clearing the fields keeps a later call from detaching the same delegates again. It
            // also lets SubscribeConfigHandlers leave a field null when its object is absent.
            _BorderHandler = null;
            _TitleHandler = null;
            _MessageHandler = null;
            _BtnHandler = null;
        }

        public override void Dispose()
        {
            // Cancelling the pending delay means a slider change made less than 400 ms before
            // disposal is not saved. Its value is still in the in-memory configuration.
            UnsubscribeConfigHandlers();
            _DelaysSaveCts?.Cancel();
            base.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Hand-written render tree whose sequence numbers are literals tied to each source
            // position: the preview uses 2–47, the separator 48 and the options 49–156. New frames
            // need fresh numbers that keep source order, so the diff can match frames across
            // renders.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "tab-2col");

            BuildPreviewColumn(builder);

            builder.AddMarkupContent(48, "\r\n\r\n    ");

            BuildOptionsColumn(builder);

            builder.CloseElement();
        }

        // Aperçu visuel du dialogue d'inactivité, rendu en unités cqw.
        private void BuildPreviewColumn(RenderTreeBuilder builder)
        {
            // Opens the column and wrap divs. The five CloseElement calls at the end of this
            // method match these two plus the kiosk, veil and dialog-box divs opened below, and
            // must stay in step with them.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "tab-preview-col");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "kiosk-wrap");

            var general = ConfigService.AppearanceConfig?.General;
            var palette = general?.Palette;
            // The wallpaper URL is resolved only when a source is set. A null URL skips the img
            // element, leaving the palette background visible.
            var wallpaperUrl = !string.IsNullOrEmpty(general?.WallPaper?.ActualSource)
                ? ConfigService.ResolveImageUrl(general.WallPaper.ActualSource)
                : null;

            // The dialog's own border wins, and the general border is the fallback for size,
            // colour, stroke, radius and margin. Example: with no dialog border, the box colour
            // comes from the general border's BackColor, or else from palette Surface.
            var border = ID?.Border ?? general?.Border;
            var boxBackground = string.IsNullOrEmpty(border?.BackColor) ? palette?.Surface : border.BackColor;

            // ToCqw is called with 1080 to express the margin in container units. A null result
            // omits the margin declaration entirely.
            var marginCqw = CssThickness.ToCqw(border?.Margin, 1080d);
            var marginStyle = marginCqw != null ? "margin:" + marginCqw + ";" : null;

            // An empty or "Transparent" (in any case) title colour falls back to the palette's
            // SurfaceVariant, so the banner gets a palette fill instead.
            var bannerBackground = string.IsNullOrEmpty(ID?.Title?.BackColor)
                                   || ID.Title.BackColor.Equals("Transparent", StringComparison.OrdinalIgnoreCase)
                ? palette?.SurfaceVariant
                : ID.Title.BackColor;

            // The countdown circle's diameter is 30% of the width of the dialog's own border,
            // ignoring the general fallback, with a default of 600. Example: a width of 600 gives
            // 180, and the number inside gets round(180 × 0.3) = 54; both values go through
            // ScreenCqw.
            var countdownSize = Math.Round((ID?.Border?.Width ?? 600) * 0.3);
            var resolvedTitle = ResolveText(ID?.Title);
            var resolvedMessage = ResolveText(ID?.Message);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "kiosk");
            // container-type:inline-size makes this div the container that the cqw units inside
            // the preview resolve against. The whole preview therefore scales with the column
            // width.
            builder.AddAttribute(8, "style", "background:" + palette?.Background + ";container-type:inline-size;position:relative;overflow:hidden;");

            if (!string.IsNullOrEmpty(wallpaperUrl))
            {
                builder.OpenElement(9, "img");
                builder.AddAttribute(10, "src", wallpaperUrl);
                builder.AddAttribute(11, "style", "position:absolute;inset:0;width:100%;height:100%;object-fit:" + ImgFit(general?.WallPaper?.StretchMode) + ";");
                builder.AddAttribute(12, "alt");
                builder.CloseElement();
            }

            // Voile sombre
            builder.OpenElement(13, "div");
            // As a flex container, the veil centres the dialog box over the wallpaper both ways.
            builder.AddAttribute(14, "style", "position:relative;flex:1;display:flex;align-items:center;justify-content:center;background:rgba(0,0,0,0.55);");

            // Boîte du dialogue
            builder.OpenElement(15, "div");
            // Width and maximum height come from the border's percentage values. max-width:100%
            // keeps the box inside the preview when the width percentage is too large, and
            // overflow:hidden clips content beyond the maximum height.
            builder.AddAttribute(16, "style",
                "width:" + Percent(border?.WidthPercentOrDefault)
                + ";max-width:100%;max-height:" + Percent(border?.HeightPercentOrDefault)
                + ";background:" + boxBackground
                + ";color:" + palette?.OnSurface + ";"
                + CqwStroke(border)
                + "border-radius:" + CqwRadius(border?.CornerRadius, 20d) + ";"
                + marginStyle
                + ";display:flex;flex-direction:column;align-items:stretch;box-sizing:border-box;text-align:center;overflow:hidden;");

            // Bandeau titre + compte à rebours
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "style",
                "flex:0 0 auto;display:flex;flex-direction:column;align-items:center;padding:"
                + ScreenCqw(28d) + " " + ScreenCqw(40d) + " " + ScreenCqw(22d)
                + ";background:" + bannerBackground + ";");

            // The title span is skipped when the resolved text is empty, leaving only the
            // countdown in the banner.
            if (!string.IsNullOrEmpty(resolvedTitle))
            {
                builder.OpenElement(19, "span");
                builder.AddAttribute(20, "style", "font-size:" + ScreenCqw(24d) + ";font-weight:500;" + TextStyle(ID?.Title, 0.6, null));
                builder.AddContent(21, resolvedTitle);
                builder.CloseElement();
            }

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "style",
                "flex:0 0 auto;width:" + ScreenCqw(countdownSize)
                + ";height:" + ScreenCqw(countdownSize)
                + ";margin-top:" + ScreenCqw(16d)
                + ";border-radius:50%;border:" + ScreenCqw(2d) + " solid " + palette?.OutlinePrimary
                + ";background:" + palette?.Surface
                + ";color:" + palette?.OnSurface
                + ";display:flex;flex-direction:column;align-items:center;justify-content:center;box-sizing:border-box;");

            builder.OpenElement(24, "span");
            builder.AddAttribute(25, "style", "font-size:" + ScreenCqw(Math.Round(countdownSize * 0.3)) + ";font-weight:700;line-height:1;");
            // The preview shows a static countdown: the configured warning seconds, or 30 when ID
            // is null.
            builder.AddContent(26, ID?.WarningCountdownSeconds ?? 30);
            builder.CloseElement();

            builder.AddMarkupContent(27, "\r\n                                ");

            builder.OpenElement(28, "span");
            builder.AddAttribute(29, "style", "margin-top:" + ScreenCqw(2d) + ";font-size:" + ScreenCqw(14d) + ";letter-spacing:" + ScreenCqw(1d) + ";opacity:.6;");
            builder.AddContent(30, "sec");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(31, "\r\n\r\n                        ");

            // Message + barre de progression
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "style", "flex:0 0 auto;padding:" + ScreenCqw(18d) + " " + ScreenCqw(32d) + " 0;");

            // pre-line keeps the line breaks typed into the message while collapsing other runs of
            // spaces.
            if (!string.IsNullOrEmpty(resolvedMessage))
            {
                builder.OpenElement(34, "span");
                builder.AddAttribute(35, "style", "display:block;font-size:" + ScreenCqw(18.4) + ";font-weight:500;white-space:pre-line;" + TextStyle(ID?.Message, 0.6, null));
                builder.AddContent(36, resolvedMessage);
                builder.CloseElement();
            }

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "style",
                "height:" + ScreenCqw(8d)
                + ";margin:" + ScreenCqw(16d) + " " + ScreenCqw(32d)
                + " 0;border-radius:" + ScreenCqw(4d)
                + ";background:" + palette?.SurfaceVariant + ";overflow:hidden;");
            // The progress fill is drawn at full width; the preview does not animate it.
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "style", "width:100%;height:100%;background:" + palette?.Primary + ";");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.AddMarkupContent(41, "\r\n\r\n                        ");

            // The OK button is drawn by KioskButtonPreview from ID.OkButton, with "Je suis là" as
            // DefaultText and a font size of 19.2. The !important margin in ClassStyle takes
            // precedence over ordinary margin declarations on the same element.
            builder.OpenComponent<KioskButtonPreview>(42);
            builder.AddComponentParameter(43, "Config", ID?.OkButton);
            builder.AddComponentParameter(44, "DefaultText", "Je suis là");
            builder.AddComponentParameter(45, "Fill", true);
            builder.AddComponentParameter(46, "FontPx", 19.2);
            builder.AddComponentParameter(47, "ClassStyle",
                $"flex:0 0 auto;border-radius:{ScreenCqw(12d)};font-weight:600;margin:{ScreenCqw(24d)} {ScreenCqw(40d)} {ScreenCqw(25d)} !important;min-height:{ScreenCqw(72d)};padding:{ScreenCqw(12d)} {ScreenCqw(24d)};");
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Panneau d'options : forme, titre, message, bouton OK, délais.
        private void BuildOptionsColumn(RenderTreeBuilder builder)
        {
            builder.OpenElement(49, "div");
            // The "open" class is added only while OptionsPanelOpen is true.
            builder.AddAttribute(50, "class", "tab-opts-col kiosk-tab-opts " + (OptionsPanelOpen ? "open" : ""));
            builder.AddMarkupContent(51, "<div class=\"opts-hd\"><span class=\"opts-hd-title\">Inactivité</span></div>\r\n        ");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "opts-body");

            // Forme de la fenêtre
            builder.OpenComponent<KioskOptsSection>(54);
            builder.AddComponentParameter(55, "Title", "Forme de la fenêtre");
            builder.AddComponentParameter(56, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
            builder.AddComponentParameter(57, "Expanded", ShapeSectionExpanded);
            // ExpandedChanged writes the section flag back. An EventCallback created with this as
            // receiver then re-renders this component, so Expanded receives the new value.
            builder.AddComponentParameter(58, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => ShapeSectionExpanded = value));
            builder.AddAttribute(59, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(60, "div");
                content.AddAttribute(61, "class", "opts-sec-body");
                content.OpenComponent<UIBorderConfigEntryView>(62);
                // The border entry edits ID.Border in place, showing sizes as percentages. Its
                // advance action opens the full border editor on the same object with true as
                // second argument, whereas the OK-button border passes false.
                content.AddComponentParameter(63, "BorderConfig", ID?.Border);
                content.AddComponentParameter(64, "SizeAsPercent", true);
                content.AddComponentParameter(65, "OnAdvance", EventCallback.Factory.Create(this, () =>
                {
                    Model.OpenUIBorderConfiguration(ID?.Border, true, null);
                }));
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(66, "\r\n\r\n            ");

            // Titre
            builder.OpenComponent<KioskOptsSection>(67);
            builder.AddComponentParameter(68, "Title", "Titre");
            builder.AddComponentParameter(69, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>");
            builder.AddComponentParameter(70, "Expanded", TitleSectionExpanded);
            builder.AddComponentParameter(71, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => TitleSectionExpanded = value));
            builder.AddAttribute(72, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(73, "div");
                content.AddAttribute(74, "class", "opts-sec-body");
                content.OpenComponent<UITextConfigEntryView>(75);
                content.AddComponentParameter(76, "LabelText", "Titre");
                content.AddComponentParameter(77, "MaxLength", 80);
                content.AddComponentParameter(78, "OnKeyboardRequested", EventCallback.Factory.Create(this, () =>
                {
                    Model.OpenUITextConfiguration(ID?.Title, null);
                }));
                // Text and TextChanged form a two-way binding through TitleText, so each keystroke
                // saves immediately. The keyboard request opens the text configuration for the
                // whole title object. The title is capped at 80 characters and the message at 200.
                content.AddComponentParameter(79, "Text", TitleText);
                content.AddComponentParameter(80, "TextChanged", EventCallback.Factory.Create<string>(this, value => TitleText = value));
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(81, "\r\n\r\n            ");

            // Message
            builder.OpenComponent<KioskOptsSection>(82);
            builder.AddComponentParameter(83, "Title", "Message");
            // The message section reuses the title section's icon path.
            builder.AddComponentParameter(84, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>");
            builder.AddComponentParameter(85, "Expanded", MessageSectionExpanded);
            builder.AddComponentParameter(86, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => MessageSectionExpanded = value));
            builder.AddAttribute(87, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(88, "div");
                content.AddAttribute(89, "class", "opts-sec-body");
                content.OpenComponent<UITextConfigEntryView>(90);
                content.AddComponentParameter(91, "LabelText", "Message");
                content.AddComponentParameter(92, "MaxLength", 200);
                content.AddComponentParameter(93, "OnKeyboardRequested", EventCallback.Factory.Create(this, () =>
                {
                    Model.OpenUITextConfiguration(ID?.Message, null);
                }));
                content.AddComponentParameter(94, "Text", MessageText);
                content.AddComponentParameter(95, "TextChanged", EventCallback.Factory.Create<string>(this, value => MessageText = value));
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(96, "\r\n\r\n            ");

            // Bouton OK
            builder.OpenComponent<KioskOptsSection>(97);
            builder.AddComponentParameter(98, "Title", "Bouton OK");
            builder.AddComponentParameter(99, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
            builder.AddComponentParameter(100, "Expanded", OkButtonSectionExpanded);
            builder.AddComponentParameter(101, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => OkButtonSectionExpanded = value));
            builder.AddAttribute(102, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(103, "div");
                content.AddAttribute(104, "class", "opts-sec-body");
                content.OpenComponent<UIButtonConfigEntryView>(105);
                // The button editor receives ID.OkButton and three callbacks, each opening a
                // dedicated editor on the button's border, image or text object. A null sub-object
                // is passed through as null.
                content.AddComponentParameter(106, "ButtonConfig", ID?.OkButton);
                content.AddComponentParameter(107, "OnConfigureBorder", EventCallback.Factory.Create(this, () =>
                {
                    Model.OpenUIBorderConfiguration(ID?.OkButton?.Border, false, null);
                }));
                content.AddComponentParameter(108, "OnConfigureImage", EventCallback.Factory.Create(this, () =>
                {
                    Model.OpenUIImageConfiguration(ID?.OkButton?.Image, null);
                }));
                content.AddComponentParameter(109, "OnConfigureText", EventCallback.Factory.Create(this, () =>
                {
                    Model.OpenUITextConfiguration(ID?.OkButton?.Text, null);
                }));
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(110, "\r\n\r\n            ");

            // Délais
            builder.OpenComponent<KioskOptsSection>(111);
            builder.AddComponentParameter(112, "Title", "Délais");
            // Replace turns the one "4.030" in the path data into "4.03" before the icon is passed
            // on.
            builder.AddComponentParameter(113, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><rect height=\"2\" width=\"6\" x=\"9\" y=\"1\"/><path d=\"M19.03,7.39l1.42-1.42c-0.43-0.51-0.9-0.99-1.41-1.41l-1.42,1.42C16.07,4.74,14.12,4,12,4c-4.97,0-9,4.03-9,9 c0,4.97,4.02,9,9,9s9-4.030,9-9C21,10.88,20.26,8.93,19.03,7.39z M13,14h-2V8h2V14z\"/></g></g>".Replace("4.030", "4.03"));
            builder.AddComponentParameter(114, "Expanded", DelaysSectionExpanded);
            builder.AddComponentParameter(115, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => DelaysSectionExpanded = value));
            builder.AddAttribute(116, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(117, "div");
                content.AddAttribute(118, "class", "opts-sec-body");
                content.AddAttribute(119, "style", "gap:14px;");

                content.OpenElement(120, "div");
                content.AddAttribute(121, "class", "edit-row");
                content.AddMarkupContent(122, "<div class=\"edit-label\">Inactivité</div>\r\n                        ");
                content.OpenElement(123, "div");
                content.AddAttribute(124, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                content.OpenComponent<KioskSlider>(125);
                // Both sliders accept 1 to 120 seconds in steps of 1. When ID is null they show 60
                // and 30, and their handlers then change nothing.
                content.AddComponentParameter(126, "Min", 1);
                content.AddComponentParameter(127, "Max", 120);
                content.AddComponentParameter(128, "Step", 1);
                content.AddComponentParameter(129, "Value", ID?.InactivityDurationSeconds ?? 60);
                content.AddComponentParameter(130, "ValueChanged", EventCallback.Factory.Create<int>(this, OnInactivityChanged));
                content.AddComponentParameter(131, "Color", Color.Primary);
                content.CloseComponent();
                content.AddMarkupContent(132, "\r\n                            ");
                content.OpenElement(133, "span");
                content.AddAttribute(134, "class", "inp-unit");
                content.AddAttribute(135, "style", "font-weight:600; min-width:50px; text-align:right;");
                // The label reads the configuration value, which the handler has already updated,
                // so it follows the slider before the debounced save runs.
                content.AddContent(136, ID?.InactivityDurationSeconds ?? 60);
                content.AddContent(137, " sec");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.AddMarkupContent(138, "\r\n                    ");

                content.OpenElement(139, "div");
                content.AddAttribute(140, "class", "edit-row");
                content.AddMarkupContent(141, "<div class=\"edit-label\">Compte à rebours</div>\r\n                        ");
                content.OpenElement(142, "div");
                content.AddAttribute(143, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                content.OpenComponent<KioskSlider>(144);
                content.AddComponentParameter(145, "Min", 1);
                content.AddComponentParameter(146, "Max", 120);
                content.AddComponentParameter(147, "Step", 1);
                // The warning slider uses the same range, and its value also drives the number in
                // the preview circle.
                content.AddComponentParameter(148, "Value", ID?.WarningCountdownSeconds ?? 30);
                content.AddComponentParameter(149, "ValueChanged", EventCallback.Factory.Create<int>(this, OnWarningChanged));
                content.AddComponentParameter(150, "Color", Color.Primary);
                content.CloseComponent();
                content.AddMarkupContent(151, "\r\n                            ");
                content.OpenElement(152, "span");
                content.AddAttribute(153, "class", "inp-unit");
                content.AddAttribute(154, "style", "font-weight:600; min-width:50px; text-align:right;");
                content.AddContent(155, ID?.WarningCountdownSeconds ?? 30);
                content.AddContent(156, " sec");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }));
            builder.CloseComponent();

            // Closes opts-body and the column div opened at the top of this method.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
