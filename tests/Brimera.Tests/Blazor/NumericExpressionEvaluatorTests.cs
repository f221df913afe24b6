/*
 * Checks that NumericExpressionEvaluator.Evaluate applies operator precedence and returns null for
 * malformed input or division by zero.
 */
using Brimera.Blazor.Core.Numeric;
using Xunit;

namespace Brimera.Tests.Blazor;

public class NumericExpressionEvaluatorTests
{
    [Fact]
    public void EvaluatesWithPrecedenceAndGivesNullWhenInvalid()
    {
        Assert.Equal(18m, NumericExpressionEvaluator.Evaluate("12+3*2"));
        // Comma and point both read as decimal separators and x as multiplication: -(2.5) × 1.5 =
        // -3.75.
        Assert.Equal(-3.75m, NumericExpressionEvaluator.Evaluate("-(1,5+1)x1.5"));
        Assert.Null(NumericExpressionEvaluator.Evaluate("12+*3"));
        Assert.Null(NumericExpressionEvaluator.Evaluate("4/(2-2)"));
    }
}
