using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

#pragma warning disable IDE0060, IDE0079

/// <summary>
/// Only holds the injections shared by the product-form components and renders nothing; Execute is
/// empty.
/// </summary>
[Authorize]
public class _Imports
{
    protected void Execute() { }

    #region Injections

    [Inject]
    private IStringLocalizer<ProductFormText> F { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    #endregion Injections
}

#pragma warning restore IDE0060, IDE0079
