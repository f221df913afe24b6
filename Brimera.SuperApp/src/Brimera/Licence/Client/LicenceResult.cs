namespace Brimera.Licence.Client
{
    /// <summary>
    /// The licence server's answer to api/Cis/{id}, read from its JSON; an empty answer gives a
    /// result with nothing granted.
    /// </summary>
    public class LicenceResult
    {
    }
}
