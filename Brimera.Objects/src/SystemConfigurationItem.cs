/*
 * Defines a fixed catalogue of configuration entries as public static instances of the class
 * itself, each carrying a code string, a display name, a category value and a global flag. Every
 * construction adds the new instance to a lazily created static list, so the static field
 * initializers fill that registry in declaration order while the type is being initialized.
 * GetByCode scans the registry and returns the first entry whose Code matches exactly, or throws
 * when none does. GetFidelityProgramCodes returns the codes of the eleven numbered fidelity
 * program entries in program order. The registry depends on its backing field having no
 * initializer of its own.
 */
using System;
using System.Collections.Generic;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// Each instance is one configuration entry. The static fields below are the predefined entries
    /// and are also the contents of the registry that GetByCode searches. Code acts as the key, and
    /// the other properties are data stored with it.
    /// </summary>
    public class SystemConfigurationItem
    {
        /// <summary>
        /// Static field initializers run in textual order, so this entry is constructed and
        /// registered first and heads the list that GetByCode walks. Each entry sets its properties
        /// in an object initializer, which runs after the constructor has already added the
        /// instance.
        /// </summary>
        public static SystemConfigurationItem DatabaseIdentity = new SystemConfigurationItem() { Code = "DatabaseIdentity", Name = "IDENTITE DE LA BASE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// Unlike the connection entries on either side of it, this one sets IsGlobalConfiguration
        /// to false. The class stores that flag but never reads it.
        /// </summary>
        public static SystemConfigurationItem RenriLiaHubClientManager = new SystemConfigurationItem() { Code = "RenriLiaHubClientManager", Name = "Contient les data de connexion au hub SignalR", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };
        /// <summary>
        /// ZalneRexManager and RenriLiaPlusManager are global, in contrast with
        /// RenriLiaHubClientManager just above. All three use category None.
        /// </summary>
        public static SystemConfigurationItem ZalneRexManager = new SystemConfigurationItem() { Code = "ZalneRexManager", Name = "Contient les data de connexion à ZalneRex", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem RenriLiaPlusManager = new SystemConfigurationItem() { Code = "RenriLiaPlusManager", Name = "Contient les data de connexion à RenriLia Plus", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem MainViewManager = new SystemConfigurationItem() { Code = "MainViewManager", Name = "Contient le paramétrage de l'écran de démarrage pour le revendeur", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CarreKioskManager = new SystemConfigurationItem() { Code = "CarreKioskManager", Name = "Contient le paramétrage de la borne", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem TimeTrackerManager = new SystemConfigurationItem() { Code = "TimeTrackerManager", Name = "Contient le paramétrage de la pointeuse", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem PadManager = new SystemConfigurationItem() { Code = "PadManager", Name = "Contient le paramétrage des pads", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem ZReport = new SystemConfigurationItem() { Code = "ZReport", Name = "Gère la configuration du Z", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem PricingManager = new SystemConfigurationItem() { Code = "PricingManager", Name = "Gère les prix", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CarreWebApiClientCredentialsManager = new SystemConfigurationItem() { Code = "CarreWebApiClientCredentialsManager", Name = "Infos de compte pour se connecter à l'API Carré POS", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// This entry's category is PreparationScreen rather than None. PreparationPerProduct
        /// further down shares that category, so a category value alone does not pick out a single
        /// entry.
        /// </summary>
        public static SystemConfigurationItem CustomerPreparationScreen = new SystemConfigurationItem() { Code = "CustomerPreparationScreen", Name = "ECRAN APPEL CLIENT", SystemConfiguration = ESystemConfiguration.PreparationScreen, IsGlobalConfiguration = false };
        /// <summary>
        /// The Code here is "Alert", not the field name. GetByCode("AlertManager") therefore
        /// throws, and a lookup by string must pass "Alert"; reading the field directly gives the
        /// same object.
        /// </summary>
        public static SystemConfigurationItem AlertManager = new SystemConfigurationItem() { Code = "Alert", Name = "Gestion des alertes", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };


        public static SystemConfigurationItem CustomRemoteHelper = new SystemConfigurationItem() { Code = "CustomRemoteHelper", Name = "ASSISTANCE A DISTANCE PERSONNALISEE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem PreparationLastStep = new SystemConfigurationItem() { Code = "PreparationLastStep", Name = "ETAPE FINITION", SystemConfiguration = ESystemConfiguration.None , IsGlobalConfiguration =true };
        /// <summary>
        /// This printer entry is not global, whereas the laboratory label and order entries that
        /// follow it all set the flag to true.
        /// </summary>
        public static SystemConfigurationItem LabelPrinter1 = new SystemConfigurationItem() { Code = "LabelPrinter1", Name = "IMPRIMANTE ÉTIQUETTE 1", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };
        public static SystemConfigurationItem FactoryLabel = new SystemConfigurationItem() { Code = "FactoryLabel", Name = "ETIQUETTE LABO", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FactoryCustomerOrderPrinter = new SystemConfigurationItem() { Code = "FactoryCustomerOrderPrinter", Name = "BON COMMANDE LABO", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FactoryProductLabel = new SystemConfigurationItem() { Code = "FactoryProductLabel", Name = "ETIQUETTE PRODUIT", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// From here on, several column-manager entries reuse their code as Name, so for these
        /// entries Name holds nothing beyond the code itself.
        /// </summary>
        public static SystemConfigurationItem ProductStockMovementLineColumnsManager = new SystemConfigurationItem() { Code = "ProductStockMovementLineColumnsManager", Name = "ProductStockMovementLineColumnsManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem LostSalesOrderDetailLineColumnsManager = new SystemConfigurationItem() { Code = "LostSalesOrderDetailLineColumnsManager", Name = "LostSalesOrderDetailLineColumnsManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem InventoryLineColumnsManager = new SystemConfigurationItem() { Code = "InventoryLineColumnsManager", Name = "InventoryLineColumnsManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem InventoryExportLineColumnsManager= new SystemConfigurationItem() { Code = "InventoryExportLineColumnsManager", Name = "InventoryExportLineColumnsManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// CartMachineManager is one of the few entries in this block that has
        /// IsGlobalConfiguration set to false.
        /// </summary>
        public static SystemConfigurationItem CartMachineManager = new SystemConfigurationItem() { Code = "CartMachineManager", Name = "CartMachineManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };
        public static SystemConfigurationItem GiftCardManager = new SystemConfigurationItem() { Code = "GiftCardManager", Name = "GiftCardManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem PlanificationManager = new SystemConfigurationItem() { Code = "PlanificationManager", Name = "PlanificationManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        /// <summary>
        /// PreparationScreenManager is global and in category None. It is a separate entry from
        /// CustomerPreparationScreen, which uses category PreparationScreen.
        /// </summary>
        public static SystemConfigurationItem PreparationScreenManager = new SystemConfigurationItem() { Code = "PreparationScreenManager", Name = "PreparationScreenManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// The two preparation printer screen entries here and MilaNorScreenManager just below are
        /// explicitly non-global, unlike PreparationScreenManager above them.
        /// </summary>
        public static SystemConfigurationItem PreparationPrinterClaimScreenManager= new SystemConfigurationItem() { Code = "PreparationPrinterClaimScreenManager", Name = "PreparationPrinterClaimScreenManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };
        public static SystemConfigurationItem PreparationPrinterOrderScreenManager = new SystemConfigurationItem() { Code = "PreparationPrinterOrderScreenManager", Name = "PreparationPrinterOrderScreenManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };
        public static SystemConfigurationItem MilaNorScreenManager= new SystemConfigurationItem() { Code = "MilaNorScreenManager", Name = "MilaNorScreenManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };
        public static SystemConfigurationItem BookingManager = new SystemConfigurationItem() { Code = "BookingManager", Name = "BookingManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem ReservationManager = new SystemConfigurationItem() { Code = "ReservationManager", Name = "ReservationManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CarreApiManager = new SystemConfigurationItem() { Code = "CarreApiManager", Name = "CarreApiManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem ApaleoManager = new SystemConfigurationItem() { Code = "ApaleoManager", Name = "ApaleoManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true }; 
        public static SystemConfigurationItem CarreFidManager = new SystemConfigurationItem() { Code = "CarreFidManager", Name = "CarreFidManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CentralizerManager = new SystemConfigurationItem() { Code = "CentralizerManager", Name = "CentralizerManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem MailTemplateManager = new SystemConfigurationItem() { Code = "MailTemplateManager", Name = "MailTemplateManager", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true};
        public static SystemConfigurationItem ZenChef = new SystemConfigurationItem() { Code = "ZenChef", Name = "ZenChef", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem WebAppButton = new SystemConfigurationItem() { Code = "WebAppButton", Name = "BOUTON APP WEB", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem MyLemonade = new SystemConfigurationItem() { Code = "MyLemonade", Name = "MyLemonade", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem GeHo = new SystemConfigurationItem() { Code = "GeHo", Name = "GeHo", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// This entry and PostCartStatusDocumentManager below have the same Name but different
        /// Codes. Lookups compare Code only, so they stay two distinct registry entries.
        /// </summary>
        public static SystemConfigurationItem PostOrderStatusDocumentManager= new SystemConfigurationItem() { Code = "PostOrderStatusDocumentManager", Name = "Envoi CartStatusDocument", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        public static SystemConfigurationItem NetRestoManager = new SystemConfigurationItem() { Code = "NetRestoManager", Name = "NetResto", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem NeptingManager= new SystemConfigurationItem() { Code = "NeptingManager", Name = "Nepting", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem PostCartStatusDocumentManager= new SystemConfigurationItem() { Code = "PostCartStatusDocumentManager", Name = "Envoi CartStatusDocument", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        /// <summary>
        /// The stored Code ends with a trailing space, and GetByCode compares strings exactly, so a
        /// lookup must pass the code with that space to find this entry. Its Name is the same as
        /// that of the Map entry further down, which has its own code.
        /// </summary>
        public static SystemConfigurationItem SalesLocationManager = new SystemConfigurationItem() { Code = "SalesLocationManager ", Name = "PLAN DE SALLE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        public static SystemConfigurationItem PostReceiptDocumentManager= new SystemConfigurationItem() { Code = "PostReceiptDocumentManager", Name = "Envoi ReceiptDocument", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        /// <summary>
        /// All the entries from here through AccountingAccountManagerV4 are global and in category
        /// None.
        /// </summary>
        public static SystemConfigurationItem SharedPrintersManager= new SystemConfigurationItem() { Code = "SharedPrintersManager", Name = "IMPRIMANTES PARTAGEES", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem PreparationProfilsManager= new SystemConfigurationItem() { Code = "PreparationProfilsManager", Name = "PROFILS PREPARATIONS", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem WebApiManager = new SystemConfigurationItem() { Code = "WebApiManager", Name = "API WEB", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CloudApiLink = new SystemConfigurationItem() { Code = "CloudApiLink", Name = "LIAISON COMPTE BO", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem WebAppsManager = new SystemConfigurationItem() { Code = "WebAppsManager", Name = "ACCES APPS WEB BRIMERA", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// AccountingAccountManager1 and AccountingAccountManager2 further down share the Name
        /// COMPTABILITE with this entry. The three differ only by Code.
        /// </summary>
        public static SystemConfigurationItem AccountingAccountManagerV4= new SystemConfigurationItem() { Code = "AccountingAccountManagerV4", Name = "COMPTABILITE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        /// <summary>
        /// Every export column entry from here down to SalesDetailLineColumnsManager is global and
        /// in category None. They differ only in code and display name.
        /// </summary>
        public static SystemConfigurationItem CustomerAccountLineColumnsManager = new SystemConfigurationItem() { Code = "CustomerAccountLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT COMPTE CLIENT", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CancelledDetailLineColumnsManager = new SystemConfigurationItem() { Code = "CancelledDetailLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT ANNULATION DES ARTICLES", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem NegativeSalesDetailLineColumnsManager = new SystemConfigurationItem() { Code = "NegativeSalesDetailLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT ARTICLES NEGATIFS", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CancelledCashInSalesOrderLineColumnsManager = new SystemConfigurationItem() { Code = "CancelledCashInSalesOrderLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT ANNULEATIONS REGLEMENTS TICKETS", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CashInSalesOrderLineColumnsManager = new SystemConfigurationItem() { Code = "CashInSalesOrderLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT REGLEMENTS TICKETS", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CashInCashControlLineColumnsManager = new SystemConfigurationItem() { Code = "CashInCashControlLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT ENCAISSEMENTS", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem CashDrawerOutLineColumnsManager = new SystemConfigurationItem() { Code = "CashDrawerOutLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT SORTIES", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem GiftCardOperationLineColumnsManager = new SystemConfigurationItem() { Code = "GiftCardOperationLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT OPERATION CARTE CADEAU", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem SalesHeaderLineColumnsManager = new SystemConfigurationItem() { Code = "SalesHeaderLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT ENTETE TICKET", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem SalesAndCashInLineColumnsManager = new SystemConfigurationItem() { Code = "SalesAndCashInLineColumnsManager", Name = "CONFIGURATION COLONNES DONNEES DE CONTROL", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem SalesDetailLineColumnsManager = new SystemConfigurationItem() { Code = "SalesDetailLineColumnsManager", Name = "CONFIGURATION COLONNES EXPORT VENTES", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem PricingPlanningManager = new SystemConfigurationItem() { Code = "PricingPlanningManager", Name = "CONFIGURATION DU PLANNING PRIX", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// ScoringManager and ScoringManagerV2 are the only entries in category CustomerScore, and
        /// they share the same Name. Only their Code tells them apart.
        /// </summary>
        public static SystemConfigurationItem ScoringManager = new SystemConfigurationItem() { Code = "ScoringManager", Name = "CONFIGURATION DU SCORING", SystemConfiguration = ESystemConfiguration.CustomerScore, IsGlobalConfiguration = true };
        public static SystemConfigurationItem ScoringManagerV2 = new SystemConfigurationItem() { Code = "ScoringManagerV2", Name = "CONFIGURATION DU SCORING", SystemConfiguration = ESystemConfiguration.CustomerScore, IsGlobalConfiguration = true };
        /// <summary>
        /// This entry is explicitly non-global, unlike the global configuration entries around it.
        /// </summary>
        public static SystemConfigurationItem BarDistributionManager = new SystemConfigurationItem() { Code = "BarDistributionManager", Name = "CONFIGURATION CONTROL BOISSON", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };
        public static SystemConfigurationItem BusinessConfigurationData = new SystemConfigurationItem() { Code = "BusinessConfigurationData", Name = "CONFIGURATION BUSINESS", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem DataCollectManager = new SystemConfigurationItem() { Code = "DataCollectManager", Name = "DATA COLLECT", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem BusinessEntityData = new SystemConfigurationItem() { Code = "BusinessEntityData", Name = "DONNEES ETABLISSMENT", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem AccountingAccountColumnsManager = new SystemConfigurationItem() { Code = "AccountingAccountColumnsManager", Name = "COLONNES COMPTABILITE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem SupplierOrderExportOptionsConfigurationStateManager = new SystemConfigurationItem() { Code = "SupplierOrderExportOptionsConfigurationStateManager", Name = "OPTIONS EXPORT COMMANDES FOURNISSEUR", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        public static SystemConfigurationItem AccountingAccountManager1 = new SystemConfigurationItem() { Code = "AccountingAccountManager1", Name = "COMPTABILITE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true};
        public static SystemConfigurationItem AccountingAccountManager2 = new SystemConfigurationItem() { Code = "AccountingAccountManager2", Name = "COMPTABILITE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true};
        /// <summary>
        /// From here on many entries leave out IsGlobalConfiguration, so it keeps the bool default
        /// of false. DefaultSalesType, ReceiptPrinter1 and all the kitchen, bar and prepa printer
        /// entries are non-global for this reason.
        /// </summary>
        public static SystemConfigurationItem DefaultSalesType = new SystemConfigurationItem() { Code = "DefaultSalesType", Name = "TYPE DE VENTE PAR DEFAUT", SystemConfiguration = ESystemConfiguration.None };

        // Printers
        public static SystemConfigurationItem ReceiptPrinter1 = new SystemConfigurationItem() { Code = "ReceiptPrinter1", Name = "TICKET" , SystemConfiguration = ESystemConfiguration.None};
        /// <summary>
        /// This entry sits among the printer entries but is explicitly global, unlike
        /// ReceiptPrinter1 just above.
        /// </summary>
        public static SystemConfigurationItem UserReportManager = new SystemConfigurationItem() { Code = "UserReportManager", Name = "RAPPORT UTILISATEUR", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        /// <summary>
        /// CustomerDisplay1 and DallasSystem1 each have a category to themselves; no other entry
        /// uses CustomerDisplay or DallasSystem.
        /// </summary>
        public static SystemConfigurationItem CustomerDisplay1 = new SystemConfigurationItem() { Code = "CustomerDisplay1", Name = "AFFICHEUR CLIENT", SystemConfiguration = ESystemConfiguration.CustomerDisplay };
        public static SystemConfigurationItem DallasSystem1 = new SystemConfigurationItem() { Code = "DallasSystem1", Name = "SYSTEME DALLAS", SystemConfiguration = ESystemConfiguration.DallasSystem };
        /// <summary>
        /// The printers come in three families of four (kitchen, bar, prepa), numbered 1 to 4. Each
        /// slot is its own code and its own registry entry, so "KitchenPrinter3" and "BarPrinter3"
        /// share nothing but the digit.
        /// </summary>
        public static SystemConfigurationItem KitchenPrinter1 = new SystemConfigurationItem() { Code = "KitchenPrinter1", Name = "CUISINE 1", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem KitchenPrinter2 = new SystemConfigurationItem() { Code = "KitchenPrinter2", Name = "CUISINE 2", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem KitchenPrinter3 = new SystemConfigurationItem() { Code = "KitchenPrinter3", Name = "CUISINE 3", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem KitchenPrinter4 = new SystemConfigurationItem() { Code = "KitchenPrinter4", Name = "CUISINE 4", SystemConfiguration = ESystemConfiguration.None };

        public static SystemConfigurationItem BarPrinter1 = new SystemConfigurationItem() { Code = "BarPrinter1", Name = "BAR 1", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem BarPrinter2 = new SystemConfigurationItem() { Code = "BarPrinter2", Name = "BAR 2", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem BarPrinter3 = new SystemConfigurationItem() { Code = "BarPrinter3", Name = "BAR 3", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem BarPrinter4 = new SystemConfigurationItem() { Code = "BarPrinter4", Name = "BAR 4", SystemConfiguration = ESystemConfiguration.None };

        public static SystemConfigurationItem PrepaPrinter1 = new SystemConfigurationItem() { Code = "PrepaPrinter1", Name = "PREPA 1", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem PrepaPrinter2 = new SystemConfigurationItem() { Code = "PrepaPrinter2", Name = "PREPA 2", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem PrepaPrinter3 = new SystemConfigurationItem() { Code = "PrepaPrinter3", Name = "PREPA 3", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem PrepaPrinter4 = new SystemConfigurationItem() { Code = "PrepaPrinter4", Name = "PREPA 4", SystemConfiguration = ESystemConfiguration.None };

        /// <summary>
        /// Each printer slot has a matching Options entry whose code is the printer code with
        /// Options appended. GetByCode does no suffix handling, so "KitchenPrinter1" and
        /// "KitchenPrinter1Options" are matched independently.
        /// </summary>
        public static SystemConfigurationItem KitchenPrinter1Options = new SystemConfigurationItem() { Code = "KitchenPrinter1Options", Name = "OPTIONS CUISINE 1", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem KitchenPrinter2Options = new SystemConfigurationItem() { Code = "KitchenPrinter2Options", Name = "OPTIONS CUISINE 2", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem KitchenPrinter3Options = new SystemConfigurationItem() { Code = "KitchenPrinter3Options", Name = "OPTIONS CUISINE 3", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem KitchenPrinter4Options = new SystemConfigurationItem() { Code = "KitchenPrinter4Options", Name = "OPTIONS CUISINE 4", SystemConfiguration = ESystemConfiguration.None };

        public static SystemConfigurationItem BarPrinter1Options = new SystemConfigurationItem() { Code = "BarPrinter1Options", Name = "OPTIONS BAR 1", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem BarPrinter2Options = new SystemConfigurationItem() { Code = "BarPrinter2Options", Name = "OPTIONS BAR 2", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem BarPrinter3Options = new SystemConfigurationItem() { Code = "BarPrinter3Options", Name = "OPTIONS BAR 3", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem BarPrinter4Options = new SystemConfigurationItem() { Code = "BarPrinter4Options", Name = "OPTIONS BAR 4", SystemConfiguration = ESystemConfiguration.None };

        public static SystemConfigurationItem PrepaPrinter1Options = new SystemConfigurationItem() { Code = "PrepaPrinter1Options", Name = "OPTIONS PREPA 1", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem PrepaPrinter2Options = new SystemConfigurationItem() { Code = "PrepaPrinter2Options", Name = "OPTIONS PREPA 2", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem PrepaPrinter3Options = new SystemConfigurationItem() { Code = "PrepaPrinter3Options", Name = "OPTIONS PREPA 3", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem PrepaPrinter4Options = new SystemConfigurationItem() { Code = "PrepaPrinter4Options", Name = "OPTIONS PREPA 4", SystemConfiguration = ESystemConfiguration.None };

        /// <summary>
        /// This entry shares the PreparationScreen category with CustomerPreparationScreen. Because
        /// it leaves the flag out, it is non-global.
        /// </summary>
        public static SystemConfigurationItem PreparationPerProduct = new SystemConfigurationItem() { Code = "PreparationPerProduct", Name = "PREPARATION PAR PRODUIT", SystemConfiguration = ESystemConfiguration.PreparationScreen };

        // CashDrawers
        public static SystemConfigurationItem CashDrawer1 = new SystemConfigurationItem() { Code = "CashDrawer1", Name = "TIROIR CAISSE", SystemConfiguration = ESystemConfiguration.CashDrawer };
        /// <summary>
        /// Both cash drawer entries use the CashDrawer category. CashTracer next to them is the
        /// only entry in category CashTracer.
        /// </summary>
        public static SystemConfigurationItem CashDrawer2 = new SystemConfigurationItem() { Code = "CashDrawer2", Name = "TIROIR CAISSE 2", SystemConfiguration = ESystemConfiguration.CashDrawer };
        public static SystemConfigurationItem CashTracer = new SystemConfigurationItem() { Code = "CashTracer", Name = "TRACEUR ENCAISSEMENT", SystemConfiguration = ESystemConfiguration.CashTracer };

        // BarCodeReaders
        public static SystemConfigurationItem BarCodeReader1 = new SystemConfigurationItem() { Code = "BarCodeReader1", Name = "LECTEUR CODE BARRE 1", SystemConfiguration = ESystemConfiguration.BarCodeReader };
        /// <summary>
        /// The four bar code reader codes differ only in their trailing digit, and all use the
        /// BarCodeReader category. None of them sets the global flag, so all four are non-global.
        /// </summary>
        public static SystemConfigurationItem BarCodeReader2 = new SystemConfigurationItem() { Code = "BarCodeReader2", Name = "LECTEUR CODE BARRE 2", SystemConfiguration = ESystemConfiguration.BarCodeReader };
        public static SystemConfigurationItem BarCodeReader3 = new SystemConfigurationItem() { Code = "BarCodeReader3", Name = "LECTEUR CODE BARRE 3", SystemConfiguration = ESystemConfiguration.BarCodeReader };
        public static SystemConfigurationItem BarCodeReader4 = new SystemConfigurationItem() { Code = "BarCodeReader4", Name = "LECTEUR CODE BARRE 4", SystemConfiguration = ESystemConfiguration.BarCodeReader };

        // Tpes
        public static SystemConfigurationItem Tpe1 = new SystemConfigurationItem() { Code = "Tpe1", Name = "TPE", SystemConfiguration = ESystemConfiguration.TpeItf };
        /// <summary>
        /// Tpe1 and TpeManager share both the Name and the TpeItf category, so only the Code
        /// distinguishes them in a lookup.
        /// </summary>
        public static SystemConfigurationItem TpeManager = new SystemConfigurationItem() { Code = "TpeManager", Name = "TPE", SystemConfiguration = ESystemConfiguration.TpeItf}; 

        // Scales
        public static SystemConfigurationItem Balance1 = new SystemConfigurationItem() { Code = "Balance1", Name = "BALANCE", SystemConfiguration = ESystemConfiguration.Balance };
        /// <summary>
        /// ScaleTare shares the Balance category with Balance1. It is marked global, while Balance1
        /// leaves the flag at false.
        /// </summary>
        public static SystemConfigurationItem ScaleTare = new SystemConfigurationItem() { Code = "ScaleTare", Name = "TARES BALANCES", SystemConfiguration = ESystemConfiguration.Balance, IsGlobalConfiguration = true };

        // Network Manager
        public static SystemConfigurationItem ClientServer1 = new SystemConfigurationItem() { Code = "ClientServer1", Name = "RESEAU", SystemConfiguration = ESystemConfiguration.ClientServer };

        // Backup Manager
        public static SystemConfigurationItem FullBackup1 = new SystemConfigurationItem() { Code = "FullBackup1", Name = "SAUVEGARDE INTEGRALE", SystemConfiguration = ESystemConfiguration.None };
        /// <summary>
        /// The backup entries leave IsGlobalConfiguration at false, as do the auto-upgrade and
        /// drive entries that follow them.
        /// </summary>
        public static SystemConfigurationItem IncrementalBackup1 = new SystemConfigurationItem() { Code = "IncrementalBackup1", Name = "SAUVEGARDE INCREMENTALE", SystemConfiguration = ESystemConfiguration.None };
        public static SystemConfigurationItem CloudBackup = new SystemConfigurationItem() { Code = "CloudBackup", Name = "SAUVEGARDE SERVEUR CLOUD", SystemConfiguration = ESystemConfiguration.None };

        // Exe Upgrade Manager
        public static SystemConfigurationItem ExeUpgrade1 = new SystemConfigurationItem() { Code = "ExeUpgrade1", Name = "MISE A JOUR AUTO", SystemConfiguration = ESystemConfiguration.None };

        // VoucherSystems
        public static SystemConfigurationItem StepVoucherSystem1 = new SystemConfigurationItem() { Code = "StepVoucherSystem1", Name = "BON D'ACHAT PAR TRANCHE", SystemConfiguration = ESystemConfiguration.StepVoucherSystem };

        //GDrive
        public static SystemConfigurationItem GDrive1 = new SystemConfigurationItem() { Code = "GDrive1", Name = "GOOGLE DRIVE", SystemConfiguration = ESystemConfiguration.None };

        //SMTP
        public static SystemConfigurationItem SmtpConfig = new SystemConfigurationItem() { Code = "SmtpConfig", Name = "SMTP", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        //Cash Fund
        public static SystemConfigurationItem CashFund = new SystemConfigurationItem() { Code = "CashFund", Name = "FOND DE CAISSE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        //Product Bar Code
        public static SystemConfigurationItem ProductBarCode = new SystemConfigurationItem() { Code = "ProductBarCode", Name = "CODE BARRE PRODUIT", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        //Product Page
        public static SystemConfigurationItem ProductPage = new SystemConfigurationItem() { Code = "ProductPage", Name = "PAGE PRODUIT", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        //CustomerAccountSystem
        public static SystemConfigurationItem CustomerAccountSystem = new SystemConfigurationItem() { Code = "CustomerAccountSystem", Name = "SYSTEME COMPTE CLIENT", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        //PaymentTypeOptions
        public static SystemConfigurationItem PaymentTypeOptions = new SystemConfigurationItem() { Code = "PaymentTypeOptions", Name = "OPTIONS TYPES DE PAIEMENT", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        // GlobalDiscountVoucherSystem
        public static SystemConfigurationItem GlobalDiscountVoucherSystem1 = new SystemConfigurationItem() { Code = "GlobalDiscountVoucherSystem1", Name = "BON REDUCTION LIBRE", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };

        // ProductVoucherSystem
        public static SystemConfigurationItem ProductVoucherSystem = new SystemConfigurationItem() { Code = "ProductVoucherSystem", Name = "COUPON PRODUIT", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };

        // SalesOrderFunctions
        public static SystemConfigurationItem SalesOrderFunctions = new SystemConfigurationItem() { Code = "SalesOrderFunctions", Name = "FONCTIONS COMMANDE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        // FunctionSecurityManager
        public static SystemConfigurationItem FunctionSecurityManager = new SystemConfigurationItem() { Code = "FunctionSecurityManager", Name = "SECURITE DES FONCTIONS", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        /// <summary>
        /// This is the non-global counterpart placed next to the global FunctionSecurityManager.
        /// The two have separate codes, so each is registered and looked up on its own.
        /// </summary>
        public static SystemConfigurationItem LocalFunctionSecurityManager = new SystemConfigurationItem() { Code = "LocalFunctionSecurityManager", Name = "SECURITE LOCALE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };

        // EndOfServiceManager
        public static SystemConfigurationItem EndOfServiceManager = new SystemConfigurationItem() { Code = "EndOfServiceManager", Name = "OPTIONS FIN DE SERVICE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        // Map
        public static SystemConfigurationItem Map = new SystemConfigurationItem() { Code = "Map", Name = "PLAN DE SALLE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = false };

        // Archive Server Manager
        public static SystemConfigurationItem ArchiveServerManager = new SystemConfigurationItem() { Code = "ArchiveServerManager", Name = "PARAMETRES SERVEUR ARCHIVE", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        // SharedWorkingData
        public static SystemConfigurationItem SharedWorkingDataManager = new SystemConfigurationItem() { Code = "SharedWorkingDataManager", Name = "DONNEES DE TRAVAIL PARTAGEES", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        /// <summary>
        /// These three entries are global records in category None. Like every entry, they carry
        /// only data, and their behaviour lives wherever their code is looked up.
        /// </summary>
        public static SystemConfigurationItem SalesTypeOptions = new SystemConfigurationItem() { Code = "SalesTypeOptions", Name = "PARAMETRE GENERAL DES VENTES", SystemConfiguration = ESystemConfiguration.None , IsGlobalConfiguration = true};
        public static SystemConfigurationItem InventoryStateManager = new SystemConfigurationItem() { Code = "InventoryStateManager", Name = "LISTE DES INVENTAIRES", SystemConfiguration = ESystemConfiguration.None , IsGlobalConfiguration = true};
        public static SystemConfigurationItem InstancesStateManager = new SystemConfigurationItem() { Code = "InstancesStateManager" , Name = "LISTE DES INSTANCES", SystemConfiguration= ESystemConfiguration.None , IsGlobalConfiguration = true};

        //fidelity system
        public static SystemConfigurationItem FidelityOptions = new SystemConfigurationItem() { Code = "FidelityOptions", Name = "PARAMETRE FIDELITE", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        /// <summary>
        /// The eleven numbered fidelity programs are all global and in category StepVoucherSystem,
        /// and GetFidelityProgramCodes lists them in order. FidelityOptions just above shares the
        /// category but is not part of that list.
        /// </summary>
        public static SystemConfigurationItem FidelityProgram1 = new SystemConfigurationItem() { Code = "FidelityProgram1", Name = "PROGRAMME FIDELITE 1", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram2 = new SystemConfigurationItem() { Code = "FidelityProgram2", Name = "PROGRAMME FIDELITE 2", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram3 = new SystemConfigurationItem() { Code = "FidelityProgram3", Name = "PROGRAMME FIDELITE 3", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram4 = new SystemConfigurationItem() { Code = "FidelityProgram4", Name = "PROGRAMME FIDELITE 4", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram5 = new SystemConfigurationItem() { Code = "FidelityProgram5", Name = "PROGRAMME FIDELITE 5", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram6 = new SystemConfigurationItem() { Code = "FidelityProgram6", Name = "PROGRAMME FIDELITE 6", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram7 = new SystemConfigurationItem() { Code = "FidelityProgram7", Name = "PROGRAMME FIDELITE 7", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram8 = new SystemConfigurationItem() { Code = "FidelityProgram8", Name = "PROGRAMME FIDELITE 8", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram9 = new SystemConfigurationItem() { Code = "FidelityProgram9", Name = "PROGRAMME FIDELITE 9", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        /// <summary>
        /// To add a twelfth program you need a new field here and a matching line in
        /// GetFidelityProgramCodes. That array is written out by hand and is not derived by
        /// scanning the registry.
        /// </summary>
        public static SystemConfigurationItem FidelityProgram10= new SystemConfigurationItem() { Code = "FidelityProgram10", Name = "PROGRAMME FIDELITE 10", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        public static SystemConfigurationItem FidelityProgram11= new SystemConfigurationItem() { Code = "FidelityProgram11", Name = "PROGRAMME FIDELITE 11", SystemConfiguration = ESystemConfiguration.StepVoucherSystem, IsGlobalConfiguration = true };
        


        /// <summary>
        /// Returns the Code values of the eleven fidelity program fields in program order: element
        /// 0 is "FidelityProgram1" and element 10 is "FidelityProgram11". It reads Code at call
        /// time, so if one of those objects has its Code changed, the new value appears in the
        /// result.
        /// </summary>
        public static string[] GetFidelityProgramCodes()
        {
            // The collection expression targets string[] and builds a new array on every call.
            // Callers can therefore modify the returned array without affecting later calls or the
            // entries themselves.
            return [
                FidelityProgram1.Code
                , FidelityProgram2.Code
                , FidelityProgram3.Code
                , FidelityProgram4.Code
                , FidelityProgram5.Code
                , FidelityProgram6.Code
                , FidelityProgram7.Code
                , FidelityProgram8.Code
                , FidelityProgram9.Code
                , FidelityProgram10.Code
                , FidelityProgram11.Code
                ];
        }

        /// <summary>
        /// This is the only entry in category AdvanceSalesOrder. It is global.
        /// </summary>
        public static SystemConfigurationItem AdvanceSalesOrderConfig = new SystemConfigurationItem() { Code = "AdvanceSalesOrderConfig", Name = "CONFIGURATION DES ACOMPTES", SystemConfiguration=ESystemConfiguration.AdvanceSalesOrder , IsGlobalConfiguration=true };

        //CashAutomate
        public static SystemConfigurationItem CashAutomate1 = new SystemConfigurationItem() { Code = "CashAutomate1", Name = "MONNAYEUR", SystemConfiguration = ESystemConfiguration.CashAutomate };
        /// <summary>
        /// CashAutomate1 above is the only entry in category CashAutomate. The entries from here to
        /// the end of the list return to category None and are all global.
        /// </summary>
        public static SystemConfigurationItem LittleBill = new SystemConfigurationItem() { Code = "LittleBill", Name = "FIDELITE LITTLEBILL", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem ZeroSix = new SystemConfigurationItem() { Code = "ZeroSix", Name = "FIDELITE ZEROSIX", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
        public static SystemConfigurationItem MilaNorServer= new SystemConfigurationItem() { Code = "MilaNorServer", Name = "Contient le paramétrage pour le LABO", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };
    
        public static SystemConfigurationItem KeyboardName = new SystemConfigurationItem() { Code = "KeyboardName", Name = "Contient les noms des claviers", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };


        public static SystemConfigurationItem LevelName = new SystemConfigurationItem() { Code = "LevelName", Name = "Contient les noms des niveaux de suite (AB#560)", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };

        /// <summary>
        /// Both Code and Name are "Ai". Like the other entries at the end of the list, it is global
        /// with category None.
        /// </summary>
        public static SystemConfigurationItem Ai = new SystemConfigurationItem() { Code = "Ai", Name = "Ai", SystemConfiguration = ESystemConfiguration.None, IsGlobalConfiguration = true };


        /// <summary>
        /// This is the backing list for the registry, and it has no initializer. Static
        /// initializers run in textual order, so an initializer here would run after every entry
        /// above had registered itself and replace the filled list with an empty one. Left null,
        /// the list is created by the S_SystemConfigurationItems getter the first time an entry is
        /// constructed.
        /// </summary>
        private static List<SystemConfigurationItem> _S_SystemConfigurationItems;

        /// <summary>
        /// This is the lookup key for GetByCode, compared with ordinal, case-sensitive string
        /// equality. The setter is public, so changing Code on a registered item changes which
        /// string finds that item.
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Display text. Several entries share the same Name, so it cannot serve as a key.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Defaults to false whenever an initializer leaves it out. This class only stores the flag
        /// and never reads it.
        /// </summary>
        public bool IsGlobalConfiguration { get; set; }
        /// <summary>
        /// The category value. Many entries share a category, and most use None.
        /// </summary>
        public ESystemConfiguration SystemConfiguration { get; set; }

        /// <summary>
        /// Every instance registers itself, including any created outside this class, so the
        /// registry also grows with instances made at run time. The static list keeps a reference
        /// to each one.
        /// </summary>
        public SystemConfigurationItem()
        {
            // This runs before the object initializer assigns Code, Name and the other properties,
            // so the item is added while those are still unset. That works because the list holds
            // the object reference and sees the values once the initializer finishes. Registration
            // order equals construction order, which for the static fields is their textual order.
            S_SystemConfigurationItems.Add(this);
        }

        /// <summary>
        /// Private lazy accessor for the registry; every add and every lookup goes through it
        /// rather than through the raw field.
        /// </summary>
        private static List<SystemConfigurationItem> S_SystemConfigurationItems
        {
            get
            {
                // Creates the list on the first call, which happens inside the first entry's
                // constructor during type initialization, and returns that same list on every
                // later call. The getter reads a static field, so when an outside caller reaches
                // it, the runtime has already run all the static field initializers and the
                // registry is complete.
                return _S_SystemConfigurationItems ?? (_S_SystemConfigurationItems = new List<SystemConfigurationItem>());
            }
        }

        /// <summary>
        /// Walks the registry in registration order and returns the first item whose Code equals
        /// the argument exactly. GetByCode("CashDrawer2") returns the CashDrawer2 object, while
        /// GetByCode("cashdrawer2") finds nothing and throws. A null code matches only an instance
        /// whose Code was never set, and no static entry is like that.
        /// </summary>
        public static SystemConfigurationItem GetByCode(string code)
        {
            // This is a linear scan over all registered items. Nothing is cached between calls, so
            // each call repeats the scan, and its cost grows with the number of entries.
            foreach (SystemConfigurationItem item in S_SystemConfigurationItems)
            {
                // Uses ordinal string equality, so case, trailing spaces and accented characters
                // all have to match exactly.
                if (item.Code == code)
                {
                    // The first match wins. If two items ever share a Code, the one constructed
                    // earlier is returned and the later one can never be reached through this
                    // method.
                    return item;
                }
            }

            // Any code not found in the registry ends here. The message does not include the
            // requested code, so callers who want it in logs have to add it themselves, and
            // callers facing unknown codes must catch this exception.
            throw new InvalidOperationException("SystemConfigurationItem Code is invalid.");
        }
    }
}
