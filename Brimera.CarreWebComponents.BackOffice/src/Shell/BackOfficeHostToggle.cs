using System;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Un réglage binaire du menu d'en-tête : un commutateur à activer ou à désactiver.
/// Il est géré par l'hôte, qui le propose pour sa plateforme, comme le sont les actions
/// <see cref="IBackOfficeStores.ListActions"/>.
/// </summary>
/// <param name="Label">Libellé, qui sert aussi d'info-bulle.</param>
/// <param name="Get">État courant du réglage.</param>
/// <param name="Set">Applique un nouvel état.</param>
/// <param name="Reason">Pourquoi il est indisponible ; nul quand il est activable.</param>
/// <param name="Code">Identifie le réglage, p. ex. dans un test.</param>
public sealed record BackOfficeHostToggle(string Label, Func<bool> Get, Action<bool> Set,
	string Reason = null, string Code = null);
