/*
 * Carries RenriLia Plus connection settings as a mutable object with no logic; initializers supply
 * defaults for the base URL, plan and POS flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace RenriLia.Plus.Contracts.Settings
{
    public sealed class RenriLiaConfigDto
    {
        public bool UseRenriLiaPlus { get; set; }
        public string ApiKey { get; set; }
        public string ExpectedBaseUrl { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays distinct from false; it starts null, unlike
        /// IsLinkAppliedOnPos, which starts true.
        /// </summary>
        public bool? IsBaseUrlExpected { get; set; }
        public string BaseUrl { get; set; } = "";
        public string Plan { get; set; } = "Included";

        public DateTime? ArchiveTransmissionStartDate { get; set; }
        public bool IsPosReachable { get; set; } = true;

        public bool? IsLinkAppliedOnPos { get; set; } = true;
    }
}
