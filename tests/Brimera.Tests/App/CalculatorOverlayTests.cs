/*
 * Checks the till's calculator view model. CharCommand builds an expression, ValidCommand
 * evaluates it and reports (true, value) to the callback, and an unfinished expression reports
 * nothing and stays displayed. Opened through CommonDialogService, Valid instead shows the result
 * in place, and CancelCommand removes the calculator from PadDialogHost.
 */
using System.Globalization;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.Logging.Abstractions;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Brimera.Tests.App.Views;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>The till's calculator: keys build an expression, Valid hands its value over.</summary>
[Collection(DispatcherCollection.Name)]
public class CalculatorOverlayTests
{
    /// <summary>
    /// Forces invariant culture so the point is the decimal separator in inputs and displays. The
    /// callback's calls are collected for the assertions.
    /// </summary>
    private static (CalculatorOverlayViewModel Vm, List<(bool? Result, double? Value)> Calls) Open(string initial = "0")
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var calls = new List<(bool?, double?)>();
        return (new CalculatorOverlayViewModel("CALC", "", initial, (r, v) => calls.Add((r, v))), calls);
    }

    [Fact]
    public void Keys_ThenValid_HandTheExpressionValueToTheCaller()
    {
        var (vm, calls) = Open();
        foreach (var key in new[] { "1", "2", "+", "3", "*", "2" })
            vm.CharCommand.Execute(key);

        vm.ValidCommand.Execute(null);

        // "12+3*2" gives 18, so multiplication binds before addition: 12 + 6.
        Assert.Equal((true, 18d), Assert.Single(calls));
    }

    [Fact]
    public void Valid_OnAnUnfinishedExpression_HandsNothingOver()
    {
        var (vm, calls) = Open("12+");

        vm.ValidCommand.Execute(null);

        Assert.Empty(calls);
        // The incomplete "12+" is left on display untouched.
        Assert.Equal("12+", vm.DisplayValue);
    }

    [Fact]
    public void FromTheLauncher_EqualsShowsTheResultInPlace_AndCloseClosesIt()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        _ = UiHost.Current; // the app's Essentials, which the dialog service's settings read
        var host = new PadDialogHost { IsMounted = true, IsOnScreen = true };
        new CommonDialogService(NullLoggerFactory.Instance, new SettingsService(), host).ShowCalculatorDialog("CALCULATRICE", "", "0");
        var vm = host.Calculator!;
        foreach (var key in new[] { "1", "2", "*", "3", "+", "4" })
            vm.CharCommand.Execute(key);

        vm.ValidCommand.Execute(null);

        // "12*3+4" evaluates to 40 and replaces the expression on the same view model.
        Assert.Equal("40", vm.DisplayValue);
        Assert.Same(vm, host.Calculator);
        vm.CancelCommand.Execute(null);
        Assert.Null(host.Calculator);
    }

    [Fact]
    public void Percent_TurnsTheValueIntoAPercentage()
    {
        var (vm, _) = Open("50");

        vm.PercentCommand.Execute(null);

        // Percent divides by 100: 50 becomes 0.5.
        Assert.Equal("0.5", vm.Input);
    }
}
