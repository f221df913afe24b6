/*
 * Renders an authorized page that loads the sales types once, sorts them by code and shows one of
 * three states: a progress bar, an error view with a retry button, or the settings banner followed
 * by either an empty placeholder or a master-detail list. LoadAsync writes the three state fields
 * and BuildRenderTree reads them, so every view comes from those fields alone. The retry button
 * calls the same LoadAsync, which resets the state before fetching. Each sales type gets its own
 * panel holding a SalesTypeForm, and a save in that form only re-renders this page; it does not
 * reload the list.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.SalesTypes;

[Authorize]
[Route("/administration/salestypes")]
public class SalesTypeList : ComponentBase
{
    /// <summary>
    /// Starts empty, so a successful response with null data leaves the list empty and shows the
    /// empty placeholder.
    /// </summary>
    private List<SalesType> _SalesTypes = new List<SalesType>();
    /// <summary>
    /// Starts true, so the first render, which can happen before the awaited fetch finishes, shows
    /// the progress bar instead of the empty placeholder.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// A non-null value means the last load failed; it wins over any sales types kept from an
    /// earlier successful load.
    /// </summary>
    private string? _LoadError;

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; }

    [Inject]
    private SalesTypeApiService SalesTypeApiService { get; set; }

    [Inject]
    private IStringLocalizer<AdministrationText> L { get; set; }

    [Inject]
    private EstablishmentCurrency Currency { get; set; }
    /// <summary>
    /// Returning the load task lets the framework await it and render again once the data or the
    /// error is in place.
    /// </summary>
    protected override Task OnInitializedAsync()
    {
        return LoadAsync();
    }
    private async Task LoadAsync()
    {
        // Resetting both flags first makes a retry click show the progress bar again, because the
        // event handler renders once when the call yields and again when it completes.
        _Loading = true;
        _LoadError = null;
        var response = await SalesTypeApiService.GetSalesTypesApiAsync();
        if (response.IsSuccess)
        {
            // Null data counts as an empty list. The list is sorted by Code, so codes "B" then "A"
            // display as A then B.
            _SalesTypes = (response.Data ?? Array.Empty<SalesType>()).OrderBy(s => s.Code).ToList();
        }
        else
        {
            // The list is not cleared here; the error branch in the render hides it instead.
            _LoadError = response.ErrorMessage;
        }
        _Loading = false;
    }

    /// <summary>
    /// Each call site passes a fixed sequence number that the diffing relies on; computed or reused
    /// numbers within one builder would break how frames are matched between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["SalesTypesTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<PageHeader>(5);
            content.AddComponentParameter(6, "Title", L["SalesTypesTitle"].Value);
            content.AddAttribute(7, "LeftSection", (RenderFragment)(left =>
            {
                left.OpenComponent<HeaderButton>(8);
                left.AddComponentParameter(9, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
                left.AddComponentParameter(10, "Label", L["Back"].Value);
                left.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
                left.CloseComponent();
            }));
            content.CloseComponent();

            // The branch order matters: loading wins over error, and error wins over the data
            // views.
            if (_Loading)
            {
                content.OpenComponent<MudProgressLinear>(12);
                content.AddComponentParameter(13, "Color", Color.Primary);
                content.AddComponentParameter(14, "Indeterminate", true);
                content.CloseComponent();
            }
            else if (_LoadError is not null)
            {
                content.OpenComponent<MudStack>(15);
                content.AddComponentParameter(16, "AlignItems", AlignItems.Center);
                content.AddComponentParameter(17, "Spacing", 4);
                content.AddComponentParameter(18, "Class", "pa-8");
                content.AddAttribute(19, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudText>(20);
                    stack.AddComponentParameter(21, "Typo", Typo.h6);
                    stack.AddComponentParameter(22, "Color", Color.Error);
                    stack.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, L["PosUnreachable"].Value)));
                    stack.CloseComponent();

                    stack.OpenComponent<MudText>(25);
                    stack.AddComponentParameter(26, "Typo", Typo.body1);
                    stack.AddAttribute(27, "ChildContent", (RenderFragment)(text => text.AddContent(28, _LoadError)));
                    stack.CloseComponent();

                    stack.OpenComponent<MudButton>(29);
                    stack.AddComponentParameter(30, "Variant", Variant.Filled);
                    stack.AddComponentParameter(31, "Color", Color.Primary);
                    stack.AddComponentParameter(32, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>");
                    // LoadAsync is wrapped as a mouse-event callback and ignores the event
                    // arguments, so a retry runs exactly the same path as the first load.
                    stack.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
                    stack.AddAttribute(34, "ChildContent", (RenderFragment)(text => text.AddContent(35, L["Retry"].Value)));
                    stack.CloseComponent();
                }));
                content.CloseComponent();
            }
            else
            {
                // The options banner appears only after a successful load, even when no sales
                // types exist.
                content.OpenComponent<SalesTypeOptionsSettings>(36);
                content.CloseComponent();

                if (_SalesTypes.Count == 0)
                {
                    content.OpenComponent<ListEmpty>(37);
                    content.AddComponentParameter(38, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g/><g><path d=\"M21.9,8.89l-1.05-4.37c-0.22-0.9-1-1.52-1.910-1.52H5.05C4.15,3,3.36,3.63,3.15,4.52L2.1,8.89 c-0.24,1.02-0.02,2.06,0.62,2.88C2.8,11.880,2.91,11.96,3,12.06V19c0,1.1,0.9,2,2,2h14c1.1,0,2-0.9,2-2v-6.94 c0.09-0.09,0.2-0.18,0.28-0.28C21.92,10.96,22.15,9.91,21.9,8.89z M18.91,4.99l1.05,4.37c0.1,0.42,0.01,0.84-0.25,1.17 C19.57,10.71,19.27,11,18.77,11c-0.61,0-1.14-0.49-1.21-1.14L16.98,5L18.91,4.99z M13,5h1.96l0.54,4.52 c0.05,0.39-0.07,0.78-0.33,1.07C14.95,10.85,14.63,11,14.22,11C13.55,11,13,10.41,13,9.69V5z M8.49,9.52L9.04,5H11v4.69 C11,10.41,10.45,11,9.71,11c-0.34,0-0.65-0.15-0.89-0.41C8.57,10.3,8.45,9.91,8.49,9.52z M4.04,9.36L5.05,5h1.97L6.44,9.86 C6.36,10.51,5.840,11,5.23,11c-0.49,0-0.8-0.29-0.93-0.47C4.03,10.21,3.94,9.78,4.04,9.36z M5,19v-6.03C5.08,12.98,5.15,13,5.23,13 c0.87,0,1.66-0.36,2.24-0.95c0.6,0.6,1.4,0.95,2.31,0.95c0.87,0,1.65-0.36,2.23-0.93c0.59,0.57,1.39,0.93,2.29,0.93 c0.84,0,1.64-0.35,2.24-0.95c0.58,0.59,1.37,0.95,2.24,0.95c0.08,0,0.15-0.02,0.23-0.03V19H5z\"/></g></g>");
                    content.AddComponentParameter(39, "Text", L["NoSalesType"].Value);
                    content.CloseComponent();
                }
                else
                {
                    content.OpenComponent<MasterDetail>(40);
                    content.AddComponentParameter(41, "Label", L["SalesTypesTitle"].Value);
                    content.AddComponentParameter(42, "BackLabel", L["Back"].Value);
                    content.AddAttribute(43, "ChildContent", (RenderFragment)(detail =>
                    {
                        // Every panel shares sequence 44 because the loop repeats one call site;
                        // the key set below is what tells the panels apart.
                        foreach (var salesType in _SalesTypes)
                        {
                            detail.OpenComponent<MasterDetailPanel>(44);
                            detail.AddComponentParameter(45, "Title", salesType.Name);
                            detail.AddComponentParameter(46, "Subtitle", salesType.Description);
                            detail.AddAttribute(47, "ChildContent", (RenderFragment)(panel =>
                            {
                                panel.OpenComponent<SalesTypeForm>(48);
                                panel.AddComponentParameter(49, "SalesType", salesType);
                                // A save only calls StateHasChanged, so the panel title and
                                // subtitle show whatever the shared salesType instance holds, with
                                // no fetch from the API.
                                panel.AddComponentParameter(50, "Saved", EventCallback.Factory.Create(this, StateHasChanged));
                                panel.CloseComponent();
                            }));
                            // Keying by the sales type instance makes Blazor match each panel and
                            // its form state to the same item rather than to its position in the
                            // list.
                            detail.SetKey(salesType);
                            detail.CloseComponent();
                        }
                    }));
                    content.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();
    }
}
