using Brimera.ApplicationObjects;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Brimera.Objects;

namespace Brimera.Objects
{
    /// <summary>
    /// The customer account display.
    /// </summary>
    [DataContract]
    public class CustomerAccountLine: BaseObject
    {
		/// <summary>
		/// These backing fields serve the only properties that raise NotifyPropertyChanged. The
		/// notification fires only when the value really changes, and the other properties change
		/// silently.
		/// </summary>
		private string _AccountNumber;
		private string _Login;
		private string _Email1;
		private string _Email2;
		private bool _IsActive;
		/// <summary>
		/// This field stays null until DisplayAdvertisingOption is first read. After that it holds
		/// the converted text.
		/// </summary>
		private string _DisplayAdvertisingOption;

        #region PROPERTIES

		/// <summary>
		/// Date of creation.
		/// </summary>
		[Display(Name = "Date de création")]
        [DataMember]
        public DateTime CreateDate { get; set; }
		/// <summary>
		/// BirthDay of the customer account.
		/// </summary>
		[Display(Name = "Date de naissance")]
        [DataMember]
        public DateTime BirthDate { get; set; }
		/// <summary>
		/// Numéro du compte de la carte de fidélité.
		/// </summary>
		[Display(Name = "Numéro de compte")]
        [DataMember]
        public string AccountNumber { get { return _AccountNumber; } set { if (_AccountNumber != value) { _AccountNumber = value; NotifyPropertyChanged("AccountNumber"); } } }
		/// <summary>
		/// Login.
		/// </summary>
		[Display(Name = "Login")]
        [DataMember]
        public string Login { get { return _Login; } set { if (_Login != value) { _Login = value; NotifyPropertyChanged("Login"); } } }
		/// <summary>
		/// email.
		/// </summary>
        [Display(Name = "Email1")]
        [DataMember]
        public string Email1 { get { return _Email1; } set { if (_Email1 != value) { _Email1 = value; NotifyPropertyChanged("Email1"); } } }
		/// <summary>
		/// email.
		/// </summary>
        [Display(Name = "Email2")]
        [DataMember]
        public string Email2 { get { return _Email2; } set { if (_Email2 != value) { _Email2 = value; NotifyPropertyChanged("Email2"); } } }
		/// <summary>
		/// FirstName.
		/// </summary> 
		[Display(Name = "Prénom")]
        [DataMember]
        public string FirstName { get; set; }
		/// <summary>
		/// LastName.
		/// </summary> 
		[Display(Name = "Nom")]
        [DataMember]
        public string LastName { get; set; }
		/// <summary>
		/// Genre.
		/// </summary> 
		[Display(Name = "Genre")]
        [DataMember]
        public string Gender { get; set; }
		/// <summary>
		/// Phone.
		/// </summary> 
		[Display(Name = "Tel1")]
        [DataMember]
        public string Phone1 { get; set; }
		/// <summary>
		/// Phone.
		/// </summary> 
		[Display(Name = "Tel2")]
        [DataMember]
        public string Phone2 { get; set; }
		/// <summary>
		/// Address.
		/// </summary> 
		[Display(Name = "Adresse")]
        [DataMember]
        public string PrimaryAddressLine1 { get; set; }
		/// <summary>
		/// Address.
		/// </summary> 
		[Display(Name = "Complément adresse")]
        [DataMember]
        public string PrimaryAddressAdditionalInfo { get; set; }
		/// <summary>
		/// City.
		/// </summary> 
		[Display(Name = "Ville")]
        [DataMember]
        public string PrimaryAddressCity { get; set; }
		/// <summary>
		/// PostalCode.
		/// </summary> 
		[Display(Name = "Code postal")]
        [DataMember]
        public string PrimaryAddressPostalCode { get; set; }
		/// <summary>
		/// Description.
		/// </summary> 
		[Display(Name = "Description")]
        [DataMember]
        public string Description { get; set; }
		/// <summary>
		/// IsActive value.
		/// </summary> 
		[Display(Name = "Actif")]
        [DataMember]
        public bool IsActive { get { return _IsActive; } set { if (_IsActive != value) { _IsActive = value; NotifyPropertyChanged("IsActive"); } } }
		/// <summary>
		/// LastVisitDate.
		/// </summary> 
		[Display(Name = "Dernière visite")]
        [DataMember]
        public DateTime? LastVisitDate { get; set; }
		/// <summary>
		/// Visit count.
		/// </summary> 
		[Display(Name = "Nombre de visite")]
        [DataMember]
        public int VisitCount { get; set; }
		/// <summary>
		/// Rewards.
		/// </summary> 
		[Display(Name = "Récompenses")]
        [DataMember]
        public string Rewards { get; set; }
		/// <summary>
		/// true when the customer is a society.
		/// </summary> 
		[Display(Name = "Société")]
        [DataMember]
        public bool IsSociety { get; set; }
		/// <summary>
		/// Siret number (society only).
		/// </summary> 
		[Display(Name = "Siret")]
        [DataMember]
        public string AltId1 { get; set; }
		/// <summary>
		/// APE code (society only).
		/// </summary> 
		[Display(Name = "Code APE")]
        [DataMember]
        public string AltId2 { get; set; }
		/// <summary>
		/// VAT number (society only).
		/// </summary> 
		[Display(Name = "No TVA")]
        [DataMember]
        public string AltId3 { get; set; }
		/// <summary>
		/// Contact name.
		/// </summary> 
		[Display(Name = "Contact")]
        [DataMember]
        public string ContactName { get; set; }
		/// <summary>
		/// Group name.
		/// </summary> 
		[Display(Name = "Groupe")]
        [DataMember]
        public string GroupInfo { get; set; }
		/// <summary>
		/// Initial SessionTotalDue.
		/// </summary> 
		[Display(Name = "Init à Facturer")]
        [DataMember]
        public Decimal? InitialSessionTotalDue { get; set; }
		/// <summary>
		/// Initial CustomerAccountBalance.
		/// </summary> 
		[Display(Name = "Init solde")]
        [DataMember]
        public Decimal? InitialCustomerAccountBalance { get; set; }
		/// <summary>
		/// Initial AllTotalDue.
		/// </summary> 
		[Display(Name = "Init CA")]
        [DataMember]
        public Decimal? InitialAllTotalDue { get; set; }
		/// <summary>
		/// AllTotalDue.
		/// </summary> 
		[Display(Name = "Total achat")]
        [DataMember]
        public Decimal? AllTotalDue { get; set; }
		/// <summary>
		/// SessionTotalDue.
		/// </summary> 
		[Display(Name = "A facturer")]
        [DataMember]
        public Decimal? SessionTotalDue { get; set; }
		/// <summary>
		/// Points fidélité.
		/// </summary> 
		[Display(Name = "Points fid")]
        [DataMember]
        public decimal CustomerAccountFidelityPoints { get; set; }
		/// <summary>
		/// Euros balance.
		/// </summary> 
		[Display(Name = "Solde client")]
        [DataMember]
        public decimal CustomerAccountBalance { get; set; }
		/// <summary>
		/// Advertising option use.
		/// </summary> 
		[Display(Name = "Valeur démarcharge")]
        [DataMember]
        public int? AdvertisingOption { get; set; }
        /// <summary>
        /// The text is computed once and cached in the backing field, so a later change to
        /// AdvertisingOption does not refresh it. It carries no DataMember, so it is not
        /// serialized: each side rebuilds it from AdvertisingOption.
        /// </summary>
        [Display(Name = "Démarcharge")]
		public string DisplayAdvertisingOption => _DisplayAdvertisingOption ??= Customer.ConvertToDisplayString((ECustomerAdvertisingOption?)AdvertisingOption);
		/// <summary>
		/// Modification date.
		/// </summary> 
		[Display(Name = "Date modification démarcharge")]
        [DataMember]
        public DateTime ModifiedDate { get; set; }
		/// <summary>
		/// Status.
		/// </summary> 
		[Display(Name = "Valeur Statut")]
        [DataMember]
        public int Status { get; set; }
        /// <summary>
        /// Every status other than Deleted displays as "Actif", whatever its value. This property
        /// carries no DataMember either and is recomputed on each read from Status.
        /// </summary>
        [Display(Name = "Statut")]
		public string DisplayStatus => Status == (int)ECustomerStatus.Deleted ? "Supprimé" : "Actif";

        #endregion
    }

	/// <summary>
	/// The customer MINIMUM BALANCE control.
	/// </summary>
	public static class CustomerAccountMinBalance
	{
		/// <summary>The config code.</summary>
		public const string Code = "SOLDE_MINIMAL";
		/// <summary>The config name.</summary>
		public const string Name = "SOLDE MINIMAL";
		/// <summary>The refusal message prefix.</summary>
		public const string RefusalPrefix = "SOLDE MINIMAL DEPASSE";

		/// <summary>
		/// True when the [delta] debit would push a balance below the [limit].
		/// </summary>
		public static bool IsBelow(decimal? limit, decimal balance, decimal delta)
			=> delta < 0 && limit != null && balance + delta < limit.Value;

		/// <summary>
		/// The refusal message, the amounts at 2 decimals.
		/// </summary>
		public static string RefusalMessage(decimal limit, decimal balance, decimal delta)
			=> string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} : LIMITE {1:0.00}, SOLDE AVANT {2:0.00}, SOLDE APRES {3:0.00}",
				RefusalPrefix, limit, balance, balance + delta);
	}
}
