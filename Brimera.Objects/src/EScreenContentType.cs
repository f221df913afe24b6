namespace Brimera.Objects;

/// <summary>
/// The default value 0 is Image.
/// </summary>
public enum EScreenContentType
{
    Image = 0,
    Video = 1,
    Url = 2,
    Carrousel = 3,
    /// <summary>Nothing shown.</summary>
    Blank = 4,
    // Names the back office's customer display settings give.
    Picture = Image,
    CarouselFolder = Carrousel,
}
