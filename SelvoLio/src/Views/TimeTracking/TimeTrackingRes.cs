#pragma warning disable CS1591

namespace SelvoLio.Views.TimeTracking {
    /// <summary>
    ///   Une classe de ressource fortement typée, destinée entre autres à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TimeTrackingRes {
        
        /// <summary>
        /// Created on the first read of ResourceManager and reused for every later lookup in this
        /// class, so the assembly manifest is searched only once.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set. A null culture makes every lookup below use the calling
        /// thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so no instance is needed to read a string.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TimeTrackingRes() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // There is no lock here. Two threads reading this at the same time may each build
                // an instance. The last assignment is kept, and both instances read the same base
                // name from the same assembly.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal this namespace plus the .resx file name as embedded
                    // in the assembly. If the namespace or the file is renamed without updating
                    // this string, the first GetString throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelvoLio.Views.TimeTracking.TimeTrackingRes", typeof(TimeTrackingRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns null until a setter call, which is the normal state.
                return resourceCulture;
            }
            // The field is static, so a value set here applies to every caller of this class for
            // the rest of the process. Other resource classes keep their own culture field and are
            // not affected.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} n’est pas autorisé actuellement..
        /// </summary>
        internal static string ActionNotAllowedFormat {
            // The value holds a {0} placeholder for string.Format. Calling Format with no argument
            // throws FormatException.
            get {
                // Each key string must match a .resx entry exactly, including case. A misspelt or
                // deleted entry makes GetString return null instead of throwing, and the screen
                // shows nothing.
                return ResourceManager.GetString("ActionNotAllowedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter un salarié.
        /// </summary>
        internal static string AddEmployee {
            get {
                return ResourceManager.GetString("AddEmployee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Montant.
        /// </summary>
        internal static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrivée.
        /// </summary>
        internal static string Arrival {
            get {
                return ResourceManager.GetString("Arrival", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pause terminée à {0}.
        /// </summary>
        internal static string BreakEndedFormat {
            get {
                // {0} receives the text shown after "à". For example, "14:30" gives "Pause
                // terminée à 14:30".
                return ResourceManager.GetString("BreakEndedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pause démarrée à {0}.
        /// </summary>
        internal static string BreakStartedFormat {
            get {
                // This takes the same single argument as BreakEndedFormat, and both strings must
                // keep the {0} placeholder.
                return ResourceManager.GetString("BreakStartedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrivée enregistrée ! Bonne journée !.
        /// </summary>
        internal static string CheckInRecordedMessage {
            get {
                return ResourceManager.GetString("CheckInRecordedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Départ enregistré ! Bonne soirée !.
        /// </summary>
        internal static string CheckOutRecordedMessage {
            get {
                return ResourceManager.GetString("CheckOutRecordedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à POINTER MON ARRIVÉE.
        /// </summary>
        internal static string ClockInTitle {
            get {
                return ResourceManager.GetString("ClockInTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à POINTER MON DÉPART.
        /// </summary>
        internal static string ClockOutTitle {
            get {
                return ResourceManager.GetString("ClockOutTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Êtes-vous sûr de vouloir fermer sans imprimer ?
        ///&apos;{0}&apos; ne sera pas enregistré..
        /// </summary>
        internal static string CloseWithoutPrintingFormat {
            // The value spans two lines and wraps {0} in quotes. For example, the argument
            // "Ticket" ends the second line with "'Ticket' ne sera pas enregistré.".
            get {
                return ResourceManager.GetString("CloseWithoutPrintingFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Commentaire.
        /// </summary>
        internal static string CommentLabel {
            get {
                // CommentTicketLabel has the same text but a separate key, so editing one entry
                // leaves the other unchanged.
                return ResourceManager.GetString("CommentLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Saisissez un commentaire.
        /// </summary>
        internal static string CommentPlaceholder {
            get {
                return ResourceManager.GetString("CommentPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Commentaire.
        /// </summary>
        internal static string CommentTicketLabel {
            get {
                return ResourceManager.GetString("CommentTicketLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Voulez-vous vraiment continuer ?.
        /// </summary>
        internal static string ConfirmationTitle {
            get {
                return ResourceManager.GetString("ConfirmationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à connecté.
        /// </summary>
        internal static string ConnectedStatus {
            get {
                return ResourceManager.GetString("ConnectedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à €.
        /// </summary>
        internal static string Currency {
            // The symbol comes from the resource file, not from the culture's number format.
            // Setting Culture changes it only if a satellite .resx gives another value.
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Actuellement en service.
        /// </summary>
        internal static string CurrentlyOnDuty {
            get {
                return ResourceManager.GetString("CurrentlyOnDuty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0}/{1} membre(s) actuellement en service.
        /// </summary>
        internal static string CurrentlyOnDutyWithCheck {
            get {
                // There are two placeholders. Format(value, 3, 5) gives "3/5 membre(s)
                // actuellement en service". Passing only one argument throws FormatException.
                return ResourceManager.GetString("CurrentlyOnDutyWithCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date.
        /// </summary>
        internal static string DateLabel {
            get {
                return ResourceManager.GetString("DateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} - jour {1}.
        /// </summary>
        internal static string DayOfFormat {
            get {
                // There are two placeholders, in order {0} then {1}. Both arguments are required.
                return ResourceManager.GetString("DayOfFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Départ.
        /// </summary>
        internal static string Departure {
            get {
                return ResourceManager.GetString("Departure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous devez redémarrer l&apos;application183; après cette opération (l&apos;application se fermera automatiquement).
        /// </summary>
        internal static string DisconnectConfirmMessage {
            get {
                return ResourceManager.GetString("DisconnectConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à non connecté.
        /// </summary>
        internal static string DisconnectedStatus {
            get {
                return ResourceManager.GetString("DisconnectedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non.
        /// </summary>
        internal static string DisconnectNo {
            get {
                // PauseConfirmNo has the same text under its own key. Each dialog reads only its
                // own entry.
                return ResourceManager.GetString("DisconnectNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Oui.
        /// </summary>
        internal static string DisconnectYes {
            get {
                return ResourceManager.GetString("DisconnectYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Durée.
        /// </summary>
        internal static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Durée effectuée.
        /// </summary>
        internal static string DurationLabel {
            get {
                return ResourceManager.GetString("DurationLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Salarié.
        /// </summary>
        internal static string EmployeeLabel {
            get {
                return ResourceManager.GetString("EmployeeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Êtes-vous bien sûr de vouloir mettre fin à la journée ?.
        /// </summary>
        internal static string EndDayConfirmTitle {
            get {
                return ResourceManager.GetString("EndDayConfirmTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fin de journée :.
        /// </summary>
        internal static string EndLabelColon {
            get {
                return ResourceManager.GetString("EndLabelColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TERMINER LA JOURNÉE.
        /// </summary>
        internal static string EndShiftButton {
            get {
                return ResourceManager.GetString("EndShiftButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fin:  .
        /// </summary>
        internal static string EndTicketLabel {
            get {
                // The two trailing spaces are part of the stored value. Trimming the .resx entry
                // changes the printed text. This is a different key from EndLabelColon.
                return ResourceManager.GetString("EndTicketLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Établissement.
        /// </summary>
        internal static string EstablishmentLabel {
            get {
                return ResourceManager.GetString("EstablishmentLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à EXIT.
        /// </summary>
        internal static string ExitButton {
            get {
                return ResourceManager.GetString("ExitButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fin.
        /// </summary>
        internal static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        internal static string GenericErrorTitle {
            get {
                return ResourceManager.GetString("GenericErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Au revoir {0} !.
        /// </summary>
        internal static string GoodbyeMessage {
            get {
                // {0} is the only placeholder. Format with no argument throws FormatException.
                return ResourceManager.GetString("GoodbyeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à B O N N E   S O I R E E.
        /// </summary>
        internal static string GoodShiftFooter {
            get {
                // The spaces between letters are stored in the value itself. This getter returns
                // it unchanged.
                return ResourceManager.GetString("GoodShiftFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bonjour {0}.
        /// </summary>
        internal static string GreetingFormat {
            get {
                // {0} is the only placeholder, with the same argument rule as GoodbyeMessage.
                return ResourceManager.GetString("GreetingFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;application sera fermée pour des raisons de sécurité. 
        ///Veuillez l&apos;&apos;ouvrir à nouveau et vous m&apos;&apos;authentifier..
        /// </summary>
        internal static string InactivityWarningMessage {
            get {
                // The value contains a line break, so the message shows on two lines wherever line
                // breaks are kept.
                return ResourceManager.GetString("InactivityWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En service.
        /// </summary>
        internal static string InProgress {
            get {
                // OnDutyBadge shows the same text under a separate key. Changing one entry does
                // not change the other.
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les données n&apos;&apos;ont pas pu être chargées..
        /// </summary>
        internal static string LoadDataErrorMessage {
            get {
                return ResourceManager.GetString("LoadDataErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LOGIN.
        /// </summary>
        internal static string LoginButton {
            get {
                return ResourceManager.GetString("LoginButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Authentificaion du fonctionnement par salariés.
        /// </summary>
        internal static string LoginTitle {
            get {
                return ResourceManager.GetString("LoginTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déconnexion salarié.
        /// </summary>
        internal static string MenuLogout {
            get {
                return ResourceManager.GetString("MenuLogout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramètres.
        /// </summary>
        internal static string MenuSettings {
            get {
                return ResourceManager.GetString("MenuSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom.
        /// </summary>
        internal static string Name {
            get {
                // NameLabel has the same text under another key. Each entry must be translated on
                // its own.
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom.
        /// </summary>
        internal static string NameLabel {
            get {
                return ResourceManager.GetString("NameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Personne n&apos;&apos;a enregistré d&apos;arrivée aujourd&apos;hui..
        /// </summary>
        internal static string NoClockInsToday {
            get {
                return ResourceManager.GetString("NoClockInsToday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun jour trouvé pour ce client.
        /// </summary>
        internal static string NoDayFoundError {
            get {
                return ResourceManager.GetString("NoDayFoundError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun historique trouvé dans la base de données.
        /// </summary>
        internal static string NoHistoryFoundError {
            get {
                return ResourceManager.GetString("NoHistoryFoundError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucune journée en cours pour {0}.
        ///.
        /// </summary>
        internal static string NoShiftInProgressFormat {
            get {
                // The value ends with a line break after the period, so any text placed after it
                // starts on a new line.
                return ResourceManager.GetString("NoShiftInProgressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun travail à gérer.
        /// </summary>
        internal static string NoShiftToManage {
            get {
                return ResourceManager.GetString("NoShiftToManage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas de pointage d&apos;arrivée.
        /// </summary>
        internal static string NotClockedInYet {
            get {
                return ResourceManager.GetString("NotClockedInYet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non démarré.
        /// </summary>
        internal static string NotStartedBadge {
            get {
                return ResourceManager.GetString("NotStartedBadge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun salarié n&apos;&apos;a été sélectionné..
        /// </summary>
        internal static string NoUserSelectedError {
            get {
                return ResourceManager.GetString("NoUserSelectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En service.
        /// </summary>
        internal static string OnDutyBadge {
            get {
                return ResourceManager.GetString("OnDutyBadge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mettre votre service en pause?.
        /// </summary>
        internal static string PauseConfirmMessage {
            get {
                return ResourceManager.GetString("PauseConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non.
        /// </summary>
        internal static string PauseConfirmNo {
            get {
                return ResourceManager.GetString("PauseConfirmNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Oui.
        /// </summary>
        internal static string PauseConfirmYes {
            get {
                return ResourceManager.GetString("PauseConfirmYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de créer le PDF.
        /// </summary>
        internal static string PdfCreationError {
            get {
                return ResourceManager.GetString("PdfCreationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à impossible d&apos;ouvrir le PDF.
        /// </summary>
        internal static string PdfOpenError {
            get {
                return ResourceManager.GetString("PdfOpenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous devez prendre une photo.
        /// </summary>
        internal static string PhotoRequiredError {
            get {
                return ResourceManager.GetString("PhotoRequiredError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Imprimer le résumé.
        /// </summary>
        internal static string PrintSummaryButton {
            get {
                return ResourceManager.GetString("PrintSummaryButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous êtes prêt(e) à commencer votre service.
        /// </summary>
        internal static string ReadyToClockIn {
            get {
                return ResourceManager.GetString("ReadyToClockIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réinitialiser.
        /// </summary>
        internal static string ResetSignatureButton {
            get {
                return ResourceManager.GetString("ResetSignatureButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à REPRENDRE LE SERVICE.
        /// </summary>
        internal static string ResumeButton {
            get {
                return ResourceManager.GetString("ResumeButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Confirmez-vous la reprise de votre service?.
        /// </summary>
        internal static string ResumeConfirmMessage {
            get {
                return ResourceManager.GetString("ResumeConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur pendant l&apos;enregistrement du nom de la machine.
        /// </summary>
        internal static string SaveMachineNameErrorMessage {
            get {
                return ResourceManager.GetString("SaveMachineNameErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir un jour à exporter.
        /// </summary>
        internal static string SelectDayToExportTitle {
            get {
                return ResourceManager.GetString("SelectDayToExportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Salariés.
        /// </summary>
        internal static string SelectUserTitle {
            get {
                return ResourceManager.GetString("SelectUserTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Saisissez l&apos;adresse IP du serveur disponible.
        /// </summary>
        internal static string ServerConfigSubtitle {
            get {
                return ResourceManager.GetString("ServerConfigSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configuration du serveur.
        /// </summary>
        internal static string ServerConfigTitle {
            get {
                return ResourceManager.GetString("ServerConfigTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse IP du serveur.
        /// </summary>
        internal static string ServerIpLabel {
            get {
                return ResourceManager.GetString("ServerIpLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Authentificaion par défaut.
        /// </summary>
        internal static string ServerLoginTitle {
            get {
                return ResourceManager.GetString("ServerLoginTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La période pour déjà en cours {0} identifié par {1}..
        /// </summary>
        internal static string ShiftAlreadyInProgressFormat {
            get {
                // There are two placeholders. Both arguments must be passed, or string.Format
                // throws FormatException.
                return ResourceManager.GetString("ShiftAlreadyInProgressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La signature n&apos;&apos;a pas pu être enregistrée : {0}.
        /// </summary>
        internal static string SignatureSaveErrorFormat {
            get {
                // {0} receives the text placed after the colon.
                return ResourceManager.GetString("SignatureSaveErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à COMMENCER MON SERVICE.
        /// </summary>
        internal static string StartButton {
            get {
                return ResourceManager.GetString("StartButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (Authentification {0}s).
        /// </summary>
        internal static string StartButtonCountdownFormat {
            get {
                // For example, 10 gives "(Authentification 10s)". The "s" suffix is part of the
                // value, so the argument should be the number alone.
                return ResourceManager.GetString("StartButtonCountdownFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Début :.
        /// </summary>
        internal static string StartLabelColon {
            get {
                return ResourceManager.GetString("StartLabelColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à COMMENCER LA JOURNÉE.
        /// </summary>
        internal static string StartShiftButton {
            get {
                return ResourceManager.GetString("StartShiftButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Début:  .
        /// </summary>
        internal static string StartTicketLabel {
            get {
                // The two trailing spaces are part of the value. This is a different key from
                // StartLabelColon.
                return ResourceManager.GetString("StartTicketLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à METTRE EN PAUSE MON SERVICE.
        /// </summary>
        internal static string TakeBreakButton {
            get {
                return ResourceManager.GetString("TakeBreakButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prendre une photo pour votre identification.
        /// </summary>
        internal static string TakePhotoTitle {
            get {
                return ResourceManager.GetString("TakePhotoTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à B O N   T R A V A I L.
        /// </summary>
        internal static string ThankYouFooter {
            get {
                // The letter spacing is stored in the value, as in GoodShiftFooter.
                return ResourceManager.GetString("ThankYouFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pointages d&apos;aujourd&apos;hui.
        /// </summary>
        internal static string TodayClockInsTitle {
            get {
                return ResourceManager.GetString("TodayClockInsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Total.
        /// </summary>
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous êtes sur le point de saisir une adresse de serveur non reconnue.
        /// 
        ///L’importation des données peut échouer pour certains modèles d’appareil..
        /// </summary>
        internal static string UnknownIpWarningMessage {
            get {
                // The value holds a blank line between its two sentences.
                return ResourceManager.GetString("UnknownIpWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avertissement!.
        /// </summary>
        internal static string UnknownIpWarningTitle {
            get {
                return ResourceManager.GetString("UnknownIpWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bienvenue {0}!.
        /// </summary>
        internal static string WelcomeMessage {
            get {
                // {0} is the only placeholder.
                return ResourceManager.GetString("WelcomeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Travail.
        /// </summary>
        internal static string WorkTimeLabel {
            get {
                return ResourceManager.GetString("WorkTimeLabel", resourceCulture);
            }
        }
    }
}
#pragma warning restore CS1591
