/*
 * Renders a modal panel with three tabs over a dimmed backdrop: legal notice with allergen
 * information, terms of sale, and meat origin. Tab buttons call Model.SelectTab, and each render
 * reads Model.SelectedTab to highlight one button and pick which body to build, so the model holds
 * the tab state while this class only draws it. The legal tab turns each entry of Model.LegalLines
 * into a label and value pair through SplitFact. The close button and the footer button both
 * invoke Model.Cancel, and backdrop taps go to the base class's OnBackdropTapped.
 */
using System;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

public class KioskCgvOverlay : KioskOverlayComponentBase<KioskCgvModel>
{
    /// <summary>Splits a "Label : value" line into its two columns.</summary>
    private static (string Label, string Value) SplitFact(string line)
    {
        // Splits on the first " : " only, with an ordinal match: "Siret : 123" gives ("Siret",
        // "123"), "A : B : C" gives ("A", "B : C"), and a line with no separator gives an empty
        // label and the whole line as the value.
        var separatorIndex = line.IndexOf(" : ", StringComparison.Ordinal);
        return separatorIndex >= 0
            ? (line[..separatorIndex], line[(separatorIndex + 3)..])
            : (string.Empty, line);
    }

    /// <summary>
    /// Sequence numbers are fixed literals tied to each source position, so the renderer can diff
    /// one render against the next; a number must not be computed or shared by two different
    /// positions.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        // Any click that reaches the full-screen overlay div counts as a tap on the backdrop.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-cgv");
        builder.AddAttribute(5, "style", Frame(null));
        // Stops clicks inside the panel from bubbling up to the overlay's handler, so tapping the
        // content does not trigger the backdrop action.
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        // Header with title, subtitle and close button
        builder.OpenElement(7, "header");
        builder.AddAttribute(8, "class", "k-cgv-head");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "k-cgv-head-text");
        builder.OpenElement(11, "p");
        builder.AddAttribute(12, "class", "k-cgv-title");
        builder.AddContent(13, KioskTranslation.Get("CgvHeaderTitle"));
        builder.CloseElement();
        // Whitespace text between elements keeps the spacing that inline content would have in
        // markup.
        builder.AddMarkupContent(14, "\r\n                ");
        builder.OpenElement(15, "p");
        builder.AddAttribute(16, "class", "k-cgv-subtitle");
        builder.AddContent(17, KioskTranslation.Get("CgvHeaderSubtitle"));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(18, "\r\n            ");
        builder.OpenComponent<KioskIconButton>(19);
        builder.AddComponentParameter(20, "Config", CloseButton(null));
        builder.AddComponentParameter(21, "Fallback", "×");
        builder.AddComponentParameter(22, "Class", "k-close");
        // This close button and the footer button call the same Model.Cancel, so both dismiss the
        // overlay the same way.
        builder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(24, "\r\n\r\n        ");

        // Tabs
        builder.OpenElement(25, "nav");
        builder.AddAttribute(26, "class", "k-tabs");
        builder.OpenElement(27, "button");
        // Concatenating null leaves "k-tab " with a trailing space, so only the tab whose index
        // equals SelectedTab gets the extra k-tab-on class.
        builder.AddAttribute(28, "class", "k-tab " + (Model.SelectedTab == 0 ? "k-tab-on" : null));
        // Each lambda passes a fixed index to the model; the new SelectedTab shows up on the
        // render that follows the event.
        builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.SelectTab(0)));
        builder.AddContent(30, KioskTranslation.Get("CgvTabLegalNotice"));
        builder.CloseElement();
        builder.AddMarkupContent(31, "\r\n            ");
        builder.OpenElement(32, "button");
        builder.AddAttribute(33, "class", "k-tab " + (Model.SelectedTab == 1 ? "k-tab-on" : null));
        builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.SelectTab(1)));
        builder.AddContent(35, KioskTranslation.Get("CgvTabCGV"));
        builder.CloseElement();
        builder.AddMarkupContent(36, "\r\n            ");
        builder.OpenElement(37, "button");
        builder.AddAttribute(38, "class", "k-tab " + (Model.SelectedTab == 2 ? "k-tab-on" : null));
        builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.SelectTab(2)));
        builder.AddContent(40, KioskTranslation.Get("CgvTabMeatOrigin"));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(41, "\r\n\r\n        ");

        // Body of the selected tab
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "k-cgv-body");
        // Each branch uses its own sequence numbers, so switching tabs makes the diff replace the
        // body content instead of matching elements across sections. SelectedTab 0 and 1 have
        // their own cases, and any other value, 2 or not, shows the meat origin section.
        switch (Model.SelectedTab)
        {
            case 0:
                builder.OpenElement(44, "section");
                builder.AddAttribute(45, "class", "k-cgv-section");
                builder.OpenElement(46, "h3");
                builder.AddContent(47, KioskTranslation.Get("CgvLegalNoticeSectionTitle"));
                builder.CloseElement();
                builder.AddMarkupContent(48, "\r\n\r\n                        ");
                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "class", "k-cgv-card");
                builder.OpenElement(51, "p");
                builder.AddAttribute(52, "class", "k-cgv-entity");
                // With no business entity the null-conditional yields null, and the paragraph
                // renders empty.
                builder.AddContent(53, Model.BusinessEntity?.Name);
                builder.CloseElement();
                builder.AddMarkupContent(54, "\r\n\r\n                            ");
                builder.OpenElement(55, "dl");
                builder.AddAttribute(56, "class", "k-cgv-facts");
                // Every iteration reuses sequence numbers 57 to 61, the usual pattern for loops.
                // An empty LegalLines leaves an empty dl element.
                foreach (var line in Model.LegalLines)
                {
                    // A line without " : " gets an empty dt, and its whole text goes in the dd.
                    var (label, value) = SplitFact(line);
                    builder.OpenElement(57, "dt");
                    builder.AddContent(58, label);
                    builder.CloseElement();
                    builder.AddMarkupContent(59, "\r\n                                    ");
                    builder.OpenElement(60, "dd");
                    builder.AddContent(61, value);
                    builder.CloseElement();
                }
                // Closes, in order, the dl, the card div and the first section, before the
                // allergen section opens as a sibling.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(62, "section");
                builder.AddAttribute(63, "class", "k-cgv-section");
                builder.OpenElement(64, "h3");
                builder.AddContent(65, KioskTranslation.Get("CgvAllergenInfoTitle"));
                builder.CloseElement();
                builder.AddMarkupContent(66, "\r\n                        ");
                builder.OpenElement(67, "p");
                builder.AddContent(68, KioskTranslation.Get("CgvAllergenInfoIntro"));
                builder.CloseElement();
                builder.AddMarkupContent(69, "\r\n                        ");
                builder.OpenElement(70, "ul");
                builder.OpenElement(71, "li");
                builder.AddContent(72, KioskTranslation.Get("CgvAllergenInfoBullet1"));
                builder.CloseElement();
                builder.AddMarkupContent(73, "\r\n                            ");
                builder.OpenElement(74, "li");
                builder.AddContent(75, KioskTranslation.Get("CgvAllergenInfoBullet2"));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(76, "\r\n                        ");
                builder.OpenElement(77, "p");
                builder.AddAttribute(78, "class", "k-cgv-note");
                builder.AddContent(79, KioskTranslation.Get("CgvAllergenInfoNote"));
                builder.CloseElement();
                builder.CloseElement();
                break;

            case 1:
                builder.OpenElement(80, "section");
                builder.AddAttribute(81, "class", "k-cgv-section");
                builder.OpenElement(82, "h3");
                builder.AddContent(83, KioskTranslation.Get("CgvTermsSectionTitle"));
                builder.CloseElement();
                builder.AddMarkupContent(84, "\r\n                        ");
                builder.OpenElement(85, "p");
                builder.AddAttribute(86, "class", "k-cgv-text");
                // The terms text goes in as plain content, so any markup inside it is shown as
                // text, not parsed.
                builder.AddContent(87, Model.CgvText);
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(88, "section");
                builder.AddAttribute(89, "class", "k-cgv-section");
                builder.OpenElement(90, "h3");
                builder.AddContent(91, KioskTranslation.Get("CgvAcceptanceTitle"));
                builder.CloseElement();
                builder.AddMarkupContent(92, "\r\n                        ");
                builder.OpenElement(93, "p");
                builder.AddContent(94, KioskTranslation.Get("CgvAcceptanceIntro"));
                builder.CloseElement();
                builder.AddMarkupContent(95, "\r\n                        ");
                builder.OpenElement(96, "ul");
                builder.OpenElement(97, "li");
                builder.AddContent(98, KioskTranslation.Get("CgvAcceptanceBullet1"));
                builder.CloseElement();
                builder.AddMarkupContent(99, "\r\n                            ");
                builder.OpenElement(100, "li");
                builder.AddContent(101, KioskTranslation.Get("CgvAcceptanceBullet2"));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(102, "\r\n                        ");
                builder.OpenElement(103, "p");
                builder.AddAttribute(104, "class", "k-cgv-note");
                builder.AddContent(105, KioskTranslation.Get("CgvAcceptanceConclusion"));
                builder.CloseElement();
                builder.CloseElement();
                break;

            // Reached for SelectedTab 2 and for any value other than 0 or 1.
            default:
                builder.OpenElement(106, "section");
                builder.AddAttribute(107, "class", "k-cgv-section");
                builder.OpenElement(108, "h3");
                builder.AddContent(109, KioskTranslation.Get("CgvMeatOriginSectionTitle"));
                builder.CloseElement();
                builder.AddMarkupContent(110, "\r\n                        ");
                builder.OpenElement(111, "p");
                builder.AddAttribute(112, "class", "k-cgv-text");
                builder.AddContent(113, Model.MeatOriginText);
                builder.CloseElement();
                builder.CloseElement();
                break;
        }
        // Closes the body div that wraps whichever section was chosen.
        builder.CloseElement();
        builder.AddMarkupContent(114, "\r\n\r\n        ");

        // Footer
        builder.OpenElement(115, "footer");
        builder.AddAttribute(116, "class", "k-cgv-foot k-confirm-actions");
        builder.OpenComponent<KioskButton>(117);
        builder.AddComponentParameter(118, "Class", "k-btn k-btn-primary");
        builder.AddComponentParameter(119, "Text", KioskTranslation.Get("CgvUnderstoodButton"));
        // Passes Model.Cancel, the same handler as the header close button.
        builder.AddComponentParameter(120, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.CloseElement();

        // Closes the panel, then the overlay, the two elements opened at the top.
        builder.CloseElement();
        builder.CloseElement();
    }
}
