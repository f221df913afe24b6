using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Rapport d'un report de caisse (CashDrawer).
    /// </summary>
    [DataContract]
    public class CashDrawerReportResult : BaseObject
    {
        private CashDrawerReport _CashDrawerReport;

        #region CashDrawerControlItem (V2)

        /// <summary>
        /// Nombre d'encaissements.
        /// </summary>
        [DataMember]
        public int SalesOrderCount { get; set; }

        /// <summary>
        /// Renvoi le commentaire global généré depuis les commentaires des items du contrôle.
        /// </summary>
        public string GetClosingComment()
        {
            // Null items give an empty string; only items with a non-empty comment appear, one per
            // line, rendered with ToString.
            return string.Join("\n", (CashDrawerControlItems ?? new CashDrawerControlItem[0]).Where(cci => !string.IsNullOrEmpty(cci.Comment)).Select(cci => cci.ToString()));
        }

        /// <summary>
        /// Nb total de guests sur les encaissements (Débits).
        /// </summary>
        [DataMember]
        public int SalesOrderGuestCount { get; set; }

        /// <summary>
        /// Total des encaissements (Débits) TTC.
        /// </summary>
        [DataMember]
        public decimal SalesOrdersTotalDueWithTax { get; set; }

        /// <summary>
        /// Total des encaissements (Débits).
        /// </summary>
        [DataMember]
        public decimal SalesOrdersTotalDue { get; set; }

        /// <summary>
        /// Total tax exclusive.
        /// </summary>
        [DataMember]
        public decimal SalesOrdersTotalExcludingTax { get; set; }

        /// <summary>
        /// Total taxes.
        /// </summary>
        [DataMember]
        public decimal SalesOrdersTotalTaxAmount { get; set; }

        /// <summary>
        /// Total des encaissements (Crédits).
        /// </summary>
        [DataMember]
        public decimal SalesOrdersTotalPaymentReceived { get; set; }

        /// <summary>
        /// Total des encaissements déposés en comptes (Crédits).
        /// </summary>
        [DataMember]
        public decimal SalesOrdersTotalOnAccount { get; set; }

        /// <summary>
        /// Somme de la colonne comptatge utilisateur.
        /// </summary>
        public decimal TotalUserValue
        {
            // Sums counted values of declared items only; a null UserValue adds nothing and
            // account or commitment items are skipped.
            get
            {
                decimal total = 0;
                if (CashDrawerControlItems != null)
                {
                    foreach (CashDrawerControlItem line in CashDrawerControlItems)
                    {
                        if (!IsNotDeclared(line))
                        {
                            if (line.UserValue.HasValue)
                                total += line.UserValue.Value;
                        }
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Somme de la colonne comptatge utilisateur sauf le PERTE
        /// </summary>
        public decimal TotalUserValueExceptEcart
        {
            get
            {
                decimal total = 0;
                if (CashDrawerControlItems != null)
                {
                    foreach (CashDrawerControlItem line in CashDrawerControlItems)
                    {
                        if (!IsNotDeclared(line))
                        {
                            if (line.UserValue.HasValue)
                            {
                                // Same as TotalUserValue but leaves out items of type "PERTE"; the
                                // type match is exact.
                                if (line.Type != "PERTE")
                                    total += line.UserValue.Value;
                            }
                        }
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Somme de la colonne TIP.
        /// </summary>
        public decimal TotalReportTipValue
        {
            get
            {
                if (CashDrawerControlItems == null)
                    return decimal.Zero;

                // Unlike the value totals, the tip and excess sums include undeclared items, and a
                // null amount counts as zero.
                return CashDrawerControlItems.Sum(cci => cci.ReportTipValue.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Somme de la colonne TIP.
        /// </summary>
        public decimal TotalUserTipValue
        {
            get
            {
                if (CashDrawerControlItems == null)
                    return decimal.Zero;

                return CashDrawerControlItems.Sum(cci => cci.UserTipValue.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Somme de la colonne Diff Caisse Caisse.
        /// </summary>
        public decimal TotalReportExcessValue
        {
            get
            {
                if (CashDrawerControlItems == null)
                    return decimal.Zero;

                return CashDrawerControlItems.Sum(cci => cci.ReportExcessValue.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Somme de la colonne Diff Caisse Comptage.
        /// </summary>
        public decimal TotalUserExcessValue
        {
            get
            {
                if (CashDrawerControlItems == null)
                    return decimal.Zero;

                return CashDrawerControlItems.Sum(cci => cci.UserExcessValue.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Somme de la colonne à déclarer.
        /// </summary>
        public decimal TotalOriginalValue
        {
            get
            {
                // Sums OriginalValue of every item, with no declared-type filter.
                decimal total = 0;
                if (CashDrawerControlItems != null)
                {
                    foreach (CashDrawerControlItem line in CashDrawerControlItems)
                    {
                        total += line.OriginalValue;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Vrai si type tracé dans la trésorerie.
        /// </summary>
        public static bool IsCommitment(CashDrawerControlItem cci)
        {
            // An item is a commitment when its payment type has the Debt accounting type.
            return PaymentType.GetAccountingType(cci.Type) == EPaymentAccountingType.Debt;
        }

        /// <summary>
        /// Vrai si type d'item à ne pas déclarer (encaissement compte ou commitment).
        /// </summary>
        public static bool IsNotDeclared(CashDrawerControlItem cci)
        {
            // Commitments and account payment types are kept out of the register and count totals.
            return IsCommitment(cci) || PaymentType.IsAccountType(cci.Type);
        }

        /// <summary>
        /// Somme de la colonne CAISSE.
        /// </summary>
        public decimal TotalReportValue
        {
            get
            {
                decimal total = 0;
                if (CashDrawerControlItems != null)
                {
                    foreach (CashDrawerControlItem line in CashDrawerControlItems)
                    {
                        if (!IsNotDeclared(line))
                            total += line.ReportValue;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Total du recoup des comptages de tresore.
        /// </summary>
        public decimal TotalTresorieSoldeValue
        {
            // Only commitment items contribute their SoldeValue here.
            get
            {
                decimal total = 0;
                if (CashDrawerControlItems != null)
                {
                    foreach (CashDrawerControlItem line in CashDrawerControlItems)
                    {
                        if (IsCommitment(line))
                            total += line.SoldeValue;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Vrai si au moins un commitment renseigné.
        /// </summary>
        public bool HasTresorieData
        {
            get
            {
                if (CashDrawerControlItems == null)
                    return false;

                foreach (CashDrawerControlItem line in CashDrawerControlItems)
                {
                    if (IsCommitment(line))
                    {
                        // A commitment counts as data only when something was issued or received;
                        // a nonzero balance alone does not.
                        if (line.ValueIssued != decimal.Zero || line.ValueReceived != decimal.Zero)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Retourne la liste de lignes d'infos de trésorerie.
        /// </summary>
        public CashDrawerTreasuryLine[] TreasuryLines
        {
            // Builds the treasury report lines; with null items it returns an empty array.
            get
            {
                var list = new List<CashDrawerTreasuryLine>();
                if (CashDrawerControlItems == null)
                    return list.ToArray();

                // Commitments are listed in Type order, each block starting with its balance line
                // followed by received then issued.
                foreach (var cci in CashDrawerControlItems.Where(IsCommitment).OrderBy(c => c.Type))
                {
                    if (cci.ValueIssued != decimal.Zero || cci.ValueReceived != decimal.Zero)
                    {
                        // Default abbreviations and labels; gift cards and advances replace them
                        // with their own wording.
                        var l = cci.Type;
                        var s = "E";
                        var v = "D";
                        var i = "EMIS";
                        var u = "DEDUIT";
                        if (cci.Type == "CARTE KDO")
                        {
                            s = "C";
                            v = "U";
                            i = "CREEE";
                            u = "UTILISEE";
                        }
                        else if (cci.Type == "AVANCE")
                        {
                            s = "P";
                            v = "D";
                            i = "PERCUE";
                            u = "DEDUITE";
                        }

                        // Balance label names the two letters of the movement, e.g. "SOLDE AVANCE
                        // (P - D)".
                        list.Add(new CashDrawerTreasuryLine
                        {
                            Label = "SOLDE " + l + " (" + s + " - " + v + ")",
                            Amount = cci.SoldeValue,
                            IsBalance = true
                        });
                        if (cci.ValueReceived != decimal.Zero)
                        {
                            list.Add(new CashDrawerTreasuryLine
                            {
                                Label = l + " " + u + " (" + v + ")",
                                Amount = cci.ValueReceived
                            });
                        }
                        if (cci.ValueIssued != decimal.Zero)
                        {
                            list.Add(new CashDrawerTreasuryLine
                            {
                                Label = l + " " + i + " (" + s + ")",
                                Amount = cci.ValueIssued
                            });
                        }
                    }
                }

                // The customer account line is the first item of type "CL"; further "CL" items are
                // ignored.
                CashDrawerControlItem itemCompteClient = CashDrawerControlItems.FirstOrDefault(c => c.Type == "CL");
                if (itemCompteClient != null)
                {
                    if (itemCompteClient.ValueIssued != decimal.Zero || itemCompteClient.ValueReceived != decimal.Zero)
                    {
                        // The balance is shown negated, so a SoldeValue of -50 prints as 50.
                        list.Add(new CashDrawerTreasuryLine
                        {
                            Label = "SOLDE COMPTES CLIENTS (M - R)",
                            Amount = -itemCompteClient.SoldeValue,
                            IsBalance = true
                        });
                        if (itemCompteClient.ValueReceived != decimal.Zero)
                        {
                            // For the customer account, ValueReceived appears as put on account
                            // (M) and ValueIssued as payments received (R).
                            list.Add(new CashDrawerTreasuryLine
                            {
                                Label = "MIS EN COMPTE (M)",
                                Amount = itemCompteClient.ValueReceived
                            });
                        }
                        if (itemCompteClient.ValueIssued != decimal.Zero)
                        {
                            list.Add(new CashDrawerTreasuryLine
                            {
                                Label = "REGLEMENTS RECUS (R)",
                                Amount = itemCompteClient.ValueIssued
                            });
                        }
                    }
                }

                return list.ToArray();
            }
        }
        #endregion

        #region TaxLines (V2)

        /// <summary>
        /// Liste des lignes 'TVA'.
        /// </summary>
        [DataMember]
        public TaxLine[] TaxLines { get; set; }
        #endregion

        #region CashDrawerReport

        /// <summary>
        /// CashDrawerReport (Fermeture POS ou Caisse de la fermeture)
        /// </summary>
        [DataMember]
        public CashDrawerReport CashDrawerReport
        {
            get
            {
                return _CashDrawerReport;
            }
            set
            {
                if (!ReferenceEquals(_CashDrawerReport, value))
                {
                    _CashDrawerReport = value;
                    NotifyPropertyChanged("CashDrawerReport");
                }
            }
        }
        #endregion

        #region CashDrawerControlItem (V3)

        /// <summary>
        /// Nouvelle table des écritures comptables pour une Fermeture Caisse.
        /// </summary>
        [DataMember]
        public CashDrawerControlItem[] CashDrawerControlItems { get; set; }

        /// <summary>
        /// Différence entre comptage PV et comptage caissier (prend en compte colonnes comptage 'Valeur' uniquement).
        /// </summary>
        public decimal ReportAndUserValuesBalance
        {
            get
            {
                // Positive when more was counted than recorded, e.g. 105 counted against 100
                // recorded gives 5.
                return TotalUserValue - TotalReportValue;
            }
        }

        /// <summary>
        /// Vrai si champs 'Diff Caisse' et 'Diff Comptage' sont O.
        /// </summary>
        public bool IsCashDrawerChecked
        {
            get
            {
                // Without items the drawer is never considered checked.
                if (CashDrawerControlItems == null)
                    return false;

                decimal total = 0;
                decimal totalReport = 0;
                foreach (CashDrawerControlItem line in CashDrawerControlItems)
                {
                    if (IsNotDeclared(line))
                        continue;

                    total += line.UserValue.GetValueOrDefault();
                    totalReport += line.ReportValue;
                }

                // Both totals are compared as strings rounded to two decimals, so 10.004 and 10.00
                // are equal while the other comparisons treat them as different.
                return totalReport.ToString("0.00") == total.ToString("0.00");
            }
        }

        /// <summary>
        /// Y a t'il un excédent de caisse.
        /// </summary>
        public bool HasCashExcedent
        {
            // Strict comparison on unrounded totals, unlike IsCashDrawerChecked.
            get
            {
                return TotalReportValue < TotalUserValue;
            }
        }

        /// <summary>
        /// Y a t'il un manque de caisse.
        /// </summary>
        public bool IsCashMissing
        {
            get
            {
                return TotalReportValue > TotalUserValue;
            }
        }

        /// <summary>
        /// Vrai si les totaux de la colonne CAISSE et de la colonne COMPTAGE Espèces/CB/Chèque/Montant_Personnalisé sont égaux.
        /// </summary>
        public bool IsReportAndUserValuesEqual
        {
            get
            {
                return TotalReportValue == TotalUserValue;
            }
        }
        #endregion
    }
}
