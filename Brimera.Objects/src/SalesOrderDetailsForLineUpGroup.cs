/*
 * Groups SalesOrderDetailsForLineUp entries under a name fixed at construction, with a settable
 * Order number. The ObservableCollection starts empty and cannot be replaced from outside, so
 * bound views see each addition and removal.
 */
using Brimera.Objects.Extensions;

using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

namespace Brimera.Objects
{
    public class SalesOrderDetailsForLineUpGroup : BaseObject
    {
        #region Constructor
        public SalesOrderDetailsForLineUpGroup(string name)
        {
            this.GroupName = name;
        }
        #endregion Constructor

        #region Properties
        public string GroupName { get; private set; }
        public int Order { get; set; }
        public ObservableCollection<SalesOrderDetailsForLineUp> Items { get; private set; } = new ObservableCollection<SalesOrderDetailsForLineUp>();
        #endregion Properties
    }
}
