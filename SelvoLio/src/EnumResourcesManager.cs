/*
 * Looks up localized enum display strings by key through one shared ResourceManager bound to the
 * EnumResources resource set.
 */
using Brimera.Objects;
using SelvoLio.Resources.Languages;
using System.Resources;

namespace SelvoLio
{
 public class EnumResourcesManager : IEnumResourceManager
 {
  public static EnumResourcesManager Instance { get; set; } = new();

  private readonly ResourceManager _Rm = new(typeof(EnumResources));

  private EnumResourcesManager() { }

  public string GetString(string name)
  {
   if (_Rm == null) return null;

   // Uses the current UI culture and returns null when the key is absent.
   return _Rm.GetString(name);
  }
 }
}
