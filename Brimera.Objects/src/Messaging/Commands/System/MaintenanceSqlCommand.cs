/*
 * MAINTENANCE_SQL command carrying a statement and an operator; unlike the payload-only commands,
 * its ToJson serializes the whole command object.
 */
using Brimera.Objects.Messaging.Commands.Core;

namespace Brimera.Objects.Messaging.Commands.System;

public sealed class MaintenanceSqlCommand : CommandRequest
{
    public override ECommandName Command => ECommandName.MAINTENANCE_SQL;
    public string Statement { get; set; }
    public string Operator { get; set; }
    public override string ToJson() => ObjectHelper.SerializeObject(this);
}
