namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>Comment un champ de la fiche client s'affiche et se contrôle.</summary>
public enum CustomerFieldKind
{
    Text,
    Email,
}
