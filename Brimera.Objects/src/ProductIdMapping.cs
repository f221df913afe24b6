/*
 * Pairs one product's name, code and id with an optional second product whose fields may all be
 * null.
 */
using System;

namespace Brimera.Objects;

public class ProductIdMapping
{
    public string ProductName1 { get; set; } = null!;
    public string ProductCode1 { get; set; } = null!;
    public Guid ProductId1 { get; set; }
    public Guid? ProductId2 { get; set; }
    public string? ProductName2 { get; set; }
    public string? ProductCode2 { get; set; }
}
