using System.Text.Json.Serialization;

namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Le sort d'une source de lecture. Trois états : « vide » et « je n'ai
/// pas pu lire » sont deux issues opposées, que le modèle ne doit pas confondre.
/// </summary>
public enum SourceStatus
{
    /// <summary>La lecture a réussi et a rapporté des données.</summary>
    Success,
    /// <summary>La lecture n'a pas pu aboutir ; <see cref="SourceResult{T}.Reason"/> le dit.</summary>
    Unavailable,
    /// <summary>La lecture a réussi, elle ne rapporte rien — un résultat, pas un échec.</summary>
    Empty,
}

/// <summary>
/// Le résultat d'une lecture de source. <see cref="Describe"/> le rend en texte pour
/// le modèle : ce qui a été lu, ou pourquoi rien n'a pu l'être.
/// </summary>
public sealed record SourceResult<T>
{
    /// <summary>
    /// Private so callers go through Success, Empty or Unavailable; JsonConstructor lets
    /// System.Text.Json rebuild it from the three properties.
    /// </summary>
    [JsonConstructor]
    private SourceResult(SourceStatus status, T? data, string? reason)
    {
        // Only Unavailable carries a Reason; Success and Empty always leave it null.
        Status = status;
        // Empty still carries data, typically an empty collection, so callers can iterate without
        // a null check.
        Data = data;
        Reason = reason;
    }

    public SourceStatus Status { get; }

    public T? Data { get; }

    public string? Reason { get; }

    public static SourceResult<T> Success(T data) => new(SourceStatus.Success, data, null);

    public static SourceResult<T> Empty(T data) => new(SourceStatus.Empty, data, null);

    public static SourceResult<T> Unavailable(string reason) => new(SourceStatus.Unavailable, default, reason);

    /// <summary>Le sort de la lecture, en une ligne pour le modèle.</summary>
    public string Describe(string source) => $"Source : {source} — " + Status switch
    {
        SourceStatus.Success => "SUCCÈS.",
        SourceStatus.Empty => "VIDE (lecture réussie sans résultat).",
        _ => $"INDISPONIBLE : {Reason}. Aucun résultat ne peut être déduit.",
    };
}
