/*
 * Renders two product form components against a ProductFormModel, types into one of their inputs,
 * and waits for the value to reach the model's product. One test covers an extra amount field and
 * the other a loyalty coefficient.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The product form's amount fields: they open and what is typed reaches the product.</summary>
public class ProductFormAmountTests
{
    [Fact]
    public void AnAmountTypedInTheFormReachesTheProduct()
    {
        using var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddLocalization();
        var model = new ProductFormModel(null!);

        var fields = context.Render<ExtraTaxFields>(parameters => parameters.Add(p => p.Model, model));
        // Change raises the input's change event with the typed text, and the first input is
        // expected to be bound to ExtraD1.
        fields.FindAll("input")[0].Change("2");

        // The model may be updated asynchronously, so the assertion is retried for up to five
        // seconds.
        fields.WaitForAssertion(() => Assert.Equal(2m, model.Product.ExtraD1), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task ALoyaltyCoefficientTypedInTheFormKeepsItsHundredths()
    {
        await using var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddLocalization();
        // An EstablishmentCurrency instance is registered here for the loyalty tab, which the
        // extra tax fields test does without.
        context.Services.AddSingleton(new EstablishmentCurrency());
        var model = new ProductFormModel(null!);

        var tab = context.Render<ProductFormFidelityTab>(parameters => parameters.Add(p => p.Model, model));
        // Checkboxes are skipped to reach the first other input. The comma-decimal text 1,15 is
        // expected to be stored as 115, a coefficient kept in hundredths.
        tab.FindAll("input").First(input => input.GetAttribute("type") != "checkbox").Change("1,15");

        tab.WaitForAssertion(() => Assert.Equal(115, model.Product.FidValue), TimeSpan.FromSeconds(5));
    }
}
