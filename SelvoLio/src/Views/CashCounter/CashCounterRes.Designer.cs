namespace SelvoLio.Views.CashCounter;

[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
internal class CashCounterRes
{
    private static System.Resources.ResourceManager resourceMan;
    private static System.Globalization.CultureInfo resourceCulture;

    internal CashCounterRes()
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan == null)
                resourceMan = new System.Resources.ResourceManager("SelvoLio.Views.CashCounter.CashCounterRes", typeof(CashCounterRes).Assembly);
            return resourceMan;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static System.Globalization.CultureInfo Culture
    {
        get => resourceCulture;
        set => resourceCulture = value;
    }

    internal static string Calculator => ResourceManager.GetString("Calculator", resourceCulture);

    internal static string CashCounter => ResourceManager.GetString("CashCounter", resourceCulture);

    internal static string CashSpecial => ResourceManager.GetString("CashSpecial", resourceCulture);

    internal static string Delete => ResourceManager.GetString("Delete", resourceCulture);

    internal static string Qty => ResourceManager.GetString("Qty", resourceCulture);

    internal static string ScanRestaurant => ResourceManager.GetString("ScanRestaurant", resourceCulture);

    internal static string Total => ResourceManager.GetString("Total", resourceCulture);

    internal static string Value => ResourceManager.GetString("Value", resourceCulture);
}
