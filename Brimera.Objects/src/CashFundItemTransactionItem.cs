using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CashFundItemTransactionItem : BaseObject
    {
        private string _ValueType;
        [DataMember] public string ValueType { get { return _ValueType; } set { if (_ValueType != value) { _ValueType = value; NotifyPropertyChanged("ValueType"); } } }

        private decimal _Value;
        [DataMember] public decimal Value { get { return _Value; } set { if (_Value != value) { _Value = value; NotifyPropertyChanged("Value"); } } }

        private string _Comment;
        [DataMember] public string Comment { get { return _Comment; } set { if (_Comment != value) { _Comment = value; NotifyPropertyChanged("Comment"); } } }

        //  Bornes d'encaissement par item (moyens donnés part, espèces non préconisées).
        //  Informations transportées avec tous les items ; enforcées dans
        //  ucCashFundItemTransaction (clic, molette, saisie clavier au blur, vérif à la
        //  soumission).
        //
        //  MaxValue : borne d'autorité du valideur (clic droit, molette, saisie au blur,
        //  re-vérif à la soumission) — tout montant y est autorisé =
        //  MontantTotal du moyen, et plus uniquement la quote-part opérationnelle d'un
        //  prélèvement (a retirer ou d'encaisse).
        //  AdvisedValue : pression d'UX / alerte — valeur pré-remplie au clic droit et
        //  seuil d'avertissement "au-dessus de la quote-part fond de caisse" (pour un
        //  apport, le manque en dessous duquel l'apport est dû). Choix client-specific
        //  révoqué en mai 2021 : MaxValue = quote-part opérationnelle (cassait la
        //  saisie d'un montant libre au-delà de la quote-part).
        //  DefaultMinValue : minimum obligatoire (valeur du fond de caisse) — étiquette de
        //  l'alerte en espèces et montant pré-rempli au clic droit d'un apport (le
        //  manque), pas une borne dure du valideur (qui résiste au-dessous).
        private decimal? _MaxValue;
        /// <summary>
        /// MaxValue, AdvisedValue and DefaultMinValue stay null until SetWithdrawalGuides or
        /// SetContributionGuides fills them.
        /// </summary>
        [DataMember] public decimal? MaxValue { get { return _MaxValue; } set { if (_MaxValue != value) { _MaxValue = value; NotifyPropertyChanged("MaxValue"); } } }

        private decimal? _AdvisedValue;
        [DataMember] public decimal? AdvisedValue { get { return _AdvisedValue; } set { if (_AdvisedValue != value) { _AdvisedValue = value; NotifyPropertyChanged("AdvisedValue"); } } }

        private decimal? _DefaultMinValue;
        [DataMember] public decimal? DefaultMinValue { get { return _DefaultMinValue; } set { if (_DefaultMinValue != value) { _DefaultMinValue = value; NotifyPropertyChanged("DefaultMinValue"); } } }
    }
}
