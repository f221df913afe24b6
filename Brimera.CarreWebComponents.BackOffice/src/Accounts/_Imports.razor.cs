using Microsoft.AspNetCore.Authorization;

namespace Brimera.CarreWebComponents.BackOffice.Accounts
{
  /// <summary>Imports partagés par les pages et dialogues de comptes clients.</summary>
  [Authorize]
  public partial class _Imports
  {
  }
}
