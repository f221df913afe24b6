namespace Brimera.CarreWebComponents.BackOffice.Shell;

using Brimera.Objects;

/// One Web application exposed to the BackOffice user settings page.
public sealed record BackOfficeWebAppToggle(string Code, string Name, string? Reason = null);
