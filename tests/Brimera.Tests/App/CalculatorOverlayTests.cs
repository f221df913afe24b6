using System.Globalization;
using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>The till's calculator: keys build an expression, Valid hands its value over.</summary>
public class CalculatorOverlayTests
{
    private static (CalculatorOverlayViewModel Vm, List<(bool? Result, double? Value)> Calls) Open(string initial = "0")
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var calls = new List<(bool?, double?)>();
        return (new CalculatorOverlayViewModel("CALC", "", initial, (r, v) => calls.Add((r, v))), calls);
    }

    [Fact(Skip = AppModuleGate.Reason)]
    public void Keys_ThenValid_HandTheExpressionValueToTheCaller()
    {
        var (vm, calls) = Open();
        foreach (var key in new[] { "1", "2", "+", "3", "*", "2" })
            vm.CharCommand.Execute(key);

        vm.ValidCommand.Execute(null);

        Assert.Equal((true, 18d), Assert.Single(calls));
    }

    [Fact(Skip = AppModuleGate.Reason)]
    public void Valid_OnAnUnfinishedExpression_HandsNothingOver()
    {
        var (vm, calls) = Open("12+");

        vm.ValidCommand.Execute(null);

        Assert.Empty(calls);
        Assert.Equal("12+", vm.DisplayValue);
    }

    [Fact(Skip = AppModuleGate.Reason)]
    public void Percent_TurnsTheValueIntoAPercentage()
    {
        var (vm, _) = Open("50");

        vm.PercentCommand.Execute(null);

        Assert.Equal("0.5", vm.Input);
    }
}
