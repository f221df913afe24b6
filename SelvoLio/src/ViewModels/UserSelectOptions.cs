using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

/// <summary>
/// A record with init-only properties: options are fixed once built, compare by value, and change
/// only through a with-expression.
/// </summary>
public record UserSelectOptions
{
    /// <summary>
    /// Title and Message stay null unless set.
    /// </summary>
    public string Title { get; init; }
    public string Message { get; init; }
    public bool OnlyPlanifiedUsers { get; init; }
    public bool AdminMode { get; init; }
    /// Mode feuille de temps : log sans encaissement, filtre entrée/sortie, multi-quart,
    /// pin obligatoire, confirme et reste ouvert.
    public bool IsTimeSheet { get; init; }
    /// Feuille de temps sur CE kiosque : ne liste que les utilisateurs ayant des
    /// validations sur ce kiosque (UserStationPermission.IsSalesOperator).
    public bool SalesOnly { get; init; }
    public bool KeepOpenOnConfirm { get; init; }
}
