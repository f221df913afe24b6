using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using Brimera.CarreWebComponents;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.SuperApp;
using Brimera.Common;
using SelvoLio.ViewModels;
using RenriLia.Kiosk;
using CommunityToolkit.Maui.Markup;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
#if WINDOWS
using WinRT;
#endif

#nullable enable
namespace SelvoLio.Views;

/// <summary>
/// Partial class pour ProductFormDialog pour exposer les propriétés via le Product
/// </summary>
public partial class ProductFormDialog
{
    // IsPrintOnBarPrinter3
    private static (bool isPrintOnBarPrinter3, bool ProductIsSet) __GetIsPrintOnBarPrinter3_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnBarPrinter3, true); return default; }
    /// <summary>
    /// Writes the flag only when both the model and its Product are non-null; otherwise the value
    /// is dropped without error, so a toggle made before a product is loaded leaves nothing behind.
    /// </summary>
    private static void __SetIsPrintOnBarPrinter3_1(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnBarPrinter3 = value;  }
    /// <summary>
    /// Returns the model itself, not the product, so the caller gets the object that owns the
    /// Product reference and the select command.
    /// </summary>
    private static object? __ThisIsPrintOnBarPrinter3Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Unlike the getter above, this reads that.Product without a null check on the model, so a
    /// null model throws a NullReferenceException here. A null Product is returned as null.
    /// </summary>
    private static object? __ThisIsPrintOnBarPrinter3Product_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    /// <summary>
    /// The second tuple item is true whenever the model exists, even if the command property itself
    /// is null. A null model yields (null, false).
    /// </summary>
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnBarPrinter3Command_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnBarPrinter3Command; return (cmd, true); } return default; }
    /// <summary>
    /// Returns the same model instance as the model accessor above, so both lead to one object.
    /// </summary>
    private static object? __ThisSelectIsPrintOnBarPrinter3Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnBarPrinter3
    private static (bool isPrintOnBarPrinter3, bool ProductIsSet) __GetIsPrintOnBarPrinter3_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnBarPrinter3, true); return default; }
    /// <summary>
    /// Same rule as the first setter for this flag. The _1 and _2 members differ only in their
    /// suffix, so both write the same IsPrintOnBarPrinter3 on the same product.
    /// </summary>
    private static void __SetIsPrintOnBarPrinter3_2(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnBarPrinter3 = value;  }
    private static object? __ThisIsPrintOnBarPrinter3Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Throws on a null model, as the other product accessors do.
    /// </summary>
    private static object? __ThisIsPrintOnBarPrinter3Product_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    /// <summary>
    /// Returns the same SelectIsPrintOnBarPrinter3Command instance as its _1 counterpart for a
    /// given model.
    /// </summary>
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnBarPrinter3Command_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnBarPrinter3Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnBarPrinter3Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// The flag reports only that the model was present. Bar3Key can still be null with the flag
    /// true, so a null key alone does not mean the model is missing. Example: a null model gives
    /// (null, false), and a model with no key gives (null, true).
    /// </summary>
    private static (string? val, bool modelIsSet) __ThisBar3Key(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { return (that.Bar3Key, true); } return default; }
    /// <summary>
    /// Returns the model that owns Bar3Key, not the key itself.
    /// </summary>
    private static object? __ThisBar3Key_(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnBarPrinter4
    private static (bool isPrintOnBarPrinter4, bool ProductIsSet) __GetIsPrintOnBarPrinter4_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnBarPrinter4, true); return default; }
    /// <summary>
    /// Does nothing when there is no product, in the same way as the bar printer 3 setters.
    /// </summary>
    private static void __SetIsPrintOnBarPrinter4_1(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnBarPrinter4 = value;  }
    private static object? __ThisIsPrintOnBarPrinter4Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Dereferences that without a check, so it throws on a null model.
    /// </summary>
    private static object? __ThisIsPrintOnBarPrinter4Product_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    /// <summary>
    /// A null model gives (null, false). A model whose command is null gives (null, true).
    /// </summary>
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnBarPrinter4Command_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnBarPrinter4Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnBarPrinter4Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnBarPrinter4
    private static (bool isPrintOnBarPrinter4, bool ProductIsSet) __GetIsPrintOnBarPrinter4_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnBarPrinter4, true); return default; }
    /// <summary>
    /// Writes the same IsPrintOnBarPrinter4 property as the _1 setter.
    /// </summary>
    private static void __SetIsPrintOnBarPrinter4_2(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnBarPrinter4 = value;  }
    private static object? __ThisIsPrintOnBarPrinter4Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    private static object? __ThisIsPrintOnBarPrinter4Product_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnBarPrinter4Command_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnBarPrinter4Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnBarPrinter4Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Bar4Key may be null while the flag is true. Only a missing model makes the flag false.
    /// </summary>
    private static (string? val, bool modelIsSet) __ThisBar4Key(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { return (that.Bar4Key, true); } return default; }
    private static object? __ThisBar4Key_(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnPrepaPrinter1
    private static (bool isPrintOnPrepaPrinter1, bool ProductIsSet) __GetIsPrintOnPrepaPrinter1_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnPrepaPrinter1, true); return default; }
    /// <summary>
    /// Has no effect when the model or its Product is null.
    /// </summary>
    private static void __SetIsPrintOnPrepaPrinter1_1(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnPrepaPrinter1 = value;  }
    private static object? __ThisIsPrintOnPrepaPrinter1Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Throws on a null model, while a null Product comes back as null.
    /// </summary>
    private static object? __ThisIsPrintOnPrepaPrinter1Product_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    /// <summary>
    /// The flag tracks the model only, not whether the command exists.
    /// </summary>
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnPrepaPrinter1Command_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnPrepaPrinter1Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnPrepaPrinter1Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnPrepaPrinter1
    private static (bool isPrintOnPrepaPrinter1, bool ProductIsSet) __GetIsPrintOnPrepaPrinter1_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnPrepaPrinter1, true); return default; }
    /// <summary>
    /// Writes the same IsPrintOnPrepaPrinter1 property as the _1 setter.
    /// </summary>
    private static void __SetIsPrintOnPrepaPrinter1_2(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnPrepaPrinter1 = value;  }
    private static object? __ThisIsPrintOnPrepaPrinter1Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    private static object? __ThisIsPrintOnPrepaPrinter1Product_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnPrepaPrinter1Command_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnPrepaPrinter1Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnPrepaPrinter1Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Prepa1Key may be null while the flag is true. A null model gives (null, false).
    /// </summary>
    private static (string? val, bool modelIsSet) __ThisPrepa1Key(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { return (that.Prepa1Key, true); } return default; }
    private static object? __ThisPrepa1Key_(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnPrepaPrinter2
    private static (bool isPrintOnPrepaPrinter2, bool ProductIsSet) __GetIsPrintOnPrepaPrinter2_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnPrepaPrinter2, true); return default; }
    /// <summary>
    /// Has no effect when the model or its Product is null.
    /// </summary>
    private static void __SetIsPrintOnPrepaPrinter2_1(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnPrepaPrinter2 = value;  }
    private static object? __ThisIsPrintOnPrepaPrinter2Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Throws on a null model.
    /// </summary>
    private static object? __ThisIsPrintOnPrepaPrinter2Product_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    /// <summary>
    /// The flag tracks the model only.
    /// </summary>
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnPrepaPrinter2Command_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnPrepaPrinter2Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnPrepaPrinter2Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnPrepaPrinter2
    private static (bool isPrintOnPrepaPrinter2, bool ProductIsSet) __GetIsPrintOnPrepaPrinter2_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnPrepaPrinter2, true); return default; }
    /// <summary>
    /// Writes the same property as the _1 setter.
    /// </summary>
    private static void __SetIsPrintOnPrepaPrinter2_2(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnPrepaPrinter2 = value;  }
    private static object? __ThisIsPrintOnPrepaPrinter2Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    private static object? __ThisIsPrintOnPrepaPrinter2Product_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnPrepaPrinter2Command_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnPrepaPrinter2Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnPrepaPrinter2Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// A null Prepa2Key with the flag true still means the model is present.
    /// </summary>
    private static (string? val, bool modelIsSet) __ThisPrepa2Key(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { return (that.Prepa2Key, true); } return default; }
    private static object? __ThisPrepa2Key_(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnPrepaPrinter3
    private static (bool isPrintOnPrepaPrinter3, bool ProductIsSet) __GetIsPrintOnPrepaPrinter3_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnPrepaPrinter3, true); return default; }
    /// <summary>
    /// Has no effect when the model or its Product is null.
    /// </summary>
    private static void __SetIsPrintOnPrepaPrinter3_1(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnPrepaPrinter3 = value;  }
    private static object? __ThisIsPrintOnPrepaPrinter3Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Throws on a null model.
    /// </summary>
    private static object? __ThisIsPrintOnPrepaPrinter3Product_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    /// <summary>
    /// The flag tracks the model only.
    /// </summary>
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnPrepaPrinter3Command_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnPrepaPrinter3Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnPrepaPrinter3Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnPrepaPrinter3
    private static (bool isPrintOnPrepaPrinter3, bool ProductIsSet) __GetIsPrintOnPrepaPrinter3_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnPrepaPrinter3, true); return default; }
    /// <summary>
    /// Writes the same property as the _1 setter.
    /// </summary>
    private static void __SetIsPrintOnPrepaPrinter3_2(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnPrepaPrinter3 = value;  }
    private static object? __ThisIsPrintOnPrepaPrinter3Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    private static object? __ThisIsPrintOnPrepaPrinter3Product_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnPrepaPrinter3Command_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnPrepaPrinter3Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnPrepaPrinter3Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// A null Prepa3Key with the flag true still means the model is present.
    /// </summary>
    private static (string? val, bool modelIsSet) __ThisPrepa3Key(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { return (that.Prepa3Key, true); } return default; }
    private static object? __ThisPrepa3Key_(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnPrepaPrinter4
    private static (bool isPrintOnPrepaPrinter4, bool ProductIsSet) __GetIsPrintOnPrepaPrinter4_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnPrepaPrinter4, true); return default; }
    /// <summary>
    /// Has no effect when the model or its Product is null.
    /// </summary>
    private static void __SetIsPrintOnPrepaPrinter4_1(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnPrepaPrinter4 = value;  }
    private static object? __ThisIsPrintOnPrepaPrinter4Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Throws on a null model.
    /// </summary>
    private static object? __ThisIsPrintOnPrepaPrinter4Product_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    /// <summary>
    /// The flag tracks the model only.
    /// </summary>
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnPrepaPrinter4Command_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnPrepaPrinter4Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnPrepaPrinter4Model_1(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // IsPrintOnPrepaPrinter4
    private static (bool isPrintOnPrepaPrinter4, bool ProductIsSet) __GetIsPrintOnPrepaPrinter4_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.IsPrintOnPrepaPrinter4, true); return default; }
    /// <summary>
    /// Writes the same property as the _1 setter.
    /// </summary>
    private static void __SetIsPrintOnPrepaPrinter4_2(global::SelvoLio.ViewModels.ProductFormDialogModel? that, bool value) { if ((that?.Product)is { } p) p.IsPrintOnPrepaPrinter4 = value;  }
    private static object? __ThisIsPrintOnPrepaPrinter4Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    private static object? __ThisIsPrintOnPrepaPrinter4Product_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
    private static (IRelayCommand<string>? cmd, bool modelIsSet) __GetSelectIsPrintOnPrepaPrinter4Command_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectIsPrintOnPrepaPrinter4Command; return (cmd, true); } return default; }
    private static object? __ThisSelectIsPrintOnPrepaPrinter4Model_2(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// A null Prepa4Key with the flag true still means the model is present.
    /// </summary>
    private static (string? val, bool modelIsSet) __ThisPrepa4Key(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { return (that.Prepa4Key, true); } return default; }
    private static object? __ThisPrepa4Key_(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // AffectedLevel
    private static (IAsyncRelayCommand? cmd, bool modelIsSet) __GetSelectAffectedLevelCommand(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null) { var cmd = that.SelectAffectedLevelCommand; return (cmd, true); } return default; }
    /// <summary>
    /// Returns the model that owns SelectAffectedLevelCommand.
    /// </summary>
    private static object? __ThisSelectAffectedLevelModel(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;

    // AffectedLevel
    private static (int? affectedLevel, bool ProductIsSet) __GetAffectedLevel(global::SelvoLio.ViewModels.ProductFormDialogModel that) { if (that is not null && that.Product is { } p) return (p.AffectedLevel, true); return default; }
    /// <summary>
    /// Null is passed through as a valid value and clears the level. When there is no product, the
    /// write is dropped without error.
    /// </summary>
    private static void __SetAffectedLevel(global::SelvoLio.ViewModels.ProductFormDialogModel? that, int? value) { if ((that?.Product)is { } p) p.AffectedLevel = value;  }
    private static object? __ThisAffectedLevelModel(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that;
    /// <summary>
    /// Dereferences that without a check, so it throws on a null model.
    /// </summary>
    private static object? __ThisAffectedLevelProduct(global::SelvoLio.ViewModels.ProductFormDialogModel that) => that.Product;
}
