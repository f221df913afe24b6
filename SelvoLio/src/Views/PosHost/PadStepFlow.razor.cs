using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

public partial class PadStepFlow
{
    /// <summary>En-tête de la modale. Phrase à l'impératif — c'est elle qui appelle la saisie.
    /// Exemple : <c>CATEGORIE : TYPE DE BOISSON, 2 PLUS UN CHOIX LIBRE</c>.</summary>
    [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;

    /// <summary>Étapes de la ligne. Un modificateur n'en a qu'une : la barre d'étapes ne
    /// s'affiche alors pas.</summary>
    [Parameter] public IReadOnlyList<PadStepDot> Steps { get; set; } = Array.Empty<PadStepDot>();

    /// <summary>Prix de la ligne, affiché entre les deux actions. Vide en modificateur.</summary>
    [Parameter] public string TotalText { get; set; } = string.Empty;

    /// <summary>Action de gauche — « Précédent » ou « Annuler ».</summary>
    [Parameter, EditorRequired] public string LeftText { get; set; } = string.Empty;

    /// <summary>Action de droite — « Suivant » ou « Confirmer ».</summary>
    [Parameter, EditorRequired] public string RightText { get; set; } = string.Empty;

    /// <summary>Récapitulatif des étapes déjà franchies, par exemple : <c>petit jus de fruit
    /// sans glace</c>. Vide — le cas du modificateur — le bandeau ne s'affiche pas.</summary>
    [Parameter] public string PreviousSelections { get; set; }

    /// <summary>Règle de sélection, par exemple : <c>choix libre</c>, <c>choisir 2 options</c>,
    /// <c>cocher plusieurs options</c> ou <c>1 choix obligatoire</c>.</summary>
    [Parameter] public string Rule { get; set; }

    /// <summary>
    /// Footer left button. The sheet only raises the event: whether it means back or cancel is up
    /// to the parent, which sets LeftText to match.
    /// </summary>
    [Parameter] public EventCallback OnLeft { get; set; }
    /// <summary>
    /// Footer right button. Next and confirm are told apart only by the parent, through RightText.
    /// </summary>
    [Parameter] public EventCallback OnRight { get; set; }

    /// <summary>Croix « Fermer » du coin haut-droit.</summary>
    [Parameter] public EventCallback OnClose { get; set; }

    /// <summary>
    /// Zone centrale : la pile de composants des étapes.
    /// </summary>
    [Parameter] public RenderFragment ChildContent { get; set; } = default!;

    /// <summary>Empilement de la modale, transmis tel quel en <c>ZIndex=</c>.</summary>
    [Parameter] public int ZIndex { get; set; } = 9000;

    /// <summary>
    /// Returns the extra CSS class for a step number. Being the current step takes precedence over
    /// being completed, so a revisited step is shown ringed, not filled.
    /// </summary>
    private static string DotState(PadStepDot dot)
    {
        if (dot.IsSelected) return "stp-num-on";
        // A step that is neither current nor completed gets an empty class and keeps the plain
        // stp-num look.
        return dot.IsCompleted ? "stp-num-done" : string.Empty;
    }
}
