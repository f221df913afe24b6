namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>La lecture à voix haute des réponses.</summary>
public interface ISpeechSynthesizer
{
    /// <summary>
    /// Prépare la sortie audio avant la première lecture.
    /// </summary>
    Task? PrimeAsync();

    /// <summary>Lit le texte à voix haute.</summary>
    Task SayAsync(string text);

    /// <summary>
    /// Lit le texte à voix haute.
    /// </summary>
    /// <returns><c>false</c> si la lecture n'a pas pu avoir lieu.</returns>
    Task<bool> SpeakAsync(string text);

    /// <summary>Arrête la lecture en cours.</summary>
    Task StopAsync();

    /// <summary>
    /// Émis quand la lecture est achevée.
    /// </summary>
    event Action? Ended;
}
