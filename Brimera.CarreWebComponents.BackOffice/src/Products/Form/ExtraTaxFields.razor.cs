/*
 * Form fragment that writes the OffSales flag onto the edited product, then notifies the parent,
 * and opens the OffSales help dialog on request.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class ExtraTaxFields : ComponentBase
{
    [Parameter, EditorRequired]
    public ProductFormModel Model { get; set; } = null!;

    [Parameter]
    public EventCallback OffSalesChanged { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    private Task ShowHelp() => OffSalesHelp.ShowAsync(DialogService);

    private Task SetOffSales(bool value)
    {
        Model.Product.OffSales = value;
        // Invoked after the write so the parent sees the new value.
        return OffSalesChanged.InvokeAsync();
    }
}
