using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>Payment terminal settings of a machine, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class TpeOptions : BaseObject
    {
        [DataMember] public bool IsActive { get; set; }
        /// <summary>Concert protocol version ("0200", "0300"); empty for none.</summary>
        [DataMember] public string ConcertVersion { get; set; }
        public bool IsV3 => ConcertVersion == "0300";
        /// <summary>V3 messages carry their length bytes.</summary>
        [DataMember] public bool V3WithLenChars { get; set; }
        /// <summary>V3: the POS prints the card receipt rather than the terminal.</summary>
        [DataMember] public bool V3ReceiptPrintByPos { get; set; }
        [DataMember] public bool UseLocalNepting { get; set; }
        [DataMember] public bool UseLocalYavin { get; set; }
        [DataMember] public string YavinLocalIp { get; set; }
        [DataMember] public bool UseLocalBelorder { get; set; }
        [DataMember] public BelorderOptions BelorderOptions { get; set; } = new BelorderOptions();
        [DataMember] public NeptingOptions NeptingOptions { get; set; }

        public static TpeOptions Deserialize(string json) => ObjectHelper.DeserializeObject<TpeOptions>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>Account of the Belorder payment terminal service.</summary>
    [DataContract]
    public class BelorderOptions : BaseObject
    {
        [DataMember] public string TpeUrl { get; set; }
        [DataMember] public string MerchantAccount { get; set; }
        [DataMember] public string POOID { get; set; }
        [DataMember] public string KeyIdentifier { get; set; }
        [DataMember] public string Password { get; set; }
    }

    /// <summary>Account of the Nepting payment terminal service.</summary>
    [DataContract]
    public class NeptingOptions
    {
        [DataMember] public string User { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string MerchantCode { get; set; }
    }

    /// <summary>Receipt printing settings, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class PrintReceiptOptions : BaseObject
    {
        [DataMember] public bool PrintTopLogo1 { get; set; }
        [DataMember] public bool PrintHeaderMsg { get; set; }
        [DataMember] public string HeaderMsg { get; set; }
        [DataMember] public bool PrintFooterMsg { get; set; }
        [DataMember] public string FooterMsg { get; set; }
        /// <summary>Copies printed after the receipt itself.</summary>
        [DataMember] public int ReceiptPrintCopies { get; set; }
        /// <summary>"POS" (the receipt printer), "PDF" (a file in PDFPath) or "MAIL".</summary>
        [DataMember] public string PrintMethod { get; set; }
        [DataMember] public string PDFPath { get; set; }
        /// <summary>What the receipt shows: business identity, contacts, header blocks and line details.</summary>
        [DataMember] public bool PrintBusinessEntityName { get; set; }
        [DataMember] public bool PreferPrintBusinessEntityNameAlias1 { get; set; }
        [DataMember] public bool PrintBusinessAltId1 { get; set; }
        [DataMember] public bool PrintPhone { get; set; }
        [DataMember] public bool PrintMobile { get; set; }
        [DataMember] public bool PrintInternetInfos { get; set; }
        [DataMember] public bool PrintHeaderCustomer { get; set; }
        [DataMember] public bool PrintHeaderCollect { get; set; }
        [DataMember] public bool PrintLocationItem { get; set; }
        [DataMember] public bool PrintLevel { get; set; }
        [DataMember] public bool PrintAdjectives { get; set; }
        [DataMember] public bool PrintUnitPriceZero { get; set; }
        [DataMember] public bool PrintTotalDuePerGuest { get; set; }
        [DataMember] public bool AlternateSalesOrderDetailLine { get; set; }
        [DataMember] public bool ReceiptPrintPackageDetail { get; set; }
        [DataMember] public bool ReceiptPrintSPSetDetail { get; set; }
        [DataMember] public bool ReceiptPrintSpecialOfferSetDetail { get; set; }

        public static PrintReceiptOptions Deserialize(string json) => ObjectHelper.DeserializeObject<PrintReceiptOptions>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>How scanned codes are read: prefixes of weight, price and customer codes, currency of price codes.</summary>
    [DataContract]
    public partial class BarCodeReaderOptions : BaseObject
    {
        /// <summary>0 numeric codes, 1 alphanumeric.</summary>
        [DataMember] public int CharTypeValue { get; set; }
        /// <summary>Two-digit prefixes, in one string, of the codes that carry a price.</summary>
        [DataMember] public string CodePrice_Prefixes { get; set; }
        /// <summary>ISO code of the currency the prices of price codes are in.</summary>
        [DataMember] public string CodePrice_Currency { get; set; } = BrimeraCurrency.EUR_CurrencyCode;
        /// <summary>Three-digit prefixes of press codes; also the internal code of the generic press product.</summary>
        [DataMember] public string CodePresse_Prefixes { get; set; }
        [DataMember] public string CodeWeight_Prefixes { get; set; }
        [DataMember] public string Customer_Prefixes { get; set; }
        [DataMember] public string CustomerOption_Prefixes { get; set; }
        [DataMember] public string DC_Prefixes { get; set; }
        [DataMember] public string DC_In { get; set; }
        [DataMember] public string DC_Out { get; set; }

        /// <summary>A 13-digit code whose first three digits are among the press prefixes.</summary>
        public bool IsCodePresse(string barCode)
            => !string.IsNullOrEmpty(CodePresse_Prefixes) && barCode != null && barCode.Length >= 3 && CodePresse_Prefixes.Contains(barCode.Substring(0, 3));

        public static BarCodeReaderOptions Deserialize(string json) => ObjectHelper.DeserializeObject<BarCodeReaderOptions>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>Dallas key reader settings, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class DallasSystemOptions : BaseObject
    {
        /// <summary>The reader types the key code like a keyboard instead of talking to the port.</summary>
        [DataMember]
        public bool IsKeyboardMode { get; set; }

        public static DallasSystemOptions Deserialize(string json) => ObjectHelper.DeserializeObject<DallasSystemOptions>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>Beverage dispenser (bar distribution) connection, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class BeverageDispenser : BaseObject
    {
        [DataMember] public EBeverageDispenserType Type { get; set; }
        [DataMember] public BarDistributionConfig BarDistributionConfig { get; set; } = new BarDistributionConfig();
        /// <summary>Serial port of the IMTB (BevTouch) controller, and whether it runs in debit/credit mode.</summary>
        [DataMember] public PosComPeripheric ImtbPeripheric { get; set; } = new PosComPeripheric();
        [DataMember] public bool ImtbDebitModeActive { get; set; }

        public static BeverageDispenser Deserialize(string json) => ObjectHelper.DeserializeObject<BeverageDispenser>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>The two Bar Distribution controllers, and whether the server drives them.</summary>
    [DataContract]
    public class BarDistributionConfig
    {
        [DataMember] public bool IsPrintedByServer { get; set; }
        [DataMember] public PosComPeripheric P1 { get; set; } = new PosComPeripheric();
        [DataMember] public PosComPeripheric P2 { get; set; } = new PosComPeripheric();
    }

    /// <summary>Business-wide settings, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class BusinessConfigurationData : BaseObject
    {
        /// <summary>Users get their rights from their role rather than their own settings.</summary>
        [DataMember] public bool UseRoleSecurity { get; set; }
        /// <summary>The back office shows the factory (central production) apps.</summary>
        [DataMember] public bool UseFactoryApps { get; set; }
        /// <summary>Lines go to the level their product computes rather than the level chosen on the till.</summary>
        [DataMember] public bool UseComputedLevel { get; set; }
        /// <summary>Products come in size and colour variants (ProductConfiguration).</summary>
        [DataMember] public bool IsProductConfigurationEnabled { get; set; }

        public static BusinessConfigurationData Deserialize(string json) => ObjectHelper.DeserializeObject<BusinessConfigurationData>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>Billing data of the business entity, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class BusinessEntityData : BaseObject
    {
        /// <summary>Bank details printed on bills, the payment delay in days and the payment terms.</summary>
        [DataMember] public string BankData { get; set; }
        [DataMember] public int CashInDelayInDays { get; set; }
        [DataMember] public string CashInCondition { get; set; }

        public static BusinessEntityData Deserialize(string json) => ObjectHelper.DeserializeObject<BusinessEntityData>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>Data collection settings, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class DataCollectConfigurationData : BaseObject
    {
        public static DataCollectConfigurationData Deserialize(string json) => ObjectHelper.DeserializeObject<DataCollectConfigurationData>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }
}
