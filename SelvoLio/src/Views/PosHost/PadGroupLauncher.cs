/*
 * Renders a full-screen page for one of two view models: a home list of store groups
 * (BOGroupHomeViewModel) or an app launcher for one chosen group (BOGroupLaunchViewModel). On
 * initialization the component subscribes to the view model's PropertyChanged event. For the
 * launcher it also subscribes to ApplicationObjects.CollectionChanged. Each event queues a
 * re-render, and Dispose removes the same handlers. Every button forwards its click to a
 * view-model command, so navigation and refresh logic stay in the view model, while
 * BuildRenderTree writes the markup by hand.
 */
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SelvoLio.Views.PosHost;

public partial class PadGroupLauncher : ComponentBase, IDisposable
{
  /// <summary>
  /// Every render ends by emitting this block as raw markup. The colors fall back to fixed values
  /// when the --p- custom properties are unset.
  /// </summary>
  private const string Styles =
    "<style>\r\n" +
    "    .pgl { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); }\r\n" +
    "    .pgl small, .pgl-group span { display: block; }\r\n" +
    "    .pgl button { min-height: 48px; padding: 10px; margin: 4px; border: 1px solid #aaa; border-radius: 8px; background: var(--p-surface, white); color: inherit; font: inherit; }\r\n" +
    "    .pgl main { flex: 1; overflow-y: auto; padding: 8px; }\r\n" +
    "    .pgl-group { display: block; width: calc(100% - 8px); text-align: left; }\r\n" +
    "    .pgl aside { position: absolute; top: 60px; right: 0; bottom: 0; left: 0; display: flex; align-items: center; justify-content: center; background: #ffffffcc; }\r\n" +
    "</style>";

  /// <summary>
  /// Must be set before OnInitialized, which dereferences it to subscribe. Its runtime type picks
  /// the layout: other types get only the header, an empty main and the busy overlay.
  /// </summary>
  [Parameter, EditorRequired] public BasePageViewModel Vm { get; set; } = default!;

  protected override void OnInitialized()
  {
    Vm.PropertyChanged += Changed;
    // Only the launcher's tiles come from a collection, so adding or removing items must trigger a
    // re-render even when no property changes.
    if (Vm is BOGroupLaunchViewModel launch)
    {
      launch.ApplicationObjects.CollectionChanged += CollectionChanged;
    }
  }

  /// <summary>
  /// Runs the GoBackwardCommand of whichever of the two known view models is present. For any other
  /// type the click does nothing.
  /// </summary>
  private void Back()
  {
    if (Vm is BOGroupHomeViewModel home)
    {
      home.GoBackwardCommand.Execute(null);
    }
    else if (Vm is BOGroupLaunchViewModel launch)
    {
      launch.GoBackwardCommand.Execute(null);
    }
  }

  /// <summary>
  /// Follows the same type dispatch as Back, running OptionsCommand instead.
  /// </summary>
  private void Options()
  {
    if (Vm is BOGroupHomeViewModel home)
    {
      home.OptionsCommand.Execute(null);
    }
    else if (Vm is BOGroupLaunchViewModel launch)
    {
      launch.OptionsCommand.Execute(null);
    }
  }

  private void Changed(object? sender, PropertyChangedEventArgs args)
  {
    // InvokeAsync queues StateHasChanged on the component's dispatcher, because the view model may
    // raise the event from another thread.
    InvokeAsync(StateHasChanged);
  }

  private void CollectionChanged(object? sender, NotifyCollectionChangedEventArgs args)
  {
    // Handles collection changes the same way as property changes: it schedules a full re-render.
    InvokeAsync(StateHasChanged);
  }

  public void Dispose()
  {
    // Mirrors OnInitialized, so the view model stops holding a reference to this component through
    // its handlers.
    Vm.PropertyChanged -= Changed;
    if (Vm is BOGroupLaunchViewModel launch)
    {
      launch.ApplicationObjects.CollectionChanged -= CollectionChanged;
    }
  }

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    // Sequence numbers are fixed per source position so the renderer can match frames between
    // renders. Inside the loops the same numbers repeat, and SetKey tells the items apart.
    builder.OpenElement(0, "section");
    builder.AddAttribute(1, "class", "pgl");

