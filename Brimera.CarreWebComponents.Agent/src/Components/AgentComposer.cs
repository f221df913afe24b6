namespace Brimera.CarreWebComponents.Agent.Components;

// Le bouton d'envoi ne s'affiche que hors mode voix, hors écoute, et quand un
// texte a été saisi.
public static class AgentComposer
   {
   /// <summary>
   /// A term that is only spaces counts as empty and hides the button.
   /// </summary>
   public static bool ShowSend(string term, bool voiceMode, bool listening)
      => !voiceMode && !listening && !string.IsNullOrWhiteSpace(term);
   }
