/*
 * Carries a read-only list of customer requests together with a flag for the electronic fiscal
 * module.
 */
using System.Collections.Generic;

namespace RenriLia.Plus.Contracts.CustomerRequests;

public sealed record CustomerRequestsAdminDashboardDto(
    IReadOnlyList<CustomerRequestAdminDto> Requests,
    bool IsElectronicFiscalModuleEnabled
);
