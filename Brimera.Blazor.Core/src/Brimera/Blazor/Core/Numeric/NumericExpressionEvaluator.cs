namespace Brimera.Blazor.Core.Numeric;

/// <summary>
/// Valeur du texte d'une saisie numérique (« 12+3x2 », virgule ou point décimal, × et ÷ de l'affichage), calculée par
/// l'évaluateur de la calculatrice (Brimera.Common.ExpressionEvaluator) ; null si l'expression est invalide ou n'a pas
/// de valeur finie.
/// </summary>
public static class NumericExpressionEvaluator
{
    public static decimal? Evaluate(string expression)
    {
        if (string.IsNullOrWhiteSpace(expression)) return null;
        string text = expression.Replace(',', '.').Replace('X', 'x').Replace('×', 'x').Replace('÷', '/');
        return Brimera.Common.ExpressionEvaluator.EvaluateCalculatorExpression(text, out double result)
            && double.IsFinite(result) && Math.Abs(result) < (double)decimal.MaxValue
            ? (decimal)result : null;
    }
}
