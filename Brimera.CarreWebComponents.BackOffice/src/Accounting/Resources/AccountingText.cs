namespace Brimera.CarreWebComponents.BackOffice.Accounting.Resources
{
  /// <summary>Marqueur des clés de texte de la zone comptabilité.</summary>
  public sealed class AccountingText { }
}
