namespace Brimera.CarreWebComponents.BackOffice.Accounts.Resources
{
  /// <summary>Marqueur des clés de texte de la zone comptes clients.</summary>
  public sealed class AccountsText { }
}
