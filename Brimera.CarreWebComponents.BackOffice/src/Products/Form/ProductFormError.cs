namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>
/// An error surfaced from a backend call on the product form: which call it was (<c>Subject</c>)
/// and the raw <c>ApiResult.ErrorMessage</c> the page decides how to display.
/// </summary>
public sealed record ProductFormError(ProductFormSubject Subject, string Message)
{
    /// <summary>Whether the message is a number rather than an error text.</summary>
    public bool IsPosAnswer => int.TryParse(Message, out _);
    /// <summary>The API's <c>404</c> "nothing found" answer.</summary>
    public bool IsNotFound => Message == "404";
}
