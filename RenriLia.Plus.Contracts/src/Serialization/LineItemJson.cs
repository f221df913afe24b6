/*
 * Builds System.Text.Json options with web defaults that serialize a line item base type
 * polymorphically. A resolver modifier runs for each type, and only for the type whose full name
 * matches the constant does it register derived types. Each concrete subclass found in that type's
 * assembly is registered, using its class name as the discriminator.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriLia.Plus.Contracts.Serialization;

/// <summary>
/// Json configuration for serializing the BaseLineItem together with its derived types.
/// </summary>
public static class LineItemJson
{
    private const string BaseLineItemFullName = "Brimera.Objects.BaseLineItem";

    /// <summary>
    /// Returns a TypeResolver that also covers the Polymorphism
    /// </summary>
    public static IJsonTypeInfoResolver CreateResolver()
        => new DefaultJsonTypeInfoResolver
        {
            Modifiers = { AddLineItemPolymorphism }
        };

    private static void AddLineItemPolymorphism(JsonTypeInfo typeInfo)
    {
        // The base type is matched by its full name string, so renaming or moving it turns
        // polymorphism off for it.
        if (typeInfo.Type.FullName != BaseLineItemFullName)
            return;

        // Subclasses that are not registered are written as their nearest registered ancestor.
        var polymorphism = new JsonPolymorphismOptions
        {
            UnknownDerivedTypeHandling =
                JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor
        };

        // Only the base type's own assembly is scanned, so subclasses defined in other assemblies
        // are not registered.
        foreach (var derived in typeInfo.Type.Assembly.GetTypes()
                     .Where(t => !t.IsAbstract && t.IsSubclassOf(typeInfo.Type)))
        {
            polymorphism.DerivedTypes.Add(new JsonDerivedType(derived, derived.Name));
        }

        typeInfo.PolymorphismOptions = polymorphism;
    }

    /// <summary>
    /// This instance is shared, and System.Text.Json makes options read-only after first use, so
    /// copy it before changing any settings.
    /// </summary>
    public static JsonSerializerOptions Options { get; } = new(JsonSerializerDefaults.Web)
    {
        TypeInfoResolver = CreateResolver()
    };
}
