using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    /// <summary>
    /// Section sur laquelle on souhaite agir dans la personnalisation de l'apparence de la borne.
    /// </summary>
    [Flags]
    public enum EKioskSection
    {
        [EnumMember]
        None = 0,

        /// <summary>
        /// Each section has its own bit, so selections can be combined with |.
        /// </summary>
        [EnumMember]
        GeneralAppearance = 1 << 0,
        
        [EnumMember]
        Welcome = 1 << 1,

        [EnumMember] 
        OrderModeSelection = 1 << 2,

        [EnumMember]
        Order = 1 << 3,

        [EnumMember]
        Cart = 1 << 4,

        [EnumMember]
        Payment = 1 << 5,

        [EnumMember]
        PaymentModeSelection = 1 << 6,

        [EnumMember]
        ProductItem = 1 << 7,

        [EnumMember]
        InactivityDialog = 1 << 8,

        [EnumMember]
        OrderCompleted = 1 << 9,

        [EnumMember]
        CancelConfirmation = 1 << 10,

        [EnumMember]
        ProductPage = 1 << 11,

        [EnumMember]
        App = 1 << 12,

        [EnumMember]
        ProductDescription = 1 << 13,

        [EnumMember]
        ItemUpSelling = 1 << 14,

        [EnumMember]
        CheckoutUpSelling = 1 << 15,

        [EnumMember]
        WarningPopup = 1 << 16,

        [EnumMember]
        Toast = 1 << 17,

        [EnumMember]
        ProductModifier = 1 << 18,

        /// <summary>
        /// ProductSet and ProductAdjective lack [EnumMember] while the rest have it; this is the
        /// only difference in how they are declared.
        /// </summary>
        ProductSet = 1 << 19,

        ProductAdjective = 1 << 20,

        [EnumMember]
        Confirmation = 1 << 21,

        [EnumMember]
        NumberInput = 1 << 22,

        /// <summary>
        /// Loyalty takes bit 23.
        /// </summary>
        [EnumMember]
        Loyalty = 1 << 23,

        /// <summary>
        /// Changes that make the kiosk reload its categories, its products, or its whole host page.
        /// </summary>
        Categories = 1 << 24,

        Products = 1 << 25,

        SalesTypeOptions = 1 << 26,

        TakeAwayPages = 1 << 27,
    }
}
