/*
 * Defines the fixed set of image keys for the kiosk screens, each a static UIImageKey built once
 * from a shared category and a name. Every key but one takes its name from nameof of its own
 * field, so the name always matches the member and renaming a field changes the key.
 * WelcomeWebSite is the exception: it is built from literal strings in another category. The
 * section comments only group fields; a key holds just its category and name, so its place in the
 * class has no effect on it.
 */
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;

public class KioskImageKey
{
    /// <summary>
    /// Shared first argument of every key below except WelcomeWebSite; changing it changes the
    /// category of all those keys at once.
    /// </summary>
    public const string Category = "KioskImage";

    /// <summary>
    /// Each key is created once when the class is first used and then reused; nameof makes the name
    /// exactly GeneralCancelButton, so it cannot drift from the field.
    /// </summary>
    public static readonly UIImageKey GeneralCancelButton
        = new UIImageKey(Category, nameof(GeneralCancelButton));

    public static readonly UIImageKey
        GeneralOkButton = new UIImageKey(Category, nameof(GeneralOkButton));

    public static readonly UIImageKey GeneralBackButton
        = new UIImageKey(Category, nameof(GeneralBackButton));

    // Panneau Welcome
    public static readonly UIImageKey WelcomeWallPaper
        = new UIImageKey(Category, nameof(WelcomeWallPaper));

    /// <summary>
    /// The three carousel keys differ only by the numeric suffix taken from their field names,
    /// WelcomeCarousel1 to WelcomeCarousel3.
    /// </summary>
    public static readonly UIImageKey WelcomeCarousel1
        = new UIImageKey(Category, nameof(WelcomeCarousel1));

    public static readonly UIImageKey WelcomeCarousel2
        = new UIImageKey(Category, nameof(WelcomeCarousel2));

    public static readonly UIImageKey WelcomeCarousel3
        = new UIImageKey(Category, nameof(WelcomeCarousel3));

    public static readonly UIImageKey WelcomeLogo
        = new UIImageKey(Category, nameof(WelcomeLogo));

    public static readonly UIImageKey WelcomeOrderButton
        = new UIImageKey(Category, nameof(WelcomeOrderButton));

    public static readonly UIImageKey LogButton
        = new UIImageKey(Category, nameof(LogButton));

    public static readonly UIImageKey SkipButton
        = new UIImageKey(Category, nameof(SkipButton));

    // Panneau Loyalty
    public static readonly UIImageKey LoyaltyWallPaper
        = new UIImageKey(Category, nameof(LoyaltyWallPaper));

    public static readonly UIImageKey LoyaltyOfferButton
        = new UIImageKey(Category, nameof(LoyaltyOfferButton));

    // Panneau OrderModeSelection
    public static readonly UIImageKey OrderModeSelectionWallPaper
        = new(Category, nameof(OrderModeSelectionWallPaper));

    /// <summary>
    /// From here on the target-typed new(...) form builds the same UIImageKey from the same two
    /// arguments as the explicit form above.
    /// </summary>
    public static readonly UIImageKey OrderModeSelectionEatInImage
        = new(Category, nameof(OrderModeSelectionEatInImage));

    public static readonly UIImageKey OrderModeSelectionTakeAwayImage
        = new(Category, nameof(OrderModeSelectionTakeAwayImage));

    public static readonly UIImageKey OrderModeSelectionBackButton
        = new(Category, nameof(OrderModeSelectionBackButton));

    // Panneau PaymentModeSelection
    public static readonly UIImageKey PaymentModeSelectionWallPaper
        = new(Category, nameof(PaymentModeSelectionWallPaper));

    public static readonly UIImageKey PaymentModeSelectionKioskPaymentImage
        = new(Category, nameof(PaymentModeSelectionKioskPaymentImage));

    public static readonly UIImageKey PaymentModeSelectionPosPaymentImage
        = new(Category, nameof(PaymentModeSelectionPosPaymentImage));

    // Panneau OrderMain
    public static readonly UIImageKey OrderMainShowCartButton
        = new(Category, nameof(OrderMainShowCartButton));

    public static readonly UIImageKey OrderMainCancelButton
        = new(Category, nameof(OrderMainCancelButton));

    public static readonly UIImageKey OrderMainBanner
        = new(Category, nameof(OrderMainBanner));

    public static readonly UIImageKey OrderMainGiveUpButton
        = new(Category, nameof(OrderMainGiveUpButton));

    public static readonly UIImageKey OrderMainProductPageButton
        = new(Category, nameof(OrderMainProductPageButton));

    public static readonly UIImageKey OrderMainProductItemButton
        = new(Category, nameof(OrderMainProductItemButton));

    public static readonly UIImageKey OrderMainProductInfoButton
        = new(Category, nameof(OrderMainProductInfoButton));

    /// <summary>
    /// Listed under the OrderMain group, but this key and AccessibilityHeader have no OrderMain
    /// prefix, so the name alone does not tie them to that screen.
    /// </summary>
    public static readonly UIImageKey WarningPopupOKButton
        = new(Category, nameof(WarningPopupOKButton));

    public static readonly UIImageKey AccessibilityHeader
        = new(Category, nameof(AccessibilityHeader));

    // Panneau Cart
    public static readonly UIImageKey CartWallPaper
        = new(Category, nameof(CartWallPaper));

    // Panneau Payment
    public static readonly UIImageKey PaymentWallPaper
        = new(Category, nameof(PaymentWallPaper));

    public static readonly UIImageKey PaymentLogo
        = new(Category, nameof(PaymentLogo));

    /// <summary>
    /// This key and the cart and General keys after it sit under the Payment group comment, yet
    /// their names carry no Payment prefix.
    /// </summary>
    public static readonly UIImageKey InactivityDialogOkButton
        = new(Category, nameof(InactivityDialogOkButton));

    public static readonly UIImageKey CartPlusButton
        = new(Category, nameof(CartPlusButton));

    public static readonly UIImageKey CartMinusButton
        = new(Category, nameof(CartMinusButton));

    public static readonly UIImageKey CartPayButton
        = new(Category, nameof(CartPayButton));

    public static readonly UIImageKey GeneralWallPaper
        = new(Category, nameof(GeneralWallPaper));

    public static readonly UIImageKey GeneralBanner
        = new(Category, nameof(GeneralBanner));

    public static readonly UIImageKey GeneralPMRButton
        = new(Category, nameof(GeneralPMRButton));

    public static readonly UIImageKey GeneralPmrWallPaper = new(Category,
        nameof(GeneralPmrWallPaper));

    /// <summary>
    /// The only key not built from Category and nameof: its category is the literal KioskWebSite
    /// and its name is Welcome, so renaming this field leaves the key unchanged.
    /// </summary>
    public static readonly UIImageKey WelcomeWebSite
        = new("KioskWebSite", "Welcome");

    // Panneau OrderCompleted
    public static readonly UIImageKey OrderCompletedLogo
        = new(Category, nameof(OrderCompletedLogo));

    public static readonly UIImageKey OrderCompletedGif
        = new(Category, nameof(OrderCompletedGif));

    /// <summary>
    /// Like every key but WelcomeWebSite, this one pairs Category with its own field name, here
    /// OrderCompletedCloseButton.
    /// </summary>
    public static readonly UIImageKey OrderCompletedCloseButton
        = new(Category, nameof(OrderCompletedCloseButton));
}
