namespace SelvoLio;

/// <summary>
/// Paramètres d'affichage des dialogues de l'application.
/// </summary>
public static class AppDialogPreferences
{
  /// <summary>Délai (en millisecondes) laissé à la sélection avant de poursuivre.</summary>
  public const int SelectionSettleDelayMs = 150;

  /// <summary>
  /// Où ancrer le dialog.
  /// </summary>
  public static Microsoft.Maui.Controls.LayoutOptions DialogVerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
}
