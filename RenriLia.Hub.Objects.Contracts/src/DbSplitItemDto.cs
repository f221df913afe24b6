using System;

namespace RenriLia.Hub.Objects.Contracts;

/// <summary>
/// One database produced by a split: a monthly archive of the register, as the hub reports it in
/// <see cref="DbSplitStateDto.Splits"/>.
/// </summary>
public sealed class DbSplitItemDto
{
    public string Name { get; set; } = string.Empty;
    public DateTime BeginDate { get; set; }
    public DateTime EndDate { get; set; }
    public long? Size { get; set; }
}
