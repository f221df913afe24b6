/*
 * Holds build options as public fields, each a DataMember, so they serialize but raise no change
 * notification; both arrays stay null until assigned.
 */
#nullable enable
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductPageAutoBuildOption : BaseObject
    {
        [DataMember] public string?[] ProductCategoryNames;
        [DataMember] public Guid[] ProductSubCategoryId;
        [DataMember] public bool UseSubCategory;
        [DataMember] public EProductPageType ProductPageType;
        [DataMember] public bool DeleteAllExistingPagesBeforeBuild;

        public ProductPageAutoBuildOption() 
        {
        }        
    }
}
