/*
 * Gives read-only access to a POS id string and the current BusinessContext.
 */
using Brimera.ApplicationObjects;
using System;

namespace Brimera.TechnicalServices
{
    public interface IBusinessContextAccessor
    {
        String PosId { get; }
        BusinessContext Context { get; }
    }
}
