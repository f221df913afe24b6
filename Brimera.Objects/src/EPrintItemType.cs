using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// This enum lives in Brimera.Objects like the other lists, although its folder differs. The
/// contract name drops the E.
/// </summary>
[DataContract(Name = "PrintItemType")]
    public enum EPrintItemType
    {
        /// <summary>
        /// Text is 0 and is the default item type.
        /// </summary>
        [EnumMember]
        Text,
        [EnumMember]
        Image,
        [EnumMember]
        BarCode,
        [EnumMember]
        QrCode,
        /// <summary>
        /// The specific barcode kinds take 4 to 8 and sit apart from the generic BarCode at 2.
        /// </summary>
        [EnumMember]
        BarCode128,
        [EnumMember]
        BarCode39,
        [EnumMember]
        BarCodeEan13,
        [EnumMember]
        BarCode93,
        [EnumMember]
        BarCodeEan8,
        /// <summary>
        /// The line styles take 9 to 12.
        /// </summary>
        [EnumMember]
        LineWithStars,
        [EnumMember]
        LineWithEquals,
        [EnumMember]
        LineWithDots,
        [EnumMember]
        LineWithUnderscores,
        // Names the till's printing and sample tickets give.
        PrintText = Text,
        QRCode = QrCode,
        BARCODE_CODE128 = BarCode128,
    }
