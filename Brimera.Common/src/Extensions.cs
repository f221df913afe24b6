/*
 * Turns a sequence of objects into a DataTable with one column per public property of T and one
 * row per element, reading values by reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Brimera.Common
{
    public static class Extensions
    {
        //Conversion d'une liste d'entités en DataTable.
        public static DataTable ToDataTable<T>(this IEnumerable<T> self)
        {
            var properties = typeof(T).GetProperties();

            DataTable dt = new DataTable();
            foreach (PropertyInfo info in properties)
            {
                // A Nullable<U> property becomes a column of type U, since DataTable columns take
                // the underlying type.
                dt.Columns.Add(info.Name, Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType);
            }
            foreach (T entity in self)
            {
                // Values follow the same property order as the columns; an empty sequence yields a
                // table with columns and no rows.
                dt.Rows.Add(properties.Select(p => p.GetValue(entity, null)).ToArray());
            }
            return dt;
        }
    }
}
