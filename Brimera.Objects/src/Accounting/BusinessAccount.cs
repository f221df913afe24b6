using System.Collections.Generic;

namespace Brimera.Objects.Accounting
{
    /// <summary>Compte comptable modifiable, sans clé technique hors du mapping.</summary>
    public sealed class BusinessAccount
    {
        /// <summary>
        /// Values are stored as given, without cleaning or checks.
        /// </summary>
        public BusinessAccount(string code, string number, string label)
        {
            Code = code;
            Number = number;
            Label = label;
        }

        public string Code { get; }
        public string Number { get; }
        public string Label { get; }
    }

    /// <summary>Profil de comptes nommé, avec sa liste de comptes.</summary>
    public sealed class BusinessAccountProfile
    {
        /// <summary>
        /// The account list is held by reference, not copied.
        /// </summary>
        public BusinessAccountProfile(string code, string name, IReadOnlyList<BusinessAccount> accounts)
        {
            Code = code;
            Name = name;
            Accounts = accounts;
        }

        public string Code { get; }
        public string Name { get; }
        public IReadOnlyList<BusinessAccount> Accounts { get; }
    }
}
