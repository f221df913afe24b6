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
    BothSellerAndSupervisorCode = ManagerId
}
