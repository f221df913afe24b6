/*
 * Bundles a last-modified timestamp with arrays of products, recipes, recipe products, pages,
 * sets, set pages, items and configurations into one data-contract object for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ProductKeyboardExport
{
	[DataMember]
	public DateTime xLastModifiedDate { get; set; }

	/// <summary>
	/// null! only silences the compiler, so this array and the others stay null until they are
	/// assigned or filled by deserialization.
	/// </summary>
	[DataMember]
	public Product[] Products { get; set; } = null!;

	[DataMember]
	public Recipe[] Recipes { get; set; } = null!;
	
	[DataMember]
	public RecipeProduct[] RecipeProducts { get; set; } = null!;

    [DataMember]
    public ProductPage[] ProductPages { get; set; } = null!;

    [DataMember]
    public ProductSet[] ProductSets { get; set; } = null!;

	[DataMember]
	public ProductSetPage[] ProductSetPages { get; set; } = null!;

	[DataMember]
	public ProductItem[] ProductItems { get; set; } = null!;
	
	[DataMember]
	public ProductConfiguration[] ProductConfigurations { get; set; } = null!;
}
