/*
 * Keeps an accounting export model collection in step with a SystemConfigurationState. Models
 * reads the mappings from the state's two text fields on first use and caches them. Synchronize
 * writes the collection's current mappings back to those fields, split in two. Because the cache
 * is filled only once per instance, later changes to the fields made through the state are not
 * read back by Models.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Reflection;
using System.ComponentModel.DataAnnotations;

namespace Brimera.Objects
{
    /// <summary>
    /// The mappings are stored split across two fields. OpeConfig gets the first half and
    /// TechConfig the rest.
    /// </summary>
    public class AccountingAccountSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public AccountingAccountSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            var smc = this.Models.M1.ToSimpleMappings();
            // With an odd count, the extra mapping goes to TechConfig. For example, 5 mappings
            // give 2 in OpeConfig and 3 in TechConfig.
            var mid = smc.Length / 2;
            // Both fields are overwritten on every call, even when one of the halves is empty.
            this.SystemConfigurationState.OpeConfig = SimpleMappingCollection.Serialize(new SimpleMappingCollection() { SimpleMappings = smc.Take(mid).ToArray() });
            this.SystemConfigurationState.TechConfig = SimpleMappingCollection.Serialize(new SimpleMappingCollection() { SimpleMappings = smc.Skip(mid).ToArray() });
        }

        AccountingExportModelCollection _Models;
        public AccountingExportModelCollection Models
        {
            get
            {
                // The collection is built on the first read only; every later read returns the
                // same instance.
                if (_Models == null)
                {
                    var res = new AccountingExportModelCollection();

                    var sl = new List<SimpleMapping>();
                    // The halves are joined in OpeConfig then TechConfig order, which restores the
                    // order that Synchronize split.
                    if (!String.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig))
                    {
                        var smc = SimpleMappingCollection.Deserialize(this.SystemConfigurationState.OpeConfig);
                        // A null collection or null mappings add nothing, so one readable half
                        // still yields its mappings alone.
                        if ((smc != null) && (smc.SimpleMappings != null))
                        {
                            sl.AddRange(smc.SimpleMappings);
                        }
                    }
                    if (!String.IsNullOrEmpty(this.SystemConfigurationState.TechConfig))
                    {
                        var smc = SimpleMappingCollection.Deserialize(this.SystemConfigurationState.TechConfig);
                        if ((smc != null) && (smc.SimpleMappings != null))
                        {
                            sl.AddRange(smc.SimpleMappings);
                        }
                    }
                    // When both fields are empty, SimpleMappings is an empty array, never null.
                    res.SimpleMappings = sl.ToArray();

                    _Models = res;
                }
                return _Models;
            }
        }

        public override string Info
        {
            get
            {
                return this.SystemConfigurationState.SystemConfigurationItemCode;
            }
        }
    }
}
