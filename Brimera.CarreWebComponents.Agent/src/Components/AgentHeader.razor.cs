using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Brimera.Blazor.Core.Layout;

namespace Brimera.CarreWebComponents.Agent.Components;

// L'en-tête de l'agent : le titre dans le bandeau, avec en option une petite
// mention en queue. Quand OnTitleClick est câblé, le titre devient cliquable.
[Authorize]
public partial class AgentHeader : ComponentBase
   {
   /// <summary>
   /// The title is drawn in the left section after LeftSection. PageHeader gets an empty Title of
   /// its own, so the title is not rendered twice.
   /// </summary>
   [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;

   [Parameter] public RenderFragment? LeftSection { get; set; }
   [Parameter] public RenderFragment? RightSection { get; set; }

   // Rend le titre cliquable.
   [Parameter] public EventCallback OnTitleClick { get; set; }

   // Petite mention en queue du titre cliquable, rendue seulement si elle n'est
   // pas vide, et l'infobulle de ce titre.
   [Parameter] public string? TitleMark { get; set; }
   [Parameter] public string? TitleHint { get; set; }
   }
