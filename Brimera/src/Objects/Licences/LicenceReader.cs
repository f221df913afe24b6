using System;
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Licences
{
	/// <summary>
	/// Reads what a machine's licence key grants. The key's format belongs to the licence server
	/// and is not known here, so no key decodes: every check refuses (IsValid and IsValidServiceId
	/// are false, nothing is deblocked, no level), the end date is DateTime.MinValue and the key is
	/// reported as expired. Only EncrytedLicence keeps the key as given, so callers can still tell
	/// a machine with a key from one without.
	/// </summary>
	public class LicenceReader
	{
		public LicenceReader(string? encryptedLicence)
		{
			EncrytedLicence = encryptedLicence ?? string.Empty;
		}

		/// <summary>The key as given (empty for null).</summary>
		public string EncrytedLicence { get; }

		/// <summary>The service id the key was issued for; empty, as no key decodes.</summary>
		public string ServiceId => string.Empty;

		public string LicenceLevel => string.Empty;

		public ESystemOption SystemOptions => ESystemOption.Null;

		public DateTime EndDate => DateTime.MinValue;

		public string EndDateAsString => string.Empty;

		/// <summary>Days left before the end date; 0 or less means expired.</summary>
		public int RemainingDays => 0;

		public string RemainingDaysAsString => RemainingDays.ToString();

		public bool IsLicencePro => false;
		public bool IsLicenceStandard => false;
		public bool IsLicenceLite => false;

		public bool IsBackOfficeDeblocked => HasOption(ESystemOption.BackOffice);
		public bool IsFidSystemDeblocked => HasOption(ESystemOption.SpecialOffersSystem);
		public bool IsSpecialOffersSystemDeblocked => HasOption(ESystemOption.SpecialOffersSystem);
		public bool IsCustomerAccountSystemDeblocked => HasOption(ESystemOption.CustomerAccountSystem);
		public bool IsInvoiceSystemDeblocked => HasOption(ESystemOption.InvoiceSystem);
		public bool IsGiftCardSystemDeblocked => HasOption(ESystemOption.Giftcard);

		/// <summary>True when the key asks for the Brimera code to change before it applies.</summary>
		public bool IsChangeBrimeraCodeRequired => HasOption(ESystemOption.ChangeBrimeraCode);

		/// <summary>True when the key asks for the business identity to be checked before it applies.</summary>
		public bool IsBusinessIdentityError => HasOption(ESystemOption.CheckBusinessIdentity);

		/// <summary>
		/// True only for a key issued for this service id and not expired; no key passes here.
		/// </summary>
		public bool IsValidServiceId(string? serviceId)
		{
			return !string.IsNullOrEmpty(serviceId)
				&& !string.IsNullOrEmpty(ServiceId)
				&& string.Equals(ServiceId, serviceId, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The licence check: the key matches the service id and has days left.
		/// </summary>
		public bool IsValid(string? serviceId)
		{
			return IsValidServiceId(serviceId) && RemainingDays > 0;
		}

		private bool HasOption(ESystemOption option)
		{
			return (SystemOptions & option) == option;
		}
	}
}
