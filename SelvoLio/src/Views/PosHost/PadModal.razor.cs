using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Enveloppe d'ecran ouvert par un overlay VM — la copie du ModalWindow kiosk.
/// Carcasse plein ecran inchangee, mais aucune taille fixe sur son panneau : a la hauteur d'un
/// ecran borne, 825 px faisaient apparaitre une seconde fenetre derriere celle-ci. Ici le
/// panneau reste aussi grand que l'ecran ; il change d'apparence entre les deux mises en page
/// essayees (carre compact, feuille plein ecran). Le corps ecrit ce qu'il veut — titre et
/// croix du ModalWindow ne sont pas ternats ; on les amene au corps quand ecran par ecran en
/// aura besoin. Cycle de vie = celui de l'overlay, qui reste garant du modal alloue.
/// </summary>
public partial class PadModal
{
    /// <summary>A quoi ressemble le panneau. Modal : perdu au milieu. Sheet : plein ecran,
    /// coins arrondis, ombre portee — une feuille posee sur la borne.</summary>
    public enum EForm { Modal, Sheet }

    /// <summary>
    /// The body markup comes only from this fragment. The panel adds no title bar and no close
    /// button, so each screen that uses it draws its own.
    /// </summary>
    [Parameter, EditorRequired] public RenderFragment ChildContent { get; set; } = default!;

    /// <summary>Au-dessus d'OverlayContainer (9000).</summary>
    [Parameter] public int ZIndex { get; set; } = 9000;

    /// <summary>
    /// Modal is the default. Screens that want the full-screen sheet look must pass Sheet
    /// explicitly.
    /// </summary>
    [Parameter] public EForm Form { get; set; } = EForm.Modal;

    /// <summary>Classe CSS du panneau — chaque ecran donne les siennes dans son .razor.cs.</summary>
    [Parameter] public string? PanelClass { get; set; }

    /// <summary>Poignee affichee quand Form = Sheet.</summary>
    [Parameter] public bool ShowHandle { get; set; }
}
