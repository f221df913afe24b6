/*
 * A POS identifier with its list of add-ons, each add-on being a name and a data string.
 */
using System.Collections.Generic;

namespace Brimera.Objects.api.DTO
{
    public class StoreAddon
    {
        public string Name { get; set; }
        public string Data { get; set; }
    }

    public class StoreAddons
    {
        public string PosId { get; set; }
        public IEnumerable<StoreAddon> Addons { get; set; }
    }
}
