using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Accounting family of what a product sells; the code is the prefix of its sales account
    /// (see AccountingCompteNums).
    /// </summary>
    public class ProductAccountingAccountGroup
    {
        public static readonly ProductAccountingAccountGroup PRODUCT = new ProductAccountingAccountGroup(AccountingCompteNums.ProduitCompteNum, "PRODUIT");
        public static readonly ProductAccountingAccountGroup SERVICE = new ProductAccountingAccountGroup(AccountingCompteNums.ServiceCompteNum, "SERVICE");
        public static readonly ProductAccountingAccountGroup GOOD = new ProductAccountingAccountGroup(AccountingCompteNums.MarchandiseCompteNum, "MARCHANDISE");

        public static readonly ProductAccountingAccountGroup[] ProductAccountingAccountGroups = { PRODUCT, SERVICE, GOOD };

        private ProductAccountingAccountGroup(string code, string name)
        {
            AccountingAccountGroupCode = code;
            Name = name;
        }

        public string AccountingAccountGroupCode { get; }
        public string Name { get; }

        public static ProductAccountingAccountGroup GetByCode(string code) => ProductAccountingAccountGroups.FirstOrDefault(it => it.AccountingAccountGroupCode == code);
    }

    /// <summary>Price a ticket line was sold at; Standard is the normal tier (PriceTypeMode.NORMAL).</summary>
    public enum ESalesOrderDetailPriceType
    {
        Standard = 0
    }
}
