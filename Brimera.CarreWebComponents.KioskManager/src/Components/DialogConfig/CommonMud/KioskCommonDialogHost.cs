/*
 * Shows whichever dialog the injected dialog service currently holds, choosing a Mud dialog
 * component from the runtime type of `CurrentDialogModel` and passing the model in as its
 * `ViewModel` parameter. The host subscribes to `OnDialogChanged` when initialized and
 * unsubscribes on dispose, so every change in the service triggers a re-render. When the model is
 * null or of an unlisted type, nothing is rendered.
 */
using System;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    public class KioskCommonDialogHost : ComponentBase, IDisposable
    {
        [Inject] BlazorDialogService DialogService { get; set; } = default!;

        protected override void OnInitialized()
        {
            DialogService.OnDialogChanged += Refresh;
        }

        /// <summary>
        /// `InvokeAsync` runs `StateHasChanged` on the renderer's dispatcher, whichever thread
        /// raises the service event.
        /// </summary>
        private void Refresh() => InvokeAsync(StateHasChanged);

        public void Dispose()
        {
            // Detaching the handler stops the service from holding this host and calling
            // `StateHasChanged` after the host has been disposed.
            DialogService.OnDialogChanged -= Refresh;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var model = DialogService.CurrentDialogModel;

            // This check must come before the plain `MessageDialogModel` branch. Otherwise confirm
            // dialogs would match that branch first and be shown as plain messages.
            if (model is MessageDialogModel confirm && confirm.IsConfirmDialog)
            {
                // Sequence numbers step by two because `RenderDialog` uses both n and n+1. Each
                // dialog type therefore gets its own range in the render tree.
                RenderDialog<MudConfirmInputDialog>(builder, 0, confirm);
            }
            else if (model is MessageDialogModel message)
            {
                RenderDialog<MudMessageDialog>(builder, 2, message);
            }
            else if (model is NumberInputDialogModel numberInput)
            {
                RenderDialog<MudNumberInputDialog>(builder, 4, numberInput);
            }
            else if (model is MarginInputDialogModel marginInput)
            {
                RenderDialog<MudMarginInputDialog>(builder, 6, marginInput);
            }
            else if (model is ChoiceDialogModel choice)
            {
                RenderDialog<MudChoiceDialog>(builder, 8, choice);
            }
            else if (model is MultiChoiceDialogModel multiChoice)
            {
                RenderDialog<MudMultiChoiceDialog>(builder, 10, multiChoice);
            }
            else if (model is EntryInputDialogModel entryInput)
            {
                RenderDialog<MudEntryInputDialog>(builder, 12, entryInput);
            }
            else if (model is EditorInputDialogModel editorInput)
            {
                RenderDialog<MudEditorInputDialog>(builder, 14, editorInput);
            }
            else if (model is InfoInputDialogModel infoInput)
            {
                RenderDialog<MudInfoInputDialog>(builder, 16, infoInput);
            }
            else if (model is ColorSelectDialogModel colorSelect)
            {
                RenderDialog<MudColorSelectDialog>(builder, 18, colorSelect);
            }
            else if (model is NumberStepperDialogModel numberStepper)
            {
                RenderDialog<MudNumberStepperDialog>(builder, 20, numberStepper);
            }
        }

        /// <summary>
        /// Opens a `TDialog` component at `sequence` and sets its `ViewModel` parameter at
        /// `sequence + 1`. The model is passed as `object`, so the parameter type is not checked at
        /// compile time.
        /// </summary>
        private static void RenderDialog<TDialog>(RenderTreeBuilder builder, int sequence, object viewModel)
            where TDialog : IComponent
        {
            builder.OpenComponent<TDialog>(sequence);
            builder.AddComponentParameter(sequence + 1, "ViewModel", viewModel);
            builder.CloseComponent();
        }
    }
}
