namespace Brimera.CarreWebComponents.BackOffice.Stores.Resources;

/// <summary>Scanner pour ressources Stores — IStringLocalizer&lt;StoresText&gt;.</summary>
public sealed class StoresText
{
}
