namespace Brimera.CarreWebComponents.BackOffice.Shell.Resources
{
  /// <summary>Marqueur des clés de texte du cadre du back-office (accueil, tuiles, disponibilité).</summary>
  public sealed class ShellText { }
}
