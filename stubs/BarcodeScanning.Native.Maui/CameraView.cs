// Stand-in for the BarcodeScanning.Native.Maui package, which no registry here serves. This
// machine has no camera: permission is refused and no barcode is ever detected. Holds only what
// the app calls.
using Microsoft.Maui.Controls;

namespace BarcodeScanning;

public class BarcodeResult
{
    public string DisplayValue { get; set; }
}

public class OnDetectionFinishedEventArg : EventArgs
{
    public IReadOnlyList<BarcodeResult> BarcodeResults { get; init; } = Array.Empty<BarcodeResult>();
}

public class CameraView : View
{
    public static readonly BindableProperty CameraEnabledProperty =
        BindableProperty.Create(nameof(CameraEnabled), typeof(bool), typeof(CameraView), false);

    public bool CameraEnabled
    {
        get => (bool)GetValue(CameraEnabledProperty);
        set => SetValue(CameraEnabledProperty, value);
    }

    public event EventHandler<OnDetectionFinishedEventArg> OnDetectionFinished;
}

public static class Methods
{
    /// <summary>Asks for the camera permission; there is no camera here, so it is never granted.</summary>
    public static Task<bool> AskForRequiredPermissionAsync() => Task.FromResult(false);
}

/// <summary>Named by a <c>using static</c> in PrintSystemConfigWorkFlow, which uses none of its members.</summary>
public static class BarcodeReaderView
{
}
