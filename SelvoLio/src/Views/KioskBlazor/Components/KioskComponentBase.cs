using System;

using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.Views.KioskBlazor.Theming;

using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;

using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.KioskBlazor.Components
{
    /// <summary>
    /// Base des composants Blazor du kiosque : accès à la session par injection et rafraîchissement
    /// filtré par flags. Chaque composant déclare les EKioskChange qui le concernent.
    /// </summary>
    public abstract class KioskComponentBase : ComponentBase, IDisposable
    {
        private bool _IsRenderPending;

        /// <summary>Flags de changements session qui provoquent un re-rendu de ce composant.</summary>
        protected abstract EKioskChange Mask { get; }

        /// <summary>Session d'état partagée du kiosque.</summary>
        [Inject]
        protected KioskBlazorSession Session { get; set; } = null!;

        /// <summary>Thème actif (résolution de couleurs/icônes).</summary>
        protected KioskBlazorTheme Theme => Session.Theme;

        /// <summary>Configuration d'apparence générale (accès court-circuité pour les boutons).</summary>
        protected KioskGeneralAppearanceConfig? General => Session.KioskAppearanceConfig?.General;

        /// <summary>Bouton fermer/retour : override local, sinon GeneralConfig.</summary>
        protected UIImageButtonConfig? CloseButton(UIImageButtonConfig? overrideButton = null)
        {
            return overrideButton ?? General?.CloseButton;
        }

        /// <summary>Bouton info : override local, sinon GeneralConfig.</summary>
        protected UIImageButtonConfig? InfoButton(UIImageButtonConfig? overrideButton = null)
        {
            return overrideButton ?? General?.InfoButton;
        }

        protected override void OnInitialized()
        {
            // Paired with the unsubscribe in Dispose; without it a removed component would keep
            // being called on session changes.
            Session.Changed += OnSessionChanged;
        }

        private void OnSessionChanged(EKioskChange changes)
        {
            // Bitwise test: changes sharing no flag with Mask are ignored.
            if ((changes & Mask) == 0)
            {
                return;
            }

            Refresh();
        }

        /// <summary>Demande un re-rendu du composant.</summary>
        protected void Refresh()
        {
            // Set before StateHasChanged so ShouldRender lets this render through.
            _IsRenderPending = true;
            StateHasChanged();
        }

        protected override bool ShouldRender()
        {
            // Only renders requested through Refresh go through; the flag is consumed so renders
            // triggered any other way are skipped, apart from the first render, which Blazor
            // always performs.
            bool shouldRender = _IsRenderPending;
            _IsRenderPending = false;

            return shouldRender;
        }

        public virtual void Dispose()
        {
            Session.Changed -= OnSessionChanged;
        }
    }
}
