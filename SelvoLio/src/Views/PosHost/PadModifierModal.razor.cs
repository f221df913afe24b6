/*
 * Renders the tablet modifier-selection dialog from the view model it receives as a parameter and
 * rerenders whenever that model changes. On initialization it subscribes to the model's property
 * changes and builds two watchers, one over the current modifier items and one over the step list,
 * each given Invalidate as its callback. Every one of these paths ends in Invalidate, which queues
 * StateHasChanged on the component's dispatcher. The computed properties turn model state into
 * step dots, button labels and the total line. Dispose removes the subscription and disposes the
 * watchers.
 */
namespace SelvoLio.Views.PosHost
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SelvoLio.ViewModels;
    using Brimera.Objects.Pos;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;

    /// <summary>Saisie des suppléments sur tablette : fonctionnelle en lieu et place de FrameModifierOverlayShared.xaml.</summary>
    public partial class PadModifierModal: ComponentBase,
                                           IDisposable
    {
        #region Properties

        /// <summary>Vue-modèle de l'overlay, en étroite dépendance (app/DESIGN.md §1.3) : ni VM ni page n’est injectée dans l’overlay.</summary>
        [Parameter][EditorRequired] public PosDetailModifierOverlayViewModel? Vm { get; set; }

        #endregion
        #region Viewmodel

        /// <summary>
        /// Vm is dereferenced without a check, so the parameter must be supplied before
        /// initialization; EditorRequired only raises a warning when it is missing.
        /// </summary>
        protected override void OnInitialized()
        {
            Vm!.PropertyChanged += OnChanged;
            // The watcher is built over this collection instance with Invalidate as the callback
            // it runs when it reports a change.
            _ItemsWatcher =
                new(
                Vm.CurrentModifierItems,
                Invalidate);
            _StepsWatcher =
                new(
                Vm.ProductModifierList,
                Invalidate);
        }

        private void OnChanged(
            Object? sender,
            System.ComponentModel.PropertyChangedEventArgs e)
            => Invalidate();

        /// <summary>
        /// InvokeAsync moves the render request onto the component's dispatcher, so notifications
        /// raised on other threads can still trigger a rerender; the returned task is not awaited.
        /// </summary>
        private void Invalidate()
            => InvokeAsync(StateHasChanged);

        private PadCollectionWatcher<PosModifierSalesOrderDetailModel>? _ItemsWatcher;
        private PadCollectionWatcher<PosProductModifierModel>? _StepsWatcher;
        /// <summary>
        /// Rebuilt on each read, giving one dot per step: a step with Index 0 shows as 1, and a dot
        /// is current only when it is the same object as SelectedProductModifier; tapping it runs
        /// that step's select command with the step itself.
        /// </summary>
        private IReadOnlyList<PadStepDot> Dots
            => [..Vm!.ProductModifierList.Select(step =>
                                                 new PadStepDot(
                                                        step.Index + 1,
                                                        step.TranslatedPageName,
                                                        ReferenceEquals(
                                                                        step,
                                                                        Vm.SelectedProductModifier),
                                                        step.IsCompleted,
                                                        () =>
                                                        {
                                                            step.SelectProductModifierCommand?.Execute(
                                                                                                       step);
                                                        }))];
        /// <summary>
        /// On the first step the left button cancels the whole dialog instead of going back.
        /// </summary>
        private void Left()
        {
            if (Vm!.IsFirstStep)
            {
                Vm.CancelCommand.Execute(
                                         null);
                return;
            }

            Vm.PreviousStepCommand.Execute(
                                           null);
        }
        private PosProductModifierConfig? Config
            => Vm!.PosAppearanceConfig?.ProductModifier;
        /// <summary>
        /// A configured text is used when it has visible characters, otherwise the built-in label.
        /// </summary>
        private String LeftText
            => Vm!.IsFirstStep
                ? Text(
                       Config?.CancelButton?.Text?.Text,
                       "Annuler")
                : Text(
                       Config?.BackButton?.Text?.Text,
                       "Retour");

        private String RightText
            => Vm!.IsLastStep
                ? Text(
                       Config?.FinishButton?.Text?.Text,
                       "Terminer")
                : Text(
                       Config?.NextButton?.Text?.Text,
                       "Suivant");

        /// <summary>
        /// With no configured label this gives "TOTAL" followed by a space and the amount as
        /// formatted by FormatAmount.
        /// </summary>
        private String TotalText
            => Text(
                    Config?.TotalLabel?.Text,
                    "TOTAL") + " " +
               Brimera.ApplicationObjects.SystemConfig.FormatAmount(
                                                                    Vm!.TotalPrice);

        /// <summary>
        /// Returns configured unless it is null, empty or only whitespace; "   " therefore yields
        /// the fallback.
        /// </summary>
        private static String Text(
            String?configured,
            String fallback)
            => !String.IsNullOrWhiteSpace(
                                          configured)
                ? configured
                : fallback;

        /// <summary>
        /// Unsubscribing releases the reference the view model's event holds to this component.
        /// </summary>
        public void Dispose()
        {
            Vm!.PropertyChanged -= OnChanged;
            _ItemsWatcher?.Dispose();
            _StepsWatcher?.Dispose();
        }
        #endregion
    }
}
