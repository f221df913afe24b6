/*
 * Exposes the members of a ProductPageHolder through small static accessors, grouped by a shared
 * numeric suffix. Each group has a getter that returns the value with a flag, and a root function
 * that returns the source object itself. The three ProductItemHolder groups also have a setter
 * that writes the value back. The accessors keep no state of their own: every call reads or writes
 * only the holder passed in.
 */
namespace SelvoLio.Controls;

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Threading.Tasks;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Shapes;
using global::Microsoft.Maui.Controls.Xaml;

public partial class ProductPageHolderGridStyleRenriLiaView : global::Microsoft.Maui.Controls.ContentView
{
    
    #region SelvoLio.Models.ProductPageHolder Directive Bindings
    /// <summary>
    /// Reads ProductItemHolder_9_2. The flag is true whenever the source exists, even if the
    /// property is null, so it reports whether the source is present, not whether it holds a value;
    /// a null source gives (null, false).
    /// </summary>
    private static (global::SelvoLio.Models.ProductItemHolder? value, bool subscribed) ____bindingValue_003_40_9_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        var __temp_tuple_003_40_9_2 = source;
        if(source != null)
        return (__temp_tuple_003_40_9_2.ProductItemHolder_9_2, (true));
        return (null, false);
    }
    /// <summary>
    /// Writes to the same property the getter above reads. A null target is skipped without an
    /// exception, so an update that arrives with no source does nothing.
    /// </summary>
    private static void ____bindingSetter_003_40_9_2(global::SelvoLio.Models.ProductPageHolder? target, global::SelvoLio.Models.ProductItemHolder? value)
    {
        {
            global::SelvoLio.Models.ProductPageHolder? ____target = target;
            if(target!=null)
            {
                ____target.ProductItemHolder_9_2 = value;
            }
        }
    }
    /// <summary>
    /// The null-forgiving operator only silences the compiler warning, so a null source is still
    /// returned as null despite the object return type.
    /// </summary>
    private static object ____bindingRoot_003_40_9_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        return source!;
    }
    /// <summary>
    /// Same getter, setter and root pattern, this time over ProductItemHolder_9_3; the getter and
    /// setter below must keep naming the same property for values to round-trip.
    /// </summary>
    private static (global::SelvoLio.Models.ProductItemHolder? value, bool subscribed) ____bindingValue_003_40_10_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        var __temp_tuple_003_40_10_2 = source;
        if(source != null)
        return (__temp_tuple_003_40_10_2.ProductItemHolder_9_3, (true));
        return (null, false);
    }
    private static void ____bindingSetter_003_40_10_2(global::SelvoLio.Models.ProductPageHolder? target, global::SelvoLio.Models.ProductItemHolder? value)
    {
        {
            global::SelvoLio.Models.ProductPageHolder? ____target = target;
            if(target!=null)
            {
                ____target.ProductItemHolder_9_3 = value;
            }
        }
    }
    private static object ____bindingRoot_003_40_10_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        return source!;
    }
    /// <summary>
    /// Same pattern over ProductItemHolder_9_4.
    /// </summary>
    private static (global::SelvoLio.Models.ProductItemHolder? value, bool subscribed) ____bindingValue_003_40_11_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        var __temp_tuple_003_40_11_2 = source;
        if(source != null)
        return (__temp_tuple_003_40_11_2.ProductItemHolder_9_4, (true));
        return (null, false);
    }
    private static void ____bindingSetter_003_40_11_2(global::SelvoLio.Models.ProductPageHolder? target, global::SelvoLio.Models.ProductItemHolder? value)
    {
        {
            global::SelvoLio.Models.ProductPageHolder? ____target = target;
            if(target!=null)
            {
                ____target.ProductItemHolder_9_4 = value;
            }
        }
    }
    private static object ____bindingRoot_003_40_11_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        return source!;
    }
    /// <summary>
    /// Command groups have no setter, so DownPageCommand and UpPageCommand can only be read through
    /// these accessors.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand? value, bool subscribed) ____bindingValue_003_40_26_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        var __temp_tuple_003_40_26_2 = source;
        if(source != null)
        return (__temp_tuple_003_40_26_2.DownPageCommand, (true));
        return (null, false);
    }
    private static object ____bindingRoot_003_40_26_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        return source!;
    }
    private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand? value, bool subscribed) ____bindingValue_003_40_30_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        var __temp_tuple_003_40_30_2 = source;
        if(source != null)
        return (__temp_tuple_003_40_30_2.UpPageCommand, (true));
        return (null, false);
    }
    private static object ____bindingRoot_003_40_30_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        return source!;
    }
    /// <summary>
    /// With a null source this returns (0, false), so a caller must check the flag to tell a
    /// missing holder apart from a CurrentPageNumber of 0.
    /// </summary>
    private static (int value, bool subscribed) ____bindingValue_003_40_34_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        var __temp_tuple_003_40_34_2 = source;
        if(source != null)
        return ((__temp_tuple_003_40_34_2.CurrentPageNumber), (true));
        return (default, false);
    }
    private static object ____bindingRoot_003_40_34_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        return source!;
    }
    /// <summary>
    /// Reads PageCount the same way; a null source likewise gives (0, false).
    /// </summary>
    private static (int value, bool subscribed) ____bindingValue_003_40_41_17_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        var __temp_tuple_003_40_41_17_2 = source;
        if(source != null)
        return ((__temp_tuple_003_40_41_17_2.PageCount), (true));
        return (default, false);
    }
    /// <summary>
    /// Like every root accessor here, this returns the holder passed in unchanged.
    /// </summary>
    private static object ____bindingRoot_003_40_41_17_2(global::SelvoLio.Models.ProductPageHolder? source)
    {
        return source!;
    }

    #endregion
}
