using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Pos
{
    /// <summary>
    /// Section sur laquelle on souhaite agir dans la personnalisation de l'apparence de la caisse.
    /// </summary>
    [Flags]
    public enum EPosSection
    {
        [EnumMember]
        None = 0,

        /// <summary>
        /// Each section has its own bit, so selections can be combined with |.
        /// </summary>
        [EnumMember]
        GeneralAppearance = 1 << 0,

        [EnumMember]
        Order = 1 << 3,

        [EnumMember]
        ProductItem = 1 << 1,

        [EnumMember]
        CancelConfirmation = 1 << 2,

        [EnumMember]
        ProductPage = 1 << 4,

        /// <summary>
        /// Bits 1 &lt;&lt; 3 and 1 &lt;&lt; 4 are Order's and ProductPage's.
        /// </summary>
        [EnumMember]
        App = 1 << 5,

        [EnumMember]
        WarningPopup = 1 << 6,

        [EnumMember]
        ProductModifier = 1 << 7,

        /// <summary>
        /// ProductSet and ProductAdjective lack [EnumMember].
        /// </summary>
        ProductSet = 1 << 8,

        ProductAdjective = 1 << 9,

        [EnumMember]
        Confirmation = 1 << 10,


    }
}
