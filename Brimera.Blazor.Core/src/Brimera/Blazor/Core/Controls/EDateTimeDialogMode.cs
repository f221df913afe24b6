namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Ce que le <see cref="TouchDateTimeDialog"/> fait choisir.
/// </summary>
public enum EDateTimeDialogMode
{
    /// <summary>Une date.</summary>
    Date,

    /// <summary>Une heure.</summary>
    Time,

    /// <summary>Une date, puis une heure.</summary>
    DateAndTime
}
