/*
 * Renders the tablet user-selection dialog and rerenders when the view model's properties or its
 * Users collection change. A flag coalesces a burst of notifications into a single queued render.
 * Subscriptions made on initialization are removed on dispose.
 */
namespace SelvoLio.Views.PosHost
{
    using System;
    using System.Threading;
    using Brimera.Objects;
    using SelvoLio.ViewModels;
    using CommunityToolkit.Mvvm.Input;
    using Microsoft.AspNetCore.Components;

    /// <summary>Liste de sélection d'un utilisateur sur tablette : fonctionnelle en lieu et place de UserSelectOverlayShared.xaml
    /// (tuiles utilisateur, onglets « planifiés/tous » si OnlyPlanifiedUsers, fermer, rafraîchir).</summary>
    public partial class PadUserSelectModal: ComponentBase,
                                             IDisposable
    {
        #region Properties

        /// <summary>Vue-modèle de l'overlay, en étroite dépendance (app/DESIGN.md §1.3) : ni VM ni page n’est injectée dans l’overlay.</summary>
        [Parameter][EditorRequired] public UserSelectOverlayViewModel? Vm { get; set; }

        #endregion
        #region Viewmodel

        protected override void OnInitialized()
        {
            Vm!.PropertyChanged += OnChanged;
            // Dispose detaches from Vm.Users, so the handler is only removed if that property
            // still holds the same collection instance.
            Vm.Users.CollectionChanged += OnUsersChanged;
        }

        private void OnChanged(
            Object? sender,
            System.ComponentModel.PropertyChangedEventArgs e)
            => Invalidate();

        private void OnUsersChanged(
            Object? sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            => Invalidate();

        /// <summary>
        /// Exchange sets the flag to 1 and returns the old value, so a 1 means a render is already
        /// queued and this call is dropped; the yield lets the notifications that follow arrive
        /// first, and clearing the flag before StateHasChanged ensures that changes made during the
        /// render queue another one.
        /// </summary>
        private void Invalidate()
        {
            if (Interlocked.Exchange(
                                     ref _RenderQueued,
                                     1) == 1)
            {
                return;
            }

            InvokeAsync(
                        async () =>
                        {
                            await System.Threading.Tasks.Task.Yield();
                            Interlocked.Exchange(
                                                 ref _RenderQueued,
                                                 0);
                            StateHasChanged();
                        });
        }

        /// <summary>
        /// 0 means no render is queued, 1 means one is pending.
        /// </summary>
        private Int32 _RenderQueued;

        public void Dispose()
        {
            Vm!.PropertyChanged -= OnChanged;
            Vm.Users.CollectionChanged -= OnUsersChanged;
        }
        #endregion
    }
}
