/*
 * Holds the closing check of one cash drawer for a single payment type: theoretical (report)
 * amounts, what the user declared or counted, and values derived from the two.
 * GetPartialCashDrawerControlItemFrom fills an instance from a CashInCashControlLine, after which
 * the stored amounts feed read-only results such as UserResult, UserTipResult, UserSalesResult and
 * their text summaries. Derived members keep no state and are recomputed on every read. Each
 * property with a backing field assigns and announces a change only when the new value differs,
 * and several also announce derived members by name; a change to UserValue, for instance,
 * announces eight names.
 */
using System;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    //--V2--
    [DataContract]
    public class CashDrawerControlItem : BaseObject
    {
        /// <summary>
        /// Copies the closing and amount fields of the control line. ClosedDate takes the line's
        /// ArchivedDate, ClosedUserLogin its CreateUserLogin, UserValue its Value and Type its
        /// PaymentType. Members not listed, such as ReportInOutValue, ValueIssued, ValueReceived,
        /// Status and both counts, keep their defaults.
        /// </summary>
        public static CashDrawerControlItem GetPartialCashDrawerControlItemFrom(CashInCashControlLine cashInCashControlLine)
        {
            return new CashDrawerControlItem()
            {
                ArchivedDate = cashInCashControlLine.ArchivedDate,
                CashDrawerCode = cashInCashControlLine.CashDrawerCode,
                ClosedDate = cashInCashControlLine.ArchivedDate,
                ClosedUserLogin = cashInCashControlLine.CreateUserLogin,
                PosMachineName = cashInCashControlLine.CreatePosMachineName,
                OriginalValue = cashInCashControlLine.OriginalValue,
                ReportNumber = cashInCashControlLine.ReportNumber,
                ReportValue = cashInCashControlLine.ReportValue,
                UserValue = cashInCashControlLine.Value,
                ReportTipValue = cashInCashControlLine.ReportTipValue,
                UserTipValue = cashInCashControlLine.UserTipValue,
                ReportExcessValue = cashInCashControlLine.ReportExcessValue,
                UserExcessValue = cashInCashControlLine.UserExcessValue,
                Type = cashInCashControlLine.PaymentType
            };
        }

        /// <summary>
        /// Backing fields for the properties that compare before assigning, so no notification is
        /// raised when a value is set to what it already holds.
        /// </summary>
        private decimal _ReportInOutValue;
        private decimal? _UserInOutValue;
        private decimal? _ReportTipValue;
        private decimal? _UserTipValue;
        private decimal? _ReportExcessValue;
        private decimal? _UserExcessValue;
        private decimal _OriginalValue;
        private decimal _ReportValue;
        private decimal _ValueIssued;
        private decimal _ValueReceived;
        private bool _IsCommitmentType;
        private decimal? _DisplayedReportValue;
        private decimal? _UserValue;
        private string _Comment;
        private int? _UserCount;
        private int _ReportCount;

        //--V2--
        public string GetUniqueId()
        {
            // Joins report number, drawer code and type with commas, e.g. "Z12,CD01,ESP"; a null
            // part gives an empty segment.
            return string.Format("{0},{1},{2}", ReportNumber, CashDrawerCode, Type);
        }

        [DataMember]
        public string CashDrawerCode { get; set; }
        [DataMember]
        public string ReportNumber { get; set; }

        [DataMember]
        public string Type { get; set; }

        //--V2--
        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public bool IsSyncCopy { get; set; }

        //Valeur théorique en entrée / sortie de caisse
        public decimal ReportInOutValue
        {
            // Carries no [DataMember], so a data-contract serializer leaves this value and
            // UserInOutValue out; ReportCashDrawerValueToCheck adds it to the expected drawer
            // content.
            get { return _ReportInOutValue; }
            set
            {
                if (_ReportInOutValue != value)
                {
                    _ReportInOutValue = value;
                    NotifyPropertyChanged("ReportInOutValue");
                    NotifyPropertyChanged("UserResult");
                }
            }
        }

        //Valeur déclarée par l'utilisateur en entrée / sortie de caisse
        public decimal? UserInOutValue
        {
            get { return _UserInOutValue; }
            set
            {
                if (_UserInOutValue != value)
                {
                    _UserInOutValue = value;
                    NotifyPropertyChanged("UserInOutValue");
                    NotifyPropertyChanged("UserResult");
                }
            }
        }

        // Pourboire théorique
        [DataMember]
        public decimal? ReportTipValue
        {
            get { return _ReportTipValue; }
            set
            {
                if (_ReportTipValue != value)
                {
                    _ReportTipValue = value;
                    NotifyPropertyChanged("ReportTipValue");
                    NotifyPropertyChanged("UserTipResult");
                }
            }
        }

        // Pourboire déclaré par l'utilisateur lors de la clôture
        [DataMember]
        public decimal? UserTipValue
        {
            get { return _UserTipValue; }
            set
            {
                // The declared tip also moves the sales figures, since declared sales are
                // UserValue minus this tip, hence the three extra names announced after
                // UserTipResult.
                if (_UserTipValue != value)
                {
                    _UserTipValue = value;
                    NotifyPropertyChanged("UserTipValue");
                    NotifyPropertyChanged("UserTipResult");
                    NotifyPropertyChanged("UserSalesAndTipInfo");
                    NotifyPropertyChanged("UserSalesResult");
                    NotifyPropertyChanged("HasUserSalesAndTipGap");
                }
            }
        }

        // Écart du pourboire, non renseigné tant que l'utilisateur n'a pas déclaré le pourboire
        public decimal? UserTipResult
        {
            // Declared tip minus theoretical tip, a missing theoretical tip counting as 0:
            // declared 7 against 5 gives +2, declared 3 against none gives +3.
            get { return UserTipValue == null ? null : (UserTipValue - (ReportTipValue ?? 0)); }
        }

        // Excédent théorique
        [DataMember]
        public decimal? ReportExcessValue
        {
            get { return _ReportExcessValue; }
            set
            {
                if (_ReportExcessValue != value)
                {
                    _ReportExcessValue = value;
                    NotifyPropertyChanged("ReportExcessValue");
                    NotifyPropertyChanged("UserExcessResult");
                }
            }
        }

        // Excédent compté par l'utilisateur
        [DataMember]
        public decimal? UserExcessValue
        {
            get { return _UserExcessValue; }
            set
            {
                if (_UserExcessValue != value)
                {
                    _UserExcessValue = value;
                    NotifyPropertyChanged("UserExcessValue");
                    NotifyPropertyChanged("UserExcessResult");
                }
            }
        }

        // Écart de l'excédent, non renseigné tant que l'utilisateur n'a pas déclaré l'excédent
        public decimal? UserExcessResult
        {
            // Same rule as UserTipResult: declared 12 against a missing theoretical excess gives
            // +12.
            get { return UserExcessValue == null ? null : (UserExcessValue - (ReportExcessValue ?? 0)); }
        }

        // Pourboire théorique, non renseigné s'il est nul
        public string ReportTipInfo
        {
            // The null-coalescing test is true only for a present, non-zero tip, so .Value is read
            // only when a value exists; a tip of 0 gives no text.
            get { return (ReportTipValue ?? 0) != 0 ? string.Format("POURBOIRE {0}", SystemConfig.FormatAmount(ReportTipValue.Value)) : null; }
        }

        // Excédent théorique, non renseigné s'il est nul
        public string ReportExcessInfo
        {
            // Same test as ReportTipInfo, applied to the theoretical excess.
            get { return (ReportExcessValue ?? 0) != 0 ? string.Format("EXCÉDENT {0}", SystemConfig.FormatAmount(ReportExcessValue.Value)) : null; }
        }

        // Ligne « Théorique/Déclaré/Écart » du pourboire ; cachée tant qu'il n'y a ni théorique ni déclaration
        public string TipControlLine
        {
            get { return FormatControlLine("Pourboire", ReportTipValue, UserTipValue); }
        }

        // Même ligne pour l'excédent
        public string ExcessControlLine
        {
            get { return FormatControlLine("Excédent", ReportExcessValue, UserExcessValue); }
        }

        private static string FormatControlLine(string label, decimal? report, decimal? user)
        {
            // Both values missing or zero hide the line, including a declaration of exactly 0 when
            // there is no theoretical value.
            if ((report ?? 0) == 0 && (user ?? 0) == 0)
            {
                return null;
            }
            decimal reportValue = report ?? 0;
            // With a theoretical value but no declaration the line says "non déclaré"; otherwise
            // report 5 and user 7 give "Pourboire : théo 5.00 décl. 7.00 écart +2.00", the decimal
            // separator following the current culture. The three-section format prints + for
            // positive gaps, - for negative ones and no sign for zero.
            if (user == null)
            {
                return string.Format("{0} : théo {1:0.00} non déclaré", label, reportValue);
            }
            return string.Format("{0} : théo {1:0.00} décl. {2:0.00} écart {3:+0.00;-0.00;0.00}",
                label, reportValue, user.Value, user.Value - reportValue);
        }

        // Ventes déclarées (UserValue - UserTipValue) avec leur écart, suivies du pourboire et de son écart ;
        // non renseigné tant que le pourboire n'est pas déclaré
        public string UserSalesAndTipInfo
        {
            get
            {
                if (UserTipValue == null)
                {
                    return null;
                }
                // UserTipResult cannot be null here because UserTipValue is set, and the tip gap
                // is appended only when it is non-zero.
                string tipInfo = string.Format("POURBOIRE {0}", SystemConfig.FormatAmount(UserTipValue.Value));
                if (UserTipResult != 0)
                {
                    tipInfo += string.Format(" (écart {0:+0.00;-0.00;0.00})", UserTipResult);
                }
                if (UserValue == null)
                {
                    return tipInfo;
                }
                // With UserValue 120, UserTipValue 10, ReportValue 115 and ReportTipValue 5 this
                // gives "VENTES" for 110 with gap 0.00, then a second line "+ POURBOIRE" for 10
                // with gap +5.00. The sales gap is always printed, and the non-breaking space
                // keeps "écart" with its figure.
                return string.Format("VENTES {0} (écart\u00A0{1:+0.00;-0.00;0.00})\n+ {2}",
                    SystemConfig.FormatAmount(UserValue.Value - UserTipValue.Value), UserSalesResult, tipInfo);
            }
        }

        // Écart des ventes déclarées (sans le pourboire), attendu = ReportValue - ReportTipValue
        public decimal? UserSalesResult
        {
            get
            {
                if (UserValue == null || UserTipValue == null)
                {
                    return null;
                }
                decimal user = UserValue.Value - UserTipValue.Value;
                // A missing theoretical tip counts as 0, so the expected sales are then the whole
                // ReportValue.
                return user - (ReportValue - (ReportTipValue ?? 0));
            }
        }

        // Écart de ventes ou écart de pourboire
        public bool HasUserSalesAndTipGap
        {
            // Missing results count as no gap, so nothing is flagged until the tip is declared,
            // because both results need UserTipValue.
            get { return (UserSalesResult ?? 0) != 0 || (UserTipResult ?? 0) != 0; }
        }

        public bool HasUserExcessGap
        {
            // False until an excess is declared and it differs from the theoretical one.
            get { return (UserExcessResult ?? 0) != 0; }
        }

        public string UserExcessInfo
        {
            // Null until an excess is declared; unlike the tip summary, the gap is printed even
            // when it is 0.00.
            get { return UserExcessValue == null ? null : string.Format("EXCÉDENT {0} (écart {1:+0.00;-0.00;0.00})",
                SystemConfig.FormatAmount(UserExcessValue.Value), UserExcessResult); }
        }

        //--V2--
        //Date de la dernière modification de la ligne, utilisée notamment pour ne conserver que les données les
        //plus récentes en cas de synchronisation
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        //Valeur connue avant l'ouverture de la caisse
        [DataMember]
        public decimal OriginalValue
        {
            get { return _OriginalValue; }
            set
            {
                if (_OriginalValue != value)
                {
                    _OriginalValue = value;
                    NotifyPropertyChanged("OriginalValue");
                    NotifyPropertyChanged("UserResult");
                }
            }
        }

        //Valeur théorique
        [DataMember]
        public decimal ReportValue
        {
            get { return _ReportValue; }
            set
            {
                if (_ReportValue != value)
                {
                    _ReportValue = value;
                    NotifyPropertyChanged("ReportValue");
                    NotifyPropertyChanged("UserResult");
                }
            }
        }

        //Valeur émise selon la colonne Emis
        [DataMember]
        public decimal ValueIssued
        {
            get { return _ValueIssued; }
            set
            {
                if (_ValueIssued != value)
                {
                    _ValueIssued = value;
                    NotifyPropertyChanged("ValueIssued");
                    NotifyPropertyChanged("SoldeValue");
                }
            }
        }

        //Valeur reçue selon la colonne Reçu
        [DataMember]
        public decimal ValueReceived
        {
            get { return _ValueReceived; }
            set
            {
                if (_ValueReceived != value)
                {
                    _ValueReceived = value;
                    NotifyPropertyChanged("ValueReceived");
                    NotifyPropertyChanged("SoldeValue");
                }
            }
        }

        [DataMember]
        public bool IsCommitmentType
        {
            get { return _IsCommitmentType; }
            set
            {
                if (_IsCommitmentType != value)
                {
                    _IsCommitmentType = value;
                    NotifyPropertyChanged("IsCommitmentType");
                }
            }
        }

        public decimal SoldeValue
        {
            // Issued minus received: issued 80 and received 30 give 50. Having no setter, it is
            // announced by the ValueIssued and ValueReceived setters.
            get { return ValueIssued - ValueReceived; }
        }

        //Valeur théorique affichée
        public decimal? DisplayedReportValue
        {
            get { return _DisplayedReportValue; }
            set
            {
                if (_DisplayedReportValue != value)
                {
                    _DisplayedReportValue = value;
                    NotifyPropertyChanged("DisplayedReportValue");
                }
            }
        }

        //Écart entre la valeur déclarée par l'utilisateur et la valeur théorique attendue
        public decimal? UserResult
        {
            // Null until the user declares; declared 95 against a theoretical 100 gives -5.
            get { return UserValue == null ? null : UserValue - ReportValue; }
        }

        public bool HasOriginalValue
        {
            // An original value of exactly 0 counts as absent.
            get { return OriginalValue != 0; }
        }

        public bool HasReportValue
        {
            // Needs both a non-zero count and a non-zero amount; an item from
            // GetPartialCashDrawerControlItemFrom keeps ReportCount at 0 and so reports false
            // whatever its ReportValue.
            get { return ReportCount != 0 && ReportValue != 0; }
        }

        /// <summary>
        /// True whenever the expected drawer content computed below is non-zero, whatever its sign.
        /// </summary>
        public bool HasReportCashDrawerValueToCheck => ReportCashDrawerValueToCheck != 0;

        //Valeur en caisse déclarée par l'utilisateur
        [DataMember]
        public decimal? UserValue
        {
            get { return _UserValue; }
            set
            {
                if (_UserValue != value)
                {
                    _UserValue = value;
                    NotifyPropertyChanged("UserValue");
                    NotifyPropertyChanged("UserResult");
                    NotifyPropertyChanged("UserCashDrawerValue");
                    NotifyPropertyChanged("UserCashDrawerValueInfo");
                    NotifyPropertyChanged("UserValueInfo");
                    NotifyPropertyChanged("UserSalesResult");
                    NotifyPropertyChanged("UserSalesAndTipInfo");
                    NotifyPropertyChanged("HasUserSalesAndTipGap");
                }
            }
        }

        //Montant présent dans la caisse : valeur d'origine + comptage (UserValue)
        public decimal UserCashDrawerValue
        {
            // An undeclared count reads as 0, so the total then equals OriginalValue.
            get { return (UserValue ?? 0) + OriginalValue; }
            // Only the counted part is stored: with OriginalValue 50, assigning 250 sets UserValue
            // to 200 and raises UserValue's notifications.
            set { UserValue = value - OriginalValue; }
        }

        //Même valeur mais avec les opérations correspondant à une perte ou un excédent
        public string UserValueInfo
        {
            get
            {
                // Null until declared. For type PERTE the sign is flipped and the word follows the
                // sign: UserValue 15 shows "PERTE" with -15 formatted, UserValue -15 shows
                // "EXCEDENT +" with 15. A value of 0, and every other type, shows the plain
                // amount.
                if (UserValue == null)
                {
                    return null;
                }
                else if (Type == "PERTE" && UserValue > 0)
                {
                    return string.Format("PERTE {0}", SystemConfig.FormatAmount(-UserValue.Value));
                }
                else if (Type == "PERTE" && UserValue < 0)
                {
                    return string.Format("EXCEDENT + {0}", SystemConfig.FormatAmount(-UserValue.Value));
                }
                else
                {
                    return SystemConfig.FormatAmount(UserValue.Value);
                }
            }
        }

        //Valeur dans la caisse (valeur d'origine + comptage)
        public string UserCashDrawerValueInfo
        {
            get
            {
                // Same choice as UserValueInfo, still decided by the sign of UserValue alone, but
                // the amount is the negated drawer total: under PERTE, OriginalValue 50 and
                // UserValue 15 give -65. The excess label here is "EXCD +".
                if (UserValue == null)
                {
                    return null;
                }
                else if (Type == "PERTE" && UserValue > 0)
                {
                    return string.Format("PERTE {0}", SystemConfig.FormatAmount(-UserCashDrawerValue));
                }
                else if (Type == "PERTE" && UserValue < 0)
                {
                    return string.Format("EXCD +{0}", SystemConfig.FormatAmount(-UserCashDrawerValue));
                }
                else
                {
                    return SystemConfig.FormatAmount(UserCashDrawerValue);
                }
            }
        }

        //Valeur théorique présente dans la caisse
        public decimal ReportCashDrawerValueToCheck
        {
            // Theoretical amount plus opening amount plus theoretical in/out: ReportValue 100,
            // OriginalValue 50 and ReportInOutValue -20 give 130.
            get { return ReportValue + (OriginalValue + ReportInOutValue); }
        }

        [DataMember]
        public string Comment
        {
            get { return _Comment; }
            set
            {
                if (_Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged("Comment");
                }
            }
        }

        //Couleurs de texte et d'arrière-plan de la ligne
        [DataMember]
        public string ForeColor { get; set; }

        [DataMember]
        public string BackColor { get; set; }

        [DataMember]
        public int? UserCount
        {
            get { return _UserCount; }
            set
            {
                if (_UserCount != value)
                {
                    _UserCount = value;
                    NotifyPropertyChanged("UserCount");
                }
            }
        }

        [DataMember]
        public int ReportCount
        {
            get { return _ReportCount; }
            set
            {
                if (_ReportCount != value)
                {
                    _ReportCount = value;
                    NotifyPropertyChanged("ReportCount");
                }
            }
        }

        public override string ToString()
        {
            // Null when there is no comment, so only commented lines produce text: type, comment,
            // then declared minus theoretical, which prints empty while UserValue is null.
            return (string.IsNullOrWhiteSpace(Comment) ? null : string.Format("{0} : {1} : {2}", Type, Comment, (UserValue - ReportValue)));
        }

        //Poste et date de clôture de la caisse
        [DataMember]
        public string PosMachineName { get; set; }
        [DataMember]
        public DateTime? ClosedDate { get; set; }
        [DataMember]
        public string ClosedUserLogin { get; set; }
        [DataMember]
        public DateTime? ArchivedDate { get; set; }
        [DataMember]
        public int ErrorCode { get; set; }
        [DataMember]
        public bool IsUserCashControl { get; set; }

        // Libellé du type pour l'affichage
        public string PaymentTypeLabel { get { return PaymentType.GetPaymentTypeLabel(Type); } }

        /// <summary>
        /// Static and readonly, so one shared value that cannot be reassigned at run time.
        /// </summary>
        public static readonly string FilePrefix = "CCI_";
    }
}
