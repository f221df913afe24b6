// Stand-in for the Camera.MAUI package, which no registry here serves. This machine has no
// camera: the view lists none, never raises CamerasLoaded, and takes no photo (null stream).
// Holds only what the app calls.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Camera.MAUI;

public enum CameraPosition
{
    Back,
    Front
}

public enum ImageFormat
{
    JPEG,
    PNG
}

public class CameraInfo
{
    public CameraPosition Position { get; set; }
    public List<Size> AvailableResolutions { get; set; } = new();
}

public class CameraView : View
{
    public event EventHandler CamerasLoaded;

    public List<CameraInfo> Cameras { get; } = new();

    public CameraInfo Camera { get; set; }

    /// <summary>The frame that GetSnapShot took last; null here, as no frame is ever taken.</summary>
    public Stream SnapShotStream { get; private set; }

    public Task StartCameraAsync(Size resolution) => Task.CompletedTask;

    public Task StopCameraAsync() => Task.CompletedTask;

    public Task<Stream> TakePhotoAsync(ImageFormat imageFormat = ImageFormat.JPEG) => Task.FromResult<Stream>(null);

    public void GetSnapShot(ImageFormat imageFormat = ImageFormat.PNG) => SnapShotStream = null;
}