    builder.OpenElement(2, "header");
    builder.AddAttribute(3, "class", "phd");
    builder.OpenComponent<PadHeaderButton>(4);
    builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create(this, Back));
    builder.CloseComponent();
    builder.AddMarkupContent(6, "\r\n        ");

    builder.OpenElement(7, "b");
    builder.AddAttribute(8, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.DisplayViewModelNameCommand.Execute(null)));
    // The home view model shows GroupsTitle. Any other type, including the launcher, shows
    // GroupHomeTitle.
    builder.AddContent(9, Vm is BOGroupHomeViewModel ? PadRes.GroupsTitle : PadRes.GroupHomeTitle);
    if (Vm is BOGroupLaunchViewModel current)
    {
      builder.OpenElement(10, "small");
      // If UserStoreGroupModel is null, the content is null and the small element renders empty.
      builder.AddContent(11, current.UserStoreGroupModel?.GroupName);
      builder.CloseElement();
    }
    if (Vm.IsViewModelNameVisible)
    {
      builder.OpenElement(12, "small");
      builder.AddContent(13, Vm.ViewModelName);
      builder.CloseElement();
    }
    builder.CloseElement();
    builder.AddMarkupContent(14, "\r\n        ");

    builder.OpenElement(15, "button");
    builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Options));
    builder.AddAttribute(17, "aria-label", "Options");
    builder.AddMarkupContent(18, "⋮");
    builder.CloseElement();
    builder.CloseElement();
    builder.AddMarkupContent(19, "\r\n    ");

    builder.OpenElement(20, "main");
    if (Vm is BOGroupHomeViewModel home)
    {
      builder.OpenElement(21, "p");
      builder.AddContent(22, home.TotalBusinessCount);
      builder.AddContent(23, " ");
      builder.AddContent(24, PadRes.Groups);
      builder.AddMarkupContent(25, " · ");
      builder.AddContent(26, home.TotalBusinessEntityCount);
      builder.AddContent(27, " ");
      builder.AddContent(28, PadRes.StoresLower);
      builder.AddMarkupContent(29, " · ");
      builder.AddContent(30, home.DisplayDate);
      builder.CloseElement();
      builder.AddMarkupContent(31, "\r\n            ");

      builder.OpenElement(32, "button");
      // A false boolean attribute is left out of the DOM, so the button is enabled whenever no
      // refresh is running.
      builder.AddAttribute(33, "disabled", home.IsRefreshing);
      builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.RefreshCommand.Execute(null)));
      builder.AddContent(35, PadRes.Refresh);
      builder.CloseElement();

      // Reload needs OptionsVisible. Settings also needs IsCarreMultiSite.
      if (home.OptionsVisible)
      {
        builder.OpenElement(36, "button");
        builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.ForceRefreshCommand.Execute(null)));
        builder.AddContent(38, PadRes.Reload);
        builder.CloseElement();

        if (home.IsCarreMultiSite)
        {
          builder.OpenElement(39, "button");
          builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.GotoSettingsCommand.Execute(null)));
          builder.AddContent(41, PadRes.Settings);
          builder.CloseElement();
        }
      }

      foreach (var group in home.Items)
      {
        builder.OpenElement(42, "button");
        builder.AddAttribute(43, "class", "pgl-group");
        // Each foreach iteration has its own group variable, so every button passes its own group
        // to the command.
        builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.GotoUserStoreGroupCommand.Execute(group)));
        // Keying by the group object lets the renderer keep each button's element when the list is
        // reordered.
        builder.SetKey(group);

        builder.OpenElement(45, "b");
        builder.AddContent(46, group.GroupName);
        builder.AddMarkupContent(47, " · ");
        builder.AddContent(48, group.UserStores.Count);
        builder.CloseElement();

        foreach (var store in group.UserStores)
        {
          builder.OpenElement(49, "span");
          // Groups with the IsRef flag get a leading star. Others get an empty prefix, so the name
          // lines stay aligned in the markup.
          builder.AddContent(50, store.Info.IsRef ? "★ " : "");
          builder.AddContent(51, store.Info.Name);
          builder.AddMarkupContent(52, " · ");
          builder.AddContent(53, store.Info.PostalCode);
          builder.AddContent(54, " ");
          builder.AddContent(55, store.Info.City);
          builder.AddMarkupContent(56, " · ");
          builder.AddContent(57, store.Online ? PadRes.Online : PadRes.Offline);
          builder.CloseElement();
        }

        builder.CloseElement();
      }
    }
    else if (Vm is BOGroupLaunchViewModel launch)
    {
      if (launch.OptionsVisible)
      {
        builder.OpenElement(58, "button");
        builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => launch.GotoConfigReloadCommand.Execute(null)));
        builder.AddContent(60, PadRes.RefreshStores);
        builder.CloseElement();
      }

      foreach (var app in launch.ApplicationObjects)
      {
        builder.OpenElement(61, "button");
        builder.AddAttribute(62, "class", "pgl-group");
        builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => launch.GotoAppCommand.Execute(app)));
        builder.SetKey(app);

        builder.OpenElement(64, "b");
        // The tile title depends on an exact image-name match. "produitsapp.png" gives
        // GroupProducts, and any other value, including a different case, gives Stores.
        builder.AddContent(65, app.Image == "produitsapp.png" ? PadRes.GroupProducts : PadRes.Stores);
        builder.CloseElement();
        builder.AddMarkupContent(66, "\r\n                    ");

        builder.OpenElement(67, "span");
        builder.AddContent(68, app.Description);
        builder.CloseElement();

        builder.CloseElement();
      }
    }
    builder.CloseElement();

    // The overlay sits inside the section after main. When IsBusy turns false, PropertyChanged
    // triggers a re-render that removes it.
    if (Vm.IsBusy)
    {
      builder.OpenComponent<PadBusy>(69);
      builder.AddComponentParameter(70, "Message", Vm.BusyMessage);
      builder.CloseComponent();
    }

    builder.CloseElement();
    builder.AddMarkupContent(71, "\r\n\r\n");
    // The style block is emitted after the section, outside it.
    builder.AddMarkupContent(72, Styles);
  }
}
