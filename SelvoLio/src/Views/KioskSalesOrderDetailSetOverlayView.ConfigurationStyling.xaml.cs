/*
 * Copies kiosk appearance settings from the overlay view model onto the named child controls of
 * the set-selection overlay. Assigning the OverlayViewModel bindable property triggers
 * OnOverlayViewModelChanged, which calls ApplyConfiguration once with the new view model.
 * ApplyConfiguration runs a fixed sequence of blocks, and each one styles a single control: the
 * main container, its title grid, the title bar, the previous-selections label, then the steps
 * carousel and the cancel command. Each block turns one config section into a small dictionary of
 * (value, present) pairs and applies only the present entries, so a missing section leaves that
 * control's current values in place.
 */
using Microsoft.Maui.Controls;
using SelvoLio.Models;
using SelvoLio.ViewModels;
using Brimera.Objects.Extensions;
namespace SelvoLio.Views;

public partial class KioskSalesOrderDetailSetOverlayView : ContentView
{
    // üéØ BindableProperty publique OBLIGATOIRE
        public static readonly BindableProperty OverlayViewModelProperty =
            BindableProperty.Create(
                nameof(OverlayViewModel),
                typeof(KioskSalesOrderDetailSetOverlayViewModel),
                typeof(KioskSalesOrderDetailSetOverlayView),
                propertyChanged: OnOverlayViewModelChanged);

    /// <summary>
    /// Every block follows one pattern: a type pattern on the named control, so a null or
    /// differently typed control skips the block; a dictionary built from one config section, empty
    /// when that section is null; and a switch keyed by the dictionary key that writes one
    /// property.
    /// </summary>
    private void ApplyConfiguration(KioskSalesOrderDetailSetOverlayViewModel viewModel)
    {
        // After this guard viewModel is non-null for the rest of the method, which is why later
        // lines can dereference it without the null-conditional operator.
        if (viewModel == null) return;

        // ‚îÄ‚îÄ MainContainer ‚îÄ‚îÄ
        if (MainContainer is ContentView mc)
        {
            // When Border is null the ternary yields an empty dictionary, so the loop runs zero
            // times and BackgroundColor keeps its XAML value.
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.Border is { } _b424 ? new System.Collections.Generic.Dictionary<string, (string Val, bool Has)> {
                ["BackColor"]     = _b424.BackColor is { } _v425 ? ($"{_v425}", true) : ("", false)
            } : new System.Collections.Generic.Dictionary<string, (string Val, bool Has)>())
            {
                // Has is false when the nullable config value was null, e.g. BackColor null gives
                // ("", false), and that key is skipped rather than applied as an empty string.
                if (!v.Has) continue;
                switch (k)
                {
                    case "BackColor": try { 
                    // The color string goes through ParseHexColor, and a null result leaves the
                    // background unchanged; the surrounding catch also swallows any parse
                    // exception, so a malformed value is silently ignored.
                    var colorValue = v.Val.ParseHexColor();
                    if (colorValue != null)
                        mc.BackgroundColor = colorValue;
                } catch {} break;
                }
            }
        }

