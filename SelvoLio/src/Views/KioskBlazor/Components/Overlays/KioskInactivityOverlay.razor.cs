/*
 * Renders a countdown prompt that asks the user to confirm they are still present. The model
 * supplies the total and remaining seconds, an urgency flag and display configuration. From these
 * the component draws an SVG ring whose visible arc shrinks as time runs out, plus the remaining
 * number, a message and a confirm button. Both the button and a tap anywhere on the backdrop call
 * Model.StillHere.
 */
using System;
using System.Globalization;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays;
using SelvoLio.Views.KioskBlazor.Theming;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

public class KioskInactivityOverlay : KioskOverlayComponentBase<KioskInactivityModel>
{
    /// <summary>
    /// Kept in step with the literal 289 in DashOffset and with r="46" below: 2·π·46 is about
    /// 289.03.
    /// </summary>
    private const string Circumference = "289"; // 2 · π · r with r = 46

    /// <summary>Fraction of the time remaining, between 0 and 1.</summary>
    private double Progress => Model.TotalSeconds <= 0
        ? 0d
        : Math.Clamp((double)Model.RemainingSeconds / Model.TotalSeconds, 0d, 1d);

    /// <summary>
    /// Uses Progress, the remaining share clamped to 0..1, which is 0 when TotalSeconds is zero or
    /// negative to avoid a division by zero. Example: 30 of 60 seconds gives 0.5 and an offset of
    /// 289 × 0.5 = "144.5", hiding half the arc. Full time gives "0", zero left gives "289". The
    /// invariant culture keeps a dot as the decimal separator, as SVG requires.
    /// </summary>
    private string DashOffset => (289d * (1d - Progress)).ToString("0.#", CultureInfo.InvariantCulture);

    /// <summary>The configured background of the title band, or null when none or transparent.</summary>
    private string HeaderColor
    {
        get
        {
            // The colour is dropped when the converter returns null or "Transparent" in any
            // casing, and then the title renders without a band.
            var backgroundColor = KioskBlazorStyle.Color(Model.Config.Title?.BackColor);
            return backgroundColor is null || backgroundColor.Equals("Transparent", StringComparison.OrdinalIgnoreCase)
                ? null
                : backgroundColor;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay k-overlay-top");
        // Unlike a dismissal, a tap on the backdrop counts as a confirmation of presence.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Model.StillHere));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-inactivity");
        builder.AddAttribute(5, "style", Frame(Model.Config.Border));
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        // Title, inside a coloured band when one is configured
        var headerColor = HeaderColor;
        // Each branch has its own sequence numbers, since the title sits inside a header in one
        // case and at panel level in the other.
        if (headerColor != null)
        {
            builder.OpenElement(7, "header");
            builder.AddAttribute(8, "class", "k-inactivity-head");
            builder.AddAttribute(9, "style", "background-color:" + headerColor + ";");
            builder.OpenComponent<KioskText>(10);
            builder.AddComponentParameter(11, "Config", Model.Config.Title);
            builder.AddComponentParameter(12, "Class", "k-inactivity-title");
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<KioskText>(13);
            builder.AddComponentParameter(14, "Config", Model.Config.Title);
            builder.AddComponentParameter(15, "Class", "k-inactivity-title");
            builder.CloseComponent();
        }

        // Countdown ring
        builder.OpenElement(16, "div");
        // IsUrgent adds the k-ring-urgent class, and the concatenation leaves a trailing space
        // when it is false.
        builder.AddAttribute(17, "class", "k-ring " + (Model.IsUrgent ? "k-ring-urgent" : null));
        builder.OpenElement(18, "svg");
        builder.AddAttribute(19, "viewBox", "0 0 100 100");
        builder.AddMarkupContent(20, "<circle class=\"k-ring-track\" cx=\"50\" cy=\"50\" r=\"46\"></circle>\r\n                ");
        builder.OpenElement(21, "circle");
        builder.AddAttribute(22, "class", "k-ring-arc");
        builder.AddAttribute(23, "cx", "50");
        builder.AddAttribute(24, "cy", "50");
        builder.AddAttribute(25, "r", "46");
        builder.AddAttribute(26, "stroke-dasharray", Circumference);
        builder.AddAttribute(27, "stroke-dashoffset", DashOffset);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(28, "\r\n            ");
        builder.OpenElement(29, "span");
        builder.AddAttribute(30, "class", "k-ring-value");
        // Shows the raw RemainingSeconds, not the clamped value used for the arc.
        builder.AddContent(31, Model.RemainingSeconds);
        builder.CloseElement();
        builder.AddMarkupContent(32, "\r\n            ");
        builder.AddMarkupContent(33, "<span class=\"k-ring-unit\">sec</span>");
        builder.CloseElement();
        builder.AddMarkupContent(34, "\r\n\r\n        ");

        builder.OpenComponent<KioskText>(35);
        builder.AddComponentParameter(36, "Config", Model.Config.Message);
        builder.AddComponentParameter(37, "Class", "k-confirm-message");
        builder.CloseComponent();
        builder.AddMarkupContent(38, "\r\n\r\n        ");

        // "Still here" button
        var okText = Model.Config.OkButton?.Text?.Text;
        builder.OpenComponent<KioskButton>(39);
        builder.AddComponentParameter(40, "Config", Model.Config.OkButton);
        builder.AddComponentParameter(41, "Class", "k-btn k-inactivity-ok");
        builder.AddComponentParameter(42, "Fill", true);
        // The hard-coded label is used when the configured OK text is null or empty.
        builder.AddComponentParameter(43, "Text", !string.IsNullOrEmpty(okText) ? okText : "Je suis là");
        builder.AddComponentParameter(44, "OnClick", EventCallback.Factory.Create(this, Model.StillHere));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }
}
