using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using SelvoLio.Views.KioskBlazor.State;

using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows
{
    /// <summary>Flux d'overlay steppable (adjectifs, modificateurs, sets…) : suivi d'index, validation et shake.</summary>
    public abstract class KioskStepFlowBase<TResult> : KioskOverlayModel<TResult>, ICancellableOverlay
    {
        protected KioskStepFlowBase(KioskBlazorSession session, Product product)
        {
            Session = session;
            Product = product;

            // Name may be null; the empty fallback keeps the translation default non-null, and
            // ExternalRef is preferred as the lookup key when present.
            string baseName = product.Name ?? string.Empty;
            ProductName = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? baseName, baseName);
            ProductImageUrl = session.Theme.ProductImageUrl(product, Theming.EKioskImageSize.Thumbnail);
        }

        protected KioskBlazorSession Session { get; }

        /// <summary>Configuration d'apparence kiosque (accès court-circuité pour les boutons).</summary>
        protected KioskAppearanceConfig Config => Session.KioskAppearanceConfig;

        public Product Product { get; }

        public string ProductName { get; }

        /// <summary>Image du produit (miniature) affichée dans le header du flux.</summary>
        public string ProductImageUrl { get; }

        public int CurrentIndex { get; protected set; }

        public bool IsFirstStep => CurrentIndex <= 0;

        public bool IsLastStep => CurrentIndex >= StepCount - 1;

        /// <summary>Incrémenté à chaque choix invalide pour rejouer l'animation de secousse définie par le thème.</summary>
        public int ShakeVersion { get; private set; }

        /// <summary>Nombre total d'étapes (affichage header + vérification de complétude).</summary>
        public abstract int StepCount { get; }

        /// <summary>Total courant du produit (base + choix), mis à jour à chaque sélection.</summary>
        public decimal TotalPrice { get; protected set; }

        /// <summary>Message texte de la zone de validation (états « Pas de sélection » / « Choix invalide »).</summary>
        public string ValidationMessage { get; protected set; } = string.Empty;

        /// <summary>Récapitulatif des choix déjà faits (lignes « Choix 1 », « Choix 2 »… séparées par \n).</summary>
        public string PreviousSelectionsText { get; protected set; } = string.Empty;

        /// <summary>Avance automatiquement à l'étape suivante après une sélection valide (sauf à la dernière étape).</summary>
        protected virtual bool IsAutoAdvanceEnabled => true;

        /// <summary>Délai laissant à l'animation de sélection le temps de se jouer avant l'AutoAdvance.</summary>
        protected virtual int AutoAdvanceDelayMs => 300;

        public abstract void Cancel();

        protected void TriggerShake()
        {
            // A counter rather than a bool so every new invalid choice changes the value and
            // replays the shake, even several in a row.
            ShakeVersion++;
            NotifyChanged();
        }

        /// <summary>Indique si l'étape cible peut être atteinte (navigation par les boutons d'étape).</summary>
        protected static bool CanReachStep(int targetIndex, int lastCompletedIndex, int currentIndex)
        {
            // The first step is always reachable so the customer can go back to the start at any
            // time.
            if (targetIndex == 0)
            {
                return true;
            }

            // At most one step past the completed run or the current step, whichever is further;
            // e.g. lastCompleted=1, current=3 gives max(2, 4)=4, so steps 0..4 are reachable.
            return targetIndex <= Math.Max(lastCompletedIndex + 1, currentIndex + 1);
        }

        /// <summary>Index de la dernière étape complétée d'affilée depuis le début (-1 si la première étape ne l'est pas).</summary>
        protected static int LastCompletedIndex(IEnumerable<bool> completedFlags)
        {
            // Stays -1 when the first flag is false or the sequence is empty.
            int index = -1;
            int i = 0;

            foreach (bool completed in completedFlags)
            {
                // Stops at the first gap: flags true,true,false,true give 1, not 3.
                if (!completed)
                {
                    break;
                }

                index = i;
                i++;
            }

            return index;
        }

        /// <summary>Enchaîne vers l'étape suivante (ou la validation à la dernière) sauf si le flux est déjà terminé.</summary>
        protected async Task AutoAdvanceAsync(Func<Task> valid, Action next)
        {
            if (!IsAutoAdvanceEnabled)
            {
                return;
            }

            // Lets the selection animation play before moving on.
            await Task.Delay(AutoAdvanceDelayMs);

            // Re-checked after the delay because the flow may have been validated or cancelled
            // meanwhile; without it the flow could complete twice.
            if (IsCompleted)
            {
                return;
            }

            // The last step validates instead of moving the index past StepCount - 1.
            if (IsLastStep)
            {
                await valid();
            }
            else
            {
                next();
            }
        }
    }
}