        // ‚îÄ‚îÄ Height ‚îÄ‚îÄ
        if (MainContainer is ContentView mc2)
        {
            // The OrDefault doubles are always flagged present, so whenever Border exists
            // HeightRequest is assigned, even when the config held no explicit height.
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.Border is { } _b426 ? new System.Collections.Generic.Dictionary<string, (double Val, bool Has)> {
                ["HeightOrDefault"]     = (_b426.HeightOrDefault, true)
            } : new System.Collections.Generic.Dictionary<string, (double Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "HeightOrDefault": mc2.HeightRequest = v.Val; break;
                }
            }
        }

        // ‚îÄ‚îÄ BorderColor + CornerRadius sur MainContainer ‚îÄ‚îÄ
        if (MainContainer is ContentView mc3)
        {
            // The two entries are independent: with BorderColor null and CornerRadius set, only
            // the corner radius is applied. Both are converted to strings before reaching the
            // extension calls.
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.Border is { } _b427 ? new System.Collections.Generic.Dictionary<string, (string Val, bool Has)> {
                ["BorderColor"]      = _b427.BorderColor is { } _v428 ? ($"{_v428}", true) : ("", false),
                ["CornerRadius"]     = _b427.CornerRadius is { } _v429 ? ($"{_v429}", true) : ("", false)
            } : new System.Collections.Generic.Dictionary<string, (string Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    // Each extension call sits in its own try/catch, so a failure on the color
                    // does not stop the corner radius from being applied.
                    case "BorderColor": try { mc3.WithStrokeColor(v.Val); } catch {} break;
                    case "CornerRadius": try { mc3.WithCornerRadiusDouble(v.Val); } catch {} break;
                }
            }
        }

        // ‚îÄ‚îÄ BorderWidth sur MainContainer ‚îÄ‚îÄ
        if (MainContainer is ContentView mc4)
        {
            // Unlike the color and radius calls, the stroke thickness call has no try/catch, so an
            // exception here stops ApplyConfiguration from running the blocks that follow.
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.Border is { } _b430 ? new System.Collections.Generic.Dictionary<string, (double Val, bool Has)> {
                ["BorderWidthOrDefault"]     = (_b430.BorderWidthOrDefault, true)
            } : new System.Collections.Generic.Dictionary<string, (double Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "BorderWidthOrDefault": mc4.WithStrokeThickness(v.Val); break;
                }
            }
        }

        // ‚îÄ‚îÄ Width ‚îÄ‚îÄ
        if (MainContainer is ContentView mc5)
        {
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.Border is { } _b431 ? new System.Collections.Generic.Dictionary<string, (double Val, bool Has)> {
                ["WidthOrDefault"]     = (_b431.WidthOrDefault, true)
            } : new System.Collections.Generic.Dictionary<string, (double Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "WidthOrDefault": mc5.WidthRequest = v.Val; break;
                }
            }
        }

        // ‚îÄ‚îÄ VerticalOptions ‚îÄ‚îÄ
        if (MainContainer is ContentView mc6)
        {
            // The vertical placement comes from KioskContext rather than the appearance config; a
            // null orientation gives (default, false) and the alignment is left as it is.
            foreach (var (k, v) in new System.Collections.Generic.Dictionary<string, (Brimera.Objects.EVerticalAlignment Val, bool Has)> {
                ["OverlayVerticalOrientation"]     = viewModel?.KioskContext?.OverlayVerticalOrientation is { } _v432 ? (_v432, true) : (default(Brimera.Objects.EVerticalAlignment), false)
            })
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "OverlayVerticalOrientation": try { mc6.WithVerticalOptions(v.Val); } catch {} break;
                }
            }
        }

        // ‚îÄ‚îÄ MainContainerTitle ‚îÄ‚îÄ
        if (MainContainerTitle is Grid mcT)
        {
            // The title grid receives the same Border width as the main container, which keeps the
            // two the same width whenever Border is present.
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.Border is { } _b433 ? new System.Collections.Generic.Dictionary<string, (double Val, bool Has)> {
                ["WidthOrDefault"]     = (_b433.WidthOrDefault, true)
            } : new System.Collections.Generic.Dictionary<string, (double Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "WidthOrDefault": mcT.WidthRequest = v.Val; break;
                }
            }
        }

        // ‚îÄ‚îÄ BorderColor + CornerRadius sur MainContainerTitle ‚îÄ‚îÄ
        if (MainContainerTitle is Grid mcT2)
        {
            // This block applies the Border color and corner radius to the title grid as well, so
            // it matches the main container's outline.
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.Border is { } _b434 ? new System.Collections.Generic.Dictionary<string, (string Val, bool Has)> {
                ["BorderColor"]      = _b434.BorderColor is { } _v435 ? ($"{_v435}", true) : ("", false),
                ["CornerRadius"]     = _b434.CornerRadius is { } _v436 ? ($"{_v436}", true) : ("", false)
            } : new System.Collections.Generic.Dictionary<string, (string Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "BorderColor": try { mcT2.WithStrokeColor(v.Val); } catch {} break;
                    case "CornerRadius": try { mcT2.WithCornerRadiusDouble(v.Val); } catch {} break;
                }
            }
        }

        // ‚îÄ‚îÄ BorderWidth sur MainContainerTitle ‚îÄ‚îÄ
        if (MainContainerTitle is Grid mcT3)
        {
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.Border is { } _b437 ? new System.Collections.Generic.Dictionary<string, (double Val, bool Has)> {
                ["BorderWidthOrDefault"]     = (_b437.BorderWidthOrDefault, true)
            } : new System.Collections.Generic.Dictionary<string, (double Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "BorderWidthOrDefault": mcT3.WithStrokeThickness(v.Val); break;
                }
            }
        }

        // ‚îÄ‚îÄ OnViewTitleBar ‚îÄ‚îÄ
        if (OnViewTitleBar is KioskTitleBarComponent otb)
        {
                // The title bar's BindingContext becomes the product name itself, not the view
                // model, so bindings inside the title bar resolve against that value.
                otb.BindingContext = viewModel?.ProductName;
                // These two assignments run whenever the title bar exists, whether or not any
                // appearance config is present.
                otb.OnMinimizeAppDebugModeRequested = viewModel.MinimizeOverlayCommand;
                otb.CancelCommand = viewModel.CancelCommand;
            foreach (var (k, v) in new System.Collections.Generic.Dictionary<string, (string Val, bool Has)> {
                // The palette's OnBackground value is used as the title bar's stroke color, and
                // the key name only selects the switch case below; a null Palette skips it.
                ["HeightOrDefault"]     = viewModel?.KioskAppearanceConfig?.General?.Palette is { } _v438 ? ($"{_v438.OnBackground}", true) : ("", false)
            })
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "HeightOrDefault": try { otb.WithStrokeColor(v.Val); } catch {} break;
                }
            }
        }
        if (OnViewTitleBar is KioskTitleBarComponent otb2)
        {
            // Title bar height is taken from the TitleProductName section, not from Border.
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName is { } _b439 ? new System.Collections.Generic.Dictionary<string, (double Val, bool Has)> {
                ["HeightOrDefault"]     = (_b439.HeightOrDefault, true)
            } : new System.Collections.Generic.Dictionary<string, (double Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "HeightOrDefault": otb2.HeightRequest = v.Val; break;
                }
            }
        }

        // ‚îÄ‚îÄ PreviousSelectionsLabel ‚îÄ‚îÄ
        if (PreviousSelectionsLabel is Label pre)
        {
                // The configured label text takes priority, and PreviousSelectionsText is the
                // fallback when the section or its Text is null.
                pre.Text = viewModel?.KioskAppearanceConfig?.ProductSet?.PreviousSelectionsLabel?.Text ?? viewModel?.PreviousSelectionsText;
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.PreviousSelectionsLabel is { } _b440 ? new System.Collections.Generic.Dictionary<string, (double Val, bool Has)> {
                ["HeightOrDefault"]     = (_b440.HeightOrDefault, true)
            } : new System.Collections.Generic.Dictionary<string, (double Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "HeightOrDefault": pre.HeightRequest = v.Val; break;
                }
            }
        }
        if (PreviousSelectionsLabel is Label pre2)
        {
            // When the configured Text is non-null, this writes the same text that was already
            // chosen above; otherwise the fallback text set above remains.
            foreach (var (k, v) in viewModel?.KioskAppearanceConfig?.ProductSet?.PreviousSelectionsLabel is { } _b441 ? new System.Collections.Generic.Dictionary<string, (string Val, bool Has)> {
                ["Text"]     = _b441.Text is { } _v442 ? ($"{_v442}", true) : ("", false)
            } : new System.Collections.Generic.Dictionary<string, (string Val, bool Has)>())
            {
                if (!v.Has) continue;
                switch (k)
                {
                    case "Text": pre2.Text = v.Val; break;
                }
            }
        }

        // ‚îÄ‚îÄ Balises ItemsSource ‚îÄ‚îÄ
        foreach (var (k, v) in new System.Collections.Generic.Dictionary<string, (System.Collections.ObjectModel.ObservableCollection<SelvoLio.ViewModels.KioskSetStepModel> Val, bool Has)> {
            // The steps entry is always flagged present, so the carousel is bound to the view
            // model's Steps collection on every call, including when Steps is null.
            ["Steps"]     = (viewModel.Steps, true)
        })
        {
            if (!v.Has) continue;
            switch (k)
            {
                // Because the collection is observable, later additions or removals in Steps show
                // up in the carousel without calling ApplyConfiguration again.
                case "Steps": try { StepsCarousel.ItemsSource = v.Val; } catch {} break;
            }
        }

        // ‚îÄ‚îÄ Balises Liaisons ‚îÄ‚îÄ
        foreach (var (k, v) in new System.Collections.Generic.Dictionary<string, (CommunityToolkit.Mvvm.Input.IAsyncRelayCommand Val, bool Has)> {
            // This assigns the same CancelCommand already set on the title bar above.
            ["CancelCommand"]     = (viewModel.CancelCommand, true)
        })
        {
            if (!v.Has) continue;
            switch (k)
            {
                // OnViewTitleBar is used here without the type pattern used earlier, and the
                // try/catch absorbs any exception the assignment throws.
                case "CancelCommand": try { OnViewTitleBar.CancelCommand = v.Val; } catch {} break;
            }
        }

    }
    /// <summary>
    /// This is the propertyChanged callback registered on OverlayViewModelProperty, so it runs
    /// after each change of the property's value and gets the old and new values.
    /// </summary>
    private static void OnOverlayViewModelChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // ApplyConfiguration runs only when the new value is a view model of the expected type;
        // setting the property to null or to another type leaves the applied styling as it was.
        if (bindable is KioskSalesOrderDetailSetOverlayView view && newValue is KioskSalesOrderDetailSetOverlayViewModel viewModel)
        {
            view.ApplyConfiguration(viewModel);
        }
    }
}
