namespace Brimera.Objects;

/// <summary>
/// Codes 0 to 11 are code checks. Values from 100 are identity checks, kept apart from the code
/// range.
/// </summary>
public enum ESecurityCodeCheck
{
    NoCode = 0,
    DiscountCode = 1,
    CancelCode = 2,
    AdminCode = 3,
    ManagerCode = 4,
    SalesCode = 5,
    AdminFunctionCode = 6,
    EndOfServiceCode = 7,
    OpenDrawerCode = 8,
    PrintNoteCode = 9,
    ProofCode = 10,
    ShutdownCode = 11,
    UserId = 100,
    ManagerId = 101,
    AdminId = 102,
    BothSellerAndSupervisorCode = ManagerId,
    // Names another version gives to these checks: the common ones (no check, any existing level
    // code, the manager level downwards, the user's identity, a manager or an admin profile)...
    None = NoCode,
    ExistingCode = SalesCode,
    ValidateSecurityCode = ExistingCode,
    Decreasing = ManagerCode,
    UserCode = UserId,
    ManagerProfile = ManagerId,
    AdminProfile = AdminId,
    // ...and each function's own code.
    ChangeDiscountPercent = DiscountCode,
    CancelSalesOrderCheck = CancelCode,
    BackOfficeSecurityCheck = AdminFunctionCode,
    EndOfServiceCheck = EndOfServiceCode,
    OpenDrawerCheck = OpenDrawerCode,
    ClosePointOfSaleNoteCountCheck = PrintNoteCode,
    PrintProofCheck = ProofCode,
    ShutdownCheck = ShutdownCode,
    CreditCardFunction = AdminFunctionCode
}
