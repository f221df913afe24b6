/*
 * Shows a modal card on the pad where the user enters BO WEB credentials into a
 * CarreBOLoginDialogModel, with a header title and close button, an optional message, user and
 * password fields, a show-password checkbox and a validate button. The component subscribes to the
 * view model's PropertyChanged when it initializes and unsubscribes on Dispose, and any property
 * change queues a re-render. Edits flow back by setting the view model's properties from
 * callbacks, while close and validate run the view model's commands and leave the outcome to them.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using static SelvoLio.Resources.Languages.AccountSettingsRes;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Identifiants Carré BO WEB, saisis sur le pad
/// (cf. <see cref="CarreBOLoginDialogModel"/>).
/// </summary>
public class PadBoLoginModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Must be supplied before OnInitialized runs, because the subscription there dereferences it;
    /// the null! initializer only silences the nullable warning, so a missing parameter fails at
    /// that point.
    /// </summary>
    [Parameter][EditorRequired] public CarreBOLoginDialogModel Vm { get; set; } = null!;

    /// <summary>
    /// Paired with the unsubscription in Dispose; without it the view model would keep a reference
    /// to this component and keep re-rendering it after removal.
    /// </summary>
    protected override void OnInitialized() => Vm.PropertyChanged += OnChanged;

    /// <summary>
    /// Every property name triggers a re-render, and InvokeAsync moves StateHasChanged onto the
    /// renderer's dispatcher in case the view model raises the event from another thread; the
    /// returned task is not awaited.
    /// </summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
        => InvokeAsync(StateHasChanged);

    public void Dispose() => Vm.PropertyChanged -= OnChanged;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers here are fixed literals, not counters, so the diff can match elements
        // between renders.
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "Form", PadModal.EForm.Card);
        builder.AddComponentParameter(2, "ZIndex", 9000);
        builder.AddComponentParameter(3, "PanelClass", "bol-panel");
        // The cast turns the method group into a RenderFragment delegate, since AddAttribute takes
        // the value as object.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderContent);
        builder.CloseComponent();
        // The style block is a sibling of the modal and is emitted again on every render.
        builder.AddMarkupContent(5, Style);
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.AddAttribute(1, "class", "bol-head");
        builder.OpenElement(2, "span");
        builder.AddContent(3, Vm.Title);
        builder.CloseElement();
        builder.OpenElement(4, "button");
        builder.AddAttribute(5, "type", "button");
        builder.AddAttribute(6, "aria-label", "Fermer");
        // Closing only executes CancelCommand with a null parameter; this component hides nothing
        // itself.
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Vm.CancelCommand.Execute(null); }));
        builder.AddMarkupContent(8, "✕");
        builder.CloseElement();
        builder.CloseElement();

        // The paragraph exists only while Message is non-empty, and its fixed sequence numbers
        // keep the following elements matched whether it is present or not.
        if (!string.IsNullOrEmpty(Vm.Message))
        {
            builder.OpenElement(9, "p");
            builder.AddAttribute(10, "class", "bol-msg");
            builder.AddContent(11, Vm.Message);
            builder.CloseElement();
        }

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "bol-body");
        builder.AddMarkupContent(14, "<b>Identifiants BO WEB</b>");

        builder.OpenComponent<PadField>(15);
        // Id and Password come from the static import of AccountSettingsRes.
        builder.AddComponentParameter(16, "Label", Id);
        builder.AddComponentParameter(17, "Value", Vm.WebApiUser);
        builder.AddComponentParameter(18, "ValueChanged",
            EventCallback.Factory.Create<string>(this, (string value) => { Vm.WebApiUser = value; }));
        builder.CloseComponent();

        builder.OpenComponent<PadField>(19);
        builder.AddComponentParameter(20, "Label", Password);
        // The field masks input exactly when clear text is off, so ticking the checkbox below
        // flips this parameter on the next render.
        builder.AddComponentParameter(21, "IsPassword", !Vm.IsPasswordClearText);
        builder.AddComponentParameter(22, "Value", Vm.WebApiPassword);
        builder.AddComponentParameter(23, "ValueChanged",
            EventCallback.Factory.Create<string>(this, (string value) => { Vm.WebApiPassword = value; }));
        builder.CloseComponent();

        builder.OpenElement(24, "label");
        builder.OpenElement(25, "input");
        builder.AddAttribute(26, "type", "checkbox");
        builder.AddAttribute(27, "checked", BindConverter.FormatValue(Vm.IsPasswordClearText));
        // CreateBinder parses the checkbox value to bool and writes it to the view model;
        // SetUpdatesAttributeName tells the renderer this event updates "checked", keeping its
        // copy of the attribute in sync.
        builder.AddAttribute(28, "onchange", EventCallback.Factory.CreateBinder(this,
            (bool value) => { Vm.IsPasswordClearText = value; }, Vm.IsPasswordClearText));
        builder.SetUpdatesAttributeName("checked");
        builder.CloseElement();
        builder.AddContent(29, "Afficher le mot de passe");
        builder.CloseElement();

        builder.OpenElement(30, "button");
        builder.AddAttribute(31, "type", "button");
        // Validation itself is left to ValidCommand, run with a null parameter.
        builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Vm.ValidCommand.Execute(null); }));
        builder.AddContent(33, AppRes.Valid);
        builder.CloseElement();

        builder.CloseElement();
    }

    private const string Style = """
        <style>
        .bol-panel {
            width: 100%;
            max-width: 360px;
            background: var(--p-background, #fafafa);
            border-radius: 10px;
        }

        .bol-head {
            display: flex;
            align-items: center;
            height: 60px;
            background: var(--p-primary, #dddddd);
            color: var(--p-on-primary, #111111);
        }

        .bol-head span {
            flex: 1;
            padding-left: 60px;
            font-size: 18px;
            font-weight: 700;
            text-align: center;
        }

        .bol-head button {
            width: 60px;
            height: 60px;
            border: none;
            background: transparent;
            color: inherit;
            font-size: 26px;
        }

        .bol-msg {
            margin: 8px 12px 0;
            color: var(--p-on-surface, #1e1e2e);
            text-align: center;
        }

        .bol-body {
            display: flex;
            flex-direction: column;
            padding: 10px;
            color: var(--p-on-surface, #1e1e2e);
        }

        .bol-body > * {
            margin-top: 10px;
        }

        .bol-body > :first-child {
            margin-top: 0;
        }

        .bol-body input:not([type=checkbox]),
        .bol-body > button {
            min-height: 48px;
            padding: 8px 12px;
            border: 1px solid #aaaaaa;
            border-radius: 8px;
            background: var(--p-surface, #ffffff);
            color: inherit;
            font: inherit;
        }

        .bol-body input[type=checkbox] {
            width: 24px;
            height: 24px;
            margin-right: 10px;
            vertical-align: middle;
        }

        .bol-body > button {
            font-weight: 700;
        }
        </style>
        """;
}
