// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: where a media
// element takes its media from. Holds only what the app calls.
namespace CommunityToolkit.Maui.Views;

public abstract class MediaSource
{
    public static MediaSource FromFile(string path) => new FileMediaSource { Path = path };

    public static MediaSource FromUri(Uri uri) => new UriMediaSource { Uri = uri };
}

public class FileMediaSource : MediaSource
{
    public string Path { get; init; }
}

public class UriMediaSource : MediaSource
{
    public Uri Uri { get; init; }
}
