/*
 * Evaluates arithmetic through a DataTable computed column, reading every 'x' as multiplication,
 * so "3x4" yields 12. Any failure returns false and leaves result at 0.
 */
using System;
using System.Data;

namespace Brimera.Common;

/// <summary>
/// Cf. https://stackoverflow.com/questions/842537/why-not-use-eval-in-javascript
/// </summary>
public class ExpressionEvaluator
{
    public static bool EvaluateCalculatorExpression(string expression, out double result)
    {
        result = 0.0;
        try
        {
            var table = new DataTable
            {
                Columns = { new DataColumn("result", typeof(double), expression.Replace('x', '*')) }
            };
            var row = table.NewRow();
            table.Rows.Add(row);
            result = (double)row["result"];
            return true;
        }
        catch
        {
            return false;
        }
    }
}
