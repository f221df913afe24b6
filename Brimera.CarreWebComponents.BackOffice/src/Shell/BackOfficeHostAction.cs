using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Une action exécutable du menu du backoffice : un libellé, un icône et le
/// traitement à lancer. Une action peut porter des <see cref="Children"/> : c'est alors
/// un sous-menu, présenté comme un groupe.
/// </summary>
/// <param name="Label">Libellé, qui sert aussi d'info-bulle.</param>
/// <param name="Icon">Icône de l'action.</param>
/// <param name="OpenAsync">Traitement lancé à l'activation.</param>
/// <param name="Code">Identifie l'action.</param>
/// <param name="Children">Actions imbriquées que le menu replie. Nul ou vide pour une action
/// qui s'exécute directement, comme quitter.</param>
public sealed record BackOfficeHostAction(string Label, string Icon, Func<Task> OpenAsync, string Code = null,
	IReadOnlyList<BackOfficeHostAction> Children = null);
