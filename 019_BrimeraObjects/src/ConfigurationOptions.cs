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
        [DataMember] public bool UseLocalNepting { get; set; }
        [DataMember] public bool UseLocalYavin { get; set; }
        [DataMember] public string YavinLocalIp { get; set; }
        [DataMember] public bool UseLocalBelorder { get; set; }
        [DataMember] public BelorderOptions BelorderOptions { get; set; }
        [DataMember] public NeptingOptions NeptingOptions { get; set; }

        public static TpeOptions Deserialize(string json) => ObjectHelper.DeserializeObject<TpeOptions>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>Account of the Belorder payment terminal service.</summary>
    [DataContract]
    public class BelorderOptions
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
        public static BeverageDispenser Deserialize(string json) => ObjectHelper.DeserializeObject<BeverageDispenser>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>Business-wide settings, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class BusinessConfigurationData : BaseObject
    {
        public static BusinessConfigurationData Deserialize(string json) => ObjectHelper.DeserializeObject<BusinessConfigurationData>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>Billing data of the business entity, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class BusinessEntityData : BaseObject
    {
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
