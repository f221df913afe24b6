namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Taille d'une tuile du tableau de bord.</summary>
public enum StatsTileSize
{
    Small,
    Wide,
    Large,
}

/// <summary>Famille d'une tuile du tableau de bord.</summary>
public enum StatsBoardFamily
{
    Sales,
    Splits,
    Operations,
    Management,
    Anomalies,
    Losts,
}

/// <summary>Disposition du tableau de bord.</summary>
public enum StatsBoardMode
{
    Simple,
}

/// <summary>Comment une fenêtre de statistiques a été lue.</summary>
public enum StatsReadStatus
{
    /// <summary>Lue et à jour.</summary>
    Ready,
    /// <summary>Toutes les données de la fenêtre sont présentes.</summary>
    Available,
    /// <summary>Des données manquent pour une partie de la fenêtre.</summary>
    Missing,
    /// <summary>Des données sont là mais antérieures à la fin de la fenêtre.</summary>
    Stale,
    /// <summary>Des données lues sont invalides.</summary>
    InvalidSnapshot,
    /// <summary>Aucune source n'est configurée.</summary>
    NotConfigured,
    /// <summary>La source n'a pas répondu.</summary>
    Unavailable,
}

/// <summary>Nature d'une figure : elle décide de son format et de son unité.</summary>
public enum StatsFigureKind
{
    Money,
    Count,
    Percent,
    Minutes,
}

/// <summary>À quoi une période choisie est comparée.</summary>
public enum StatsComparison
{
    None,
    Previous,
    LastYear,
}

/// <summary>Unité de la période lue : un mois, une année, ou des dates libres.</summary>
public enum StatsPeriodUnit
{
    Month,
    Year,
    Range,
}

/// <summary>
/// Une figure du tableau de bord sur ses trois fenêtres : la période, la précédente et la même l'an passé.
/// </summary>
public sealed record StatsFigure(string Label, decimal? Value, decimal? Previous, decimal? LastYear,
    StatsFigureKind Kind, bool UpIsGood, string? Icon = null)
{
    /// <summary>Précision sous le libellé (part du total, "N/A").</summary>
    public string? Detail { get; init; }

    /// <summary>Couleur de la pastille du libellé.</summary>
    public string? Color { get; init; }

    /// <summary>Intitulé du groupe de figures qui partagent un même total.</summary>
    public string? Group { get; init; }

    /// <summary>Un montant signé : ses écarts se montrent en valeur, pas en variation.</summary>
    public bool Signed { get; init; }

    /// <summary>La figure a au moins une fenêtre de comparaison.</summary>
    public bool Compared => Previous.HasValue || LastYear.HasValue;

    public decimal? VersusPrevious => Versus(Previous);

    public decimal? VersusLastYear => Versus(LastYear);

    public decimal? DifferencePrevious => Value - Previous;

    public decimal? DifferenceLastYear => Value - LastYear;

    private decimal? Versus(decimal? reference) =>
        Value is { } value && reference is { } other ? StatsMath.Variation(value, other) : null;

    /// <summary>
    /// Pour un montant signé : vrai quand la valeur est plus proche de zéro que la référence, faux
    /// quand elle s'en éloigne, nul quand l'une manque ou qu'elles sont à égale distance.
    /// </summary>
    public static bool? Closer(decimal? value, decimal? reference) =>
        value is { } v && reference is { } r && Math.Abs(v) != Math.Abs(r) ? Math.Abs(v) < Math.Abs(r) : null;
}
