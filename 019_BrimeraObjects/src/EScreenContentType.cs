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
}
