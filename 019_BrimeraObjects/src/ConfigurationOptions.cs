using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>Payment terminal settings of a machine, kept as JSON in the configuration state.</summary>
    [DataContract]
    public partial class TpeOptions : BaseObject
    {
        public static TpeOptions Deserialize(string json) => ObjectHelper.DeserializeObject<TpeOptions>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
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
