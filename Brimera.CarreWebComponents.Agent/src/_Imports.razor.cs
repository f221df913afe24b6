using Microsoft.AspNetCore.Authorization;

namespace Brimera.CarreWebComponents.Agent;

[Authorize]
public partial class _Imports;
