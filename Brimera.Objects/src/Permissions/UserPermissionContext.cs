/*
 * Immutable inputs for UserPermissionResolver.Can: the establishment, whether role security is on,
 * the sales type, the order's status and send status, and whether a quantity change is a decrease.
 */
using System;
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Permissions;

/// <summary>Contexte de contrôle d'une permission utilisateur.</summary>
public sealed class UserPermissionContext
{
    /// <summary>
    /// The defaults describe a new, unsent order (SendStatus 0) and a decrease, so the quantity
    /// checks apply unless the caller says otherwise. A null UseRoleSecurity makes Can refuse every
    /// permission.
    /// </summary>
    public UserPermissionContext(
        string establishmentId,
        bool? useRoleSecurity,
        Guid? salesTypeId = null,
        ESalesStatus salesStatus = ESalesStatus.New,
        int sendStatus = 0,
        bool isQuantityDecrease = true)
    {
        EstablishmentId = establishmentId;
        UseRoleSecurity = useRoleSecurity;
        SalesTypeId = salesTypeId;
        SalesStatus = salesStatus;
        SendStatus = sendStatus;
        IsQuantityDecrease = isQuantityDecrease;
    }

    public string EstablishmentId { get; }
    public bool? UseRoleSecurity { get; }
    public Guid? SalesTypeId { get; }
    public ESalesStatus SalesStatus { get; }
    public int SendStatus { get; }
    public bool IsQuantityDecrease { get; }
}
