/*
 * Builds a RefreshView style whose refresh color comes from AppThemeValue.Binding given the
 * Gray900 and Gray200 resources, each found by LookupStaticResource.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {

      private Style CreateRefreshViewStyle() {
        Style style = new Style (typeof (RefreshView));
        style.Setters.Add (new Setter {
          Property = RefreshView.RefreshColorProperty,
          Value = AppThemeValue.Binding(LookupStaticResource ("Gray900"), LookupStaticResource ("Gray200"))
        });
        return style;
      }

      private object LookupStaticResource(string key) {
        if (TryGetValue (key, out object value))
          return value;
        // Application resources are consulted only when this dictionary lacks the key, and are
        // skipped when no current Application exists.
        if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out value))
          return value;
        // A key found in neither place throws instead of yielding null.
        throw new KeyNotFoundException ($"StaticResource not found for key {key}");
      }
    }
}
