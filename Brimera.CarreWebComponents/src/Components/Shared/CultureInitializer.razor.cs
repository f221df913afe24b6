using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.Components.Shared;

/// <summary>
/// Componente wrapper per App.razor: inizializza la culture e rende il contenuto figlio
/// </summary>
public class CultureInitializer : ComponentBase, IDisposable
{
    /// <summary>
    /// Componente figlio
    /// </summary>
    [Parameter] public RenderFragment ChildContent { get; set; } = default!;

    [Inject] private NavigationManager NavigationManager { get; set; } = default!;

    [Inject] private ICultureProvider CultureProvider { get; set; } = default!;

    /// <summary>
    /// Al primo rendering inizializza il provider della culture a partire dall'URI corrente
    /// e si registra alle notifiche di modifica della culture
    /// </summary>
    /// <param name="firstRender">se primo rendering, avvia l'inizializzazione della culture</param>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // JS interop is unavailable during prerendering, so initialization from the URI waits for
        // the first interactive render and runs only once per component instance.
        if (firstRender)
        {
            await CultureProvider.InitializeAsync(NavigationManager.Uri);
            // The subscription is added only after initialization, so a change raised by another
            // instance cannot refresh this one before its culture is set.
            CultureProvider.CultureChanged += OnCultureChanged; // quando arriva notifica, quindi qualsiasi istanza esegue comando di modifica culture
            // Forces a re-render so child content is drawn again with the culture just
            // initialized.
            StateHasChanged();
        }
    }
    /// <summary>
    /// A ogni modifica della culture da una qualsiasi istanza, verifica di essere nel context
    /// enqueue una azione con StateHasChanged() in modo che nel context sia sicuro eseguire
    /// </summary>
    private void OnCultureChanged(object? sender, EventArgs e)
    {
        // The event may be raised off this component's synchronization context; InvokeAsync queues
        // the re-render onto it.
        InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// il Dispose di routine rimuove listener
    /// </summary>
    public void Dispose()
    {
        // Without this the provider keeps a reference to the disposed component and keeps invoking
        // its handler.
        CultureProvider.CultureChanged -= OnCultureChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, ChildContent);
    }
}
