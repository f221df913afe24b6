/*
 * Builds the diagnostics page in code. The constructor loads the XAML, adds color resources, then
 * replaces the page content with a scrolling stack of buttons and caption/value rows. Each button
 * command and value label is bound by property name only, with no source. Those bindings resolve
 * once the view model becomes the BindingContext in the last step.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Diagnostics;
using System.Runtime;

namespace SelvoLio.Views;

public partial class DeviceDiagnosticsView : ContentPage
{
    /// <summary>
    /// Holds the same instance that is assigned to BindingContext.
    /// </summary>
    DeviceDiagnosticsViewModel ViewModel;

    public DeviceDiagnosticsView(DeviceDiagnosticsViewModel viewModel)
    {
        InitializeComponent();
        AddDiagnosticsResources();
        // Setting Content replaces whatever content InitializeComponent set from the XAML.
        Content = BuildDiagnosticsContent();
        // The bindings made earlier use bare paths, so they resolve against this BindingContext,
        // which child views inherit.
        this.BindingContext = ViewModel = viewModel;
    }

    void AddDiagnosticsResources()
    {
        // Indexer assignment overwrites any same-named key already in the page's resources.
        // Color.FromArgb parses hex strings, and eight-digit ones such as ShadowColor carry the
        // alpha byte first.
        Resources["Gray200"] = Color.FromArgb("#C8C8C8");
        Resources["Gray600"] = Color.FromArgb("#404040");
        Resources["Gray500"] = Color.FromArgb("#6E6E6E");
        Resources["Gray400"] = Color.FromArgb("#919191");
        Resources["Gray100"] = Color.FromArgb("#E1E1E1");
        Resources["Gray900"] = Color.FromArgb("#212121");
        Resources["Gray300"] = Color.FromArgb("#ACACAC");
        Resources["White"] = Colors.White;
        Resources["Black"] = Colors.Black;
        Resources["Gray950"] = Color.FromArgb("#141414");
        Resources["ShadowColor"] = Color.FromArgb("#40000000");
        Resources["PageBackground"] = Color.FromArgb("#F8F8F8");
    }

    View BuildDiagnosticsContent()
    {
        var backButton = new Button { Text = "Back" };
        // nameof yields just the property name, for example "GoBackwardCommand", which serves as
        // the binding path.
        backButton.SetBinding(Button.CommandProperty, nameof(DeviceDiagnosticsViewModel.GoBackwardCommand));

        var refreshButton = new Button { Text = "Refresh" };
        refreshButton.SetBinding(Button.CommandProperty, nameof(DeviceDiagnosticsViewModel.RefreshCommand));

        var collectButton = new Button { Text = "Collect garbage" };
        collectButton.SetBinding(Button.CommandProperty, nameof(DeviceDiagnosticsViewModel.CollectGarbageCommand));

        var webViewHint = new Label();
        webViewHint.SetBinding(Label.TextProperty, nameof(DeviceDiagnosticsViewModel.WebViewHint));

        var layout = new VerticalStackLayout { Spacing = 8, Padding = 16 };
        layout.Add(new HorizontalStackLayout { Spacing = 8, Children = { backButton, refreshButton } });
        layout.Add(CreateValueRow("CPU", nameof(DeviceDiagnosticsViewModel.Cpu)));
        layout.Add(CreateValueRow("Device total memory", nameof(DeviceDiagnosticsViewModel.DeviceTotalMemory)));
        layout.Add(CreateValueRow("Device used memory", nameof(DeviceDiagnosticsViewModel.DeviceUsedMemory)));
        layout.Add(CreateValueRow("Device available memory", nameof(DeviceDiagnosticsViewModel.DeviceAvailableMemory)));
        layout.Add(CreateValueRow("Process memory", nameof(DeviceDiagnosticsViewModel.ProcessMemory)));
        layout.Add(CreateValueRow("Peak process memory", nameof(DeviceDiagnosticsViewModel.PeakProcessMemoryText)));
        layout.Add(CreateValueRow("Managed heap", nameof(DeviceDiagnosticsViewModel.ManagedHeap)));
        layout.Add(CreateValueRow("WebView memory", nameof(DeviceDiagnosticsViewModel.WebViewMemory)));
        // The hint label has no caption and sits directly under the WebView memory row.
        layout.Add(webViewHint);
        layout.Add(collectButton);
        layout.Add(CreateValueRow("Last garbage collection", nameof(DeviceDiagnosticsViewModel.LastGarbageCollection)));

        // The ScrollView lets the stack grow taller than the screen.
        return new ScrollView { Content = layout };
    }

    /// <summary>
    /// For ("CPU", "Cpu"), the row shows a fixed "CPU" label beside a label bound to the inherited
    /// context's Cpu property.
    /// </summary>
    static View CreateValueRow(string caption, string path)
    {
        var value = new Label();
        value.SetBinding(Label.TextProperty, path);
        return new HorizontalStackLayout
        {
            Spacing = 8,
            Children = { new Label { Text = caption }, value }
        };
    }
}
