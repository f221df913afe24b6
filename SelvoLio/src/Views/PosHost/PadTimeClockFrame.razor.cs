/*
 * Draws a full-screen time clock frame: a header with caller-supplied left and right fragments, an
 * optional battery and Wi-Fi readout, and the main content below it. Everything shown comes from
 * parameters except the dark theme choice, which is read from the running MAUI application each
 * time the frame renders. The stylesheet is written as raw markup after the frame, and the ptc
 * classes used here depend on it.
 */
using SelvoLio.Views.TimeTracking;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.ApplicationModel;

using Application = Microsoft.Maui.Controls.Application;

namespace SelvoLio.Views.PosHost;

public class PadTimeClockFrame : ComponentBase
{
   #region CONSTANT

   /// <summary>
   /// Feuille de style du cadre.
   /// </summary>
   private const string S_Style = """
      <style>
          .ptc { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; color: white; background: linear-gradient(135deg, #9be3f9, #46a9cb 25%, #2e7caf 45%, #2e7caf 55%, #46a9cb 75%, #9be3f9); }
          .ptc-d { background: linear-gradient(135deg, #46a9cb, #153e5c 40%, #153e5c 60%, #46a9cb); }
          .ptc > header { flex: 0 0 auto; display: flex; align-items: center; min-height: 44px; padding: 0 12px; font-size: 13px; }
          .ptc > header > div { flex: 1; min-width: 0; display: flex; align-items: center; }
          .ptc > header > b { margin-left: 10px; padding-left: 10px; border-left: 1px solid rgba(255,255,255,.19); font-weight: normal; display: flex; align-items: center; }
          .ptc > header svg { width: 16px; height: 16px; margin-right: 4px; fill: currentColor; }
          .ptc-ok { color: #90ee90; }
          .ptc-ko { color: #e24b4a; }
      </style>
      """;

   /// <summary>
   /// Pictogramme Wi-Fi.
   /// </summary>
   private const string S_WifiIcon = "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M1 9l2 2c4.97-4.97 13.03-4.97 18 0l2-2C16.93 2.93 7.08 2.93 1 9zm8 8l3 3 3-3c-1.65-1.66-4.34-1.66-6 0zm-4-4l2 2c2.76-2.76 7.24-2.76 10 0l2-2C15.14 9.14 8.87 9.14 5 13z\"></path></svg>";
   #endregion

   #region BOOL

   /// <summary>
   /// Th&egrave;me sombre actif sur l&rsquo;application.
   /// </summary>
   private static bool Dark
   {
      get
      {
         // The current application can be null, for example outside a running MAUI app, and then
         // the light theme is used.
         var lApp = Application.Current;
         // The theme is read again on every render, so a theme change shows only when the frame
         // next renders.
         return lApp != null && lApp.RequestedTheme == AppTheme.Dark;
      }
   }
   #endregion

   #region PARAMETER

   /// <summary>
   /// Contenu occupant le c&oelig;ur du cadre.
   /// </summary>
   [Parameter]
   public RenderFragment? ChildContent
   {
      get;
      set;
   }

   /// <summary>
   /// Affichage d&rsquo;&eacute;tat : batterie et connectivit&eacute; du client.
   /// </summary>
   [Parameter]
   public bool ShowStatus
   {
      // Defaults to true, so the battery and Wi-Fi readout appears unless the caller turns it off.
      get;
      set;
   } = true;

   /// <summary>
   /// Zone gauche de l&rsquo;en-t&ecirc;te.
   /// </summary>
   [Parameter]
   public RenderFragment? Left
   {
      get;
      set;
   }

   /// <summary>
   /// Zone droite de l&rsquo;en-t&ecirc;te.
   /// </summary>
   [Parameter]
   public RenderFragment? Right
   {
      get;
      set;
   }

   /// <summary>
   /// Niveau de batterie du client (0.0 &agrave; 1.0).
   /// </summary>
   [Parameter]
   public double BatteryLevel
   {
      get;
      set;
   }

   /// <summary>
   /// Connectivit&eacute; Wi-Fi du client.
   /// </summary>
   [Parameter]
   public bool IsWifiConnected
   {
      get;
      set;
   }

   /// <summary>
   /// Appui du pointeur sur le cadre.
   /// </summary>
   [Parameter]
   public EventCallback OnPointerDown
   {
      get;
      set;
   }
   #endregion

   #region OVERRIDE

   /// <summary>
   /// Dessine le cadre : en-t&ecirc;te avec zones et &eacute;tat, puis contenu.
   /// </summary>
   protected override void BuildRenderTree(RenderTreeBuilder builder)
   {
      builder.OpenElement(0, "section");
      // ptc-d only replaces the background with a darker gradient; layout and header styles still
      // come from ptc.
      builder.AddAttribute(1, "class", Dark ? "ptc ptc-d" : "ptc");
      // The parent's callback takes no arguments, so it is wrapped into the typed callback the
      // pointer event needs, and the pointer details are not passed on.
      builder.AddAttribute(2, "onpointerdown", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, OnPointerDown));
      builder.OpenElement(3, "header");
      builder.OpenElement(4, "div");
      builder.AddContent(5, Left);
      builder.CloseElement();
      // When the status is hidden, only the left zone and the right fragment fill the header.
      if (ShowStatus)
      {
         builder.OpenElement(6, "span");
         builder.AddMarkupContent(7, "🔋 ");
         // The P0 format multiplies by 100 and rounds to a whole percent in the current culture,
         // so 0.874 shows as about 87 %, and 1.0 shows as 100 %.
         builder.AddContent(8, BatteryLevel.ToString("P0"));
         builder.CloseElement();
         builder.AddMarkupContent(9, "\r\n            ");
         builder.OpenElement(10, "b");
         // ptc-ok turns the icon and label light green and ptc-ko turns them red; the SVG uses
         // fill currentColor, so it takes the same colour.
         builder.AddAttribute(11, "class", IsWifiConnected ? "ptc-ok" : "ptc-ko");
         builder.AddMarkupContent(12, S_WifiIcon);
         // Both labels come from the time tracking resources, so their text follows the resource
         // culture.
         builder.AddContent(13, IsWifiConnected ? TimeTrackingRes.ConnectedStatus : TimeTrackingRes.DisconnectedStatus);
         builder.CloseElement();
      }
      // The right fragment is placed after the status block, still inside the header.
      builder.AddContent(14, Right);
      builder.CloseElement();
      builder.AddMarkupContent(15, "\r\n    ");
      builder.AddContent(16, ChildContent);
      builder.CloseElement();
      builder.AddMarkupContent(17, "\r\n\r\n");
      // The style block is written as a sibling after the section on every render, not inside it.
      builder.AddMarkupContent(18, S_Style);
   }
   #endregion
}
