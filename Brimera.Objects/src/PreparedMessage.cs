/*
 * Defines a serializable prepared message and groups of fixed seed data for it. The message is an
 * editable text with a name, category, type and modification stamp. Each nested class covers one
 * kind of reason or comment and holds a COUNT, ten initial texts, ten Guids and a CATEGORY string.
 * Within a group the Guids share their leading block and differ only in the final digit, which
 * equals their index in ALL_ID. Message, Category and Name raise change notification through
 * BaseObject only when the value actually changes, while the id, date, login and Type setters
 * store silently.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;


namespace Brimera.Objects
	{
    #region PreparedMessage 

    [DataContract]
    public class PreparedMessage : BaseObject
    {
        #region Static member and constructor

        /// <summary>
        /// Static readonly, not a data member, so under the DataContract it is never part of a
        /// serialized message, and the same holds for every static field in the nested classes.
        /// </summary>
        public static readonly string FilePrefix = "PPM_";
        /// <summary>
        /// Its text equals the entry at index 4 of ALL_INIT_MESSAGE in both
        /// NegativeSalesOrderReasonId and CancelSalesOrderReasonId, so editing either side breaks
        /// that equality.
        /// </summary>
        public static readonly string OtherReasons = "AUTRES";
        /// <summary>
        /// Singular form, distinct from OtherReasons; none of the seed arrays in this file contains
        /// this exact text.
        /// </summary>
        public static readonly string OtherReason = "AUTRE";

        /// <summary>
        /// The undo reason is this text followed by a suffix, so a StartsWith test on this value
        /// also matches the undo reason, while an equality test tells them apart.
        /// </summary>
        public static readonly string TransferLimToSPReason = "TRANSFERT LIMO VERS TABLE";
        public static readonly string TransferLimToTableUndoReason = "TRANSFERT LIMO VERS TABLE NON ABOUTI";

        /// <summary>
        /// COUNT, ALL_INIT_MESSAGE and ALL_ID are three separate literals, and the code does not
        /// derive one from another. To keep ten texts lined up with ten ids in the same order, all
        /// three have to be edited together. The same layout repeats in every group below.
        /// </summary>
        public class ProofNameId 
        {
            public static readonly int COUNT = 10;
            /// <summary>
            /// Only indices 0 and 1 carry text; the remaining eight slots hold "-" as a filler so
            /// the array still has COUNT entries.
            /// </summary>
            public static readonly string[] ALL_INIT_MESSAGE = {"REPAS COMPLET", "FORMULE COMPLETE", "-", "-", "-", "-", "-", "-", "-", "-"};
            /// <summary>
            /// Each id is parsed from a fixed string, so the value is the same on every run and
            /// machine; from ID0 to ID9 only the last digit changes.
            /// </summary>
            public static readonly Guid ID0  = new Guid("02000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("02000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("02000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("02000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("02000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("02000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("02000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("02000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("02000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("02000000-0000-0000-0000-000000000009");
            /// <summary>
            /// ALL_ID[i] is IDi. Static field initializers run in textual order, so this array sees
            /// the ten ids already set because it is declared after them. Moved above them, it
            /// would capture Guid.Empty ten times.
            /// </summary>
            public static readonly Guid[] ALL_ID = {ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9};
            /// <summary>
            /// Group label kept as a plain static string; no other member of this class refers to
            /// it.
            /// </summary>
            public static readonly string CATEGORY = "JUSTIFICATIF";
            
        }
        
        /// <summary>
        /// Same shape as ProofNameId but with its own leading Guid block, so its ids cannot collide
        /// with another group's. Here too only indices 0 and 1 hold real text.
        /// </summary>
        public class FreeReasonId
        { 
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"OFFERT PERSONNEL", "OFFERT CLIENT", "-", "-", "-", "-", "-", "-", "-", "-"};
            public static readonly Guid ID0  = new Guid("06000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("06000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("06000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("06000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("06000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("06000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("06000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("06000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("06000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("06000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = {ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9};
            public static readonly string CATEGORY = "OFFERT";
        }
        /// <summary>
        /// Five named texts at indices 0 to 4, then five fillers. ID4 therefore lines up with the
        /// catch-all text that OtherReasons also holds, and the text at index 3 reappears in
        /// CashBookItemOutCategoryId.
        /// </summary>
        public class NegativeSalesOrderReasonId 
        {         
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = { "REPRISE MARCHANDISE", "ERREUR D'ENCAISSEMENT", "OFFERT", "REMBOURSEMENT", "AUTRES", "-", "-", "-", "-", "-" };
            public static readonly Guid ID0  = new Guid("07000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("07000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("07000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("07000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("07000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("07000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("07000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("07000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("07000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("07000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = { ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9 };
            public static readonly string CATEGORY = "ANNULATION";
        }
        /// <summary>
        /// Mirrors NegativeSalesOrderReasonId in shape: five texts, then five fillers, with the
        /// same catch-all text at index 4. Its Guid block and CATEGORY are its own, so the two
        /// groups share a text but never an id.
        /// </summary>
        public class CancelSalesOrderReasonId 
        {

            
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"TEST", "ERREUR DE SAISIE", "FORMATION", "ABANDON CLIENT", "AUTRES", "-", "-", "-", "-", "-"};
            public static readonly Guid ID0  = new Guid("08000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("08000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("08000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("08000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("08000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("08000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("08000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("08000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("08000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("08000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = {ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9};
            public static readonly string CATEGORY = "ABANDON";
        }
        /// <summary>
        /// Two texts at indices 0 and 1, then eight fillers. ID2 to ID9 still exist, so every group
        /// exposes ten ids however many texts are filled in.
        /// </summary>
        public class EndOfServiceCommentId 
        {
            
            
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"IL MANQUE DE L'ARGENT", "IL Y A DE L'EXCEDENT", "-", "-", "-", "-", "-", "-", "-", "-"};
            public static readonly Guid ID0  = new Guid("09000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("09000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("09000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("09000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("09000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("09000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("09000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("09000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("09000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("09000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = { ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9 };
            public static readonly string CATEGORY = "FIN DE SERVICE";
        }

        /// <summary>
        /// Five texts, then five fillers. The text at index 3 equals index 3 of
        /// NegativeSalesOrderReasonId. Because the Guid blocks differ, matching by id keeps the two
        /// apart where matching by text would not.
        /// </summary>
        public class CashBookItemOutCategoryId 
        {
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"ACHAT FOURNISSEUR","AVANCE SALAIRE","REMISE", "REMBOURSEMENT", "DEPOT FOURNISSEUR", "-", "-", "-", "-", "-"};
            public static readonly Guid ID0  = new Guid("10000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("10000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("10000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("10000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("10000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("10000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("10000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("10000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("10000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("10000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = { ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9 };
            public static readonly string CATEGORY = "CASH BOOK SORTANT";
        }
        
        
        /// <summary>
        /// Three texts, then seven fillers. The text at index 1 also sits at index 0 of
        /// MovementStockInId, so the text alone does not identify the group; the Guid does.
        /// </summary>
        public class CashBookItemInCategoryId 
        {
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"RETOUR SORTIE", "ACHAT", "APPORT", "-", "-", "-", "-", "-", "-", "-"};
            public static readonly Guid ID0  = new Guid("11000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("11000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("11000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("11000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("11000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("11000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("11000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("11000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("11000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("11000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = { ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9 };
            public static readonly string CATEGORY = "CASH BOOK ENTRANT";
        }

        /// <summary>
        /// Three texts, then seven fillers, in its own Guid block like every other group.
        /// </summary>
        public class MovementStockOutId 
        {
	        public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"PRET", "RETOUR FOURNISSEUR", "VENTE", "-", "-", "-", "-", "-", "-", "-"};
            public static readonly Guid ID0  = new Guid("15000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("15000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("15000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("15000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("15000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("15000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("15000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("15000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("15000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("15000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = { ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9 };
            public static readonly string CATEGORY = "ARTICLE STOCK SORTANT";
        }
        /// <summary>
        /// Five texts, then five fillers; its first text is shared with CashBookItemInCategoryId at
        /// index 1.
        /// </summary>
        public class MovementStockInId 
        {
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"ACHAT", "PRODUCTION", "RETOUR PRET", "RECAVE", "EXCEDENT", "-", "-", "-", "-", "-"};
            public static readonly Guid ID0  = new Guid("16000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("16000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("16000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("16000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("16000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("16000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("16000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("16000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("16000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("16000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = { ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9 };
            public static readonly string CATEGORY = "ARTICLE STOCK ENTRANT";
        }
        
        /// <summary>
        /// The fullest group, with nine texts and one filler at index 9. A tenth real text can
        /// replace that last "-"; going beyond ten means growing COUNT, ALL_INIT_MESSAGE and ALL_ID
        /// together.
        /// </summary>
        public class LostSalesOrderReasonId 
        {
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"CLIENT PARTI SANS PAYER", "CONSO PERSO", "INVENDU", "BOUCHONNE", "PERIME", "CASSE", "VIN AU VERRE", "VENTE FRACTIONNEE", "FONCTIONNEMENT", "-"};
            public static readonly Guid ID0  = new Guid("17000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("17000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("17000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("17000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("17000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("17000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("17000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("17000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("17000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("17000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = { ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9 };
            public static readonly string CATEGORY = "PERTE";
        }
        
        /// <summary>
        /// The sparsest group: one text at index 0 and nine fillers.
        /// </summary>
        public class DiscountReasonId 
        {
            public static readonly int COUNT = 10;
            public static readonly string[] ALL_INIT_MESSAGE = {"SOLDE", "-", "-", "-", "-", "-", "-", "-", "-", "-"};
            public static readonly Guid ID0  = new Guid("18000000-0000-0000-0000-000000000000");
            public static readonly Guid ID1  = new Guid("18000000-0000-0000-0000-000000000001");
            public static readonly Guid ID2  = new Guid("18000000-0000-0000-0000-000000000002");
            public static readonly Guid ID3  = new Guid("18000000-0000-0000-0000-000000000003");
            public static readonly Guid ID4  = new Guid("18000000-0000-0000-0000-000000000004");
            public static readonly Guid ID5  = new Guid("18000000-0000-0000-0000-000000000005");
            public static readonly Guid ID6  = new Guid("18000000-0000-0000-0000-000000000006");
            public static readonly Guid ID7  = new Guid("18000000-0000-0000-0000-000000000007");
            public static readonly Guid ID8  = new Guid("18000000-0000-0000-0000-000000000008");
            public static readonly Guid ID9  = new Guid("18000000-0000-0000-0000-000000000009");
            public static readonly Guid[] ALL_ID = { ID0, ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9 };
            public static readonly string CATEGORY = "REMISE";
        }
        
        #endregion

        #region Member variables
        /// <summary>
        /// Backing fields for the properties below. Until set, they hold their type defaults:
        /// Guid.Empty, DateTime.MinValue and null.
        /// </summary>
        Guid _PreparedMessageId;
        DateTime _xModifiedDate;
        string _ModifiedUserLogin;
        string _Message;
        string _Category;
        string _Name;
        #endregion
        #region Constructor

        /// <summary>
        /// Leaves every field at its default, so a new instance has Guid.Empty as its id until
        /// PreparedMessageId is assigned.
        /// </summary>
        public PreparedMessage()
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Stored without a change check or notification, unlike Message, Category and Name.
        /// </summary>
        [DataMember]
        public Guid PreparedMessageId 
        {
            get { return _PreparedMessageId; }
            set 
            {
                _PreparedMessageId = value;
            }
        }
       
        /// <summary>
        /// Also stored silently. Nothing in this class updates it when Message, Category or Name
        /// change, so the stamp moves only when a caller sets it.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate 
        {
            get { return _xModifiedDate; }
            set 
            {
                _xModifiedDate = value;
            }
        }
       
        /// <summary>
        /// Like xModifiedDate, set only by callers, with no notification.
        /// </summary>
        [DataMember]
        public string ModifiedUserLogin 
        {
            get { return _ModifiedUserLogin; }
            set 
            {
                _ModifiedUserLogin = value;
            }
        }
       
        [DataMember]
        public string Message
        {
            get { return _Message; }
            set 
            {
                // String != compares text, so assigning an equal string from another instance
                // raises nothing. Assigning null over a non-null value, or the reverse, counts as
                // a change and notifies.
                if(_Message != value)
                {
                    _Message = value;
                    NotifyPropertyChanged("Message");
                }
            }
        }
       
        [DataMember]
        public string Category
        {
            get { return _Category; }
            set 
            {
                // Same change-check pattern as Message. The name passed is a literal, so renaming
                // the property means updating this string too.
                if(_Category != value)
                {
                    _Category = value;
                    NotifyPropertyChanged("Category");
                }
            }
        }
       
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set 
            {
                // Same pattern again. An identical Name is ignored, so listeners see one
                // notification per real change.
                if(_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        
        /// <summary>
        /// Auto-property with no change check; a change to Type alone is not signalled through
        /// NotifyPropertyChanged.
        /// </summary>
        [DataMember]
        public EPreparedMessageType Type { get; set; }
       
        #endregion
    }
    #endregion
}
