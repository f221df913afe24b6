namespace Brimera.Blazor.Core.Numeric;

/// <summary>
/// Nature de la saisie d'une <see cref="NumericEntry"/>.
/// </summary>
public enum ENumericEntryKind
{
    /// <summary>Nombre entier : chiffres seulement.</summary>
    Integer,

    /// <summary>Nombre décimal : chiffres et un séparateur par opérande.</summary>
    Decimal,

    /// <summary>Texte libre (code PIN, référence) : chaque touche est ajoutée telle quelle.</summary>
    String
}

/// <summary>
/// Saisie au pavé numérique, partagée par les claviers de la caisse : applique à chaque touche les règles
/// de format (un séparateur, un zéro de tête remplacé, une seule multiplication « 3*2 »), la longueur
/// maximale et le remplacement de la valeur affichée à la première frappe.
/// </summary>
/// <remarks>
/// La multiplication est tenue en '*' dans <see cref="Text"/> et montrée avec le symbole choisi dans
/// <see cref="DisplayText"/>.
/// </remarks>
public sealed class NumericEntry
{
    private const char MultiplyChar = '*';

    private readonly ENumericEntryKind _Kind;
    private readonly char _DecimalSeparator;
    private readonly int _MaxLength;
    private readonly string _EmptyText;
    private readonly char _MultiplySymbol;
    private readonly bool _AllowMultiply;

    /// <param name="kind">Nature de la saisie.</param>
    /// <param name="decimalSeparator">Séparateur écrit pour la touche décimale ('.' ou ',' tapés).</param>
    /// <param name="maxLength">Longueur maximale du texte ; 0 ou moins : aucune limite.</param>
    /// <param name="emptyText">Texte affiché quand la saisie est vide.</param>
    /// <param name="multiplySymbol">Symbole affiché pour la multiplication.</param>
    /// <param name="allowMultiply">Accepte la touche de multiplication.</param>
    public NumericEntry(ENumericEntryKind kind, char decimalSeparator = ',', int maxLength = 0, string emptyText = "",
                        char multiplySymbol = 'x', bool allowMultiply = true)
    {
        _Kind = kind;
        _DecimalSeparator = decimalSeparator;
        _MaxLength = maxLength;
        _EmptyText = emptyText ?? string.Empty;
        _MultiplySymbol = multiplySymbol;
        _AllowMultiply = allowMultiply;
    }

    /// <summary>Texte saisi, multiplication en '*'.</summary>
    public string Text { get; private set; } = string.Empty;

    /// <summary>Texte à afficher : le texte vide de la saisie, ou la multiplication avec son symbole.</summary>
    public string DisplayText => Text.Length == 0 ? _EmptyText : Text.Replace(MultiplyChar, _MultiplySymbol);

    /// <summary>Vrai tant que la valeur chargée n'a pas été touchée : la prochaine touche la remplace.</summary>
    public bool IsFirstInput { get; private set; }

    /// <summary>Charge une valeur proposée, que la première touche remplacera.</summary>
    public void Start(string? value)
    {
        Text = value ?? string.Empty;
        IsFirstInput = true;
    }

    /// <summary>Charge une valeur en cours d'édition, que les touches suivantes prolongent.</summary>
    public void Set(string? value)
    {
        Text = value ?? string.Empty;
        IsFirstInput = false;
    }

    /// <summary>Applique une touche ; une touche refusée laisse la saisie telle quelle.</summary>
    public void Press(string key)
    {
        if (string.IsNullOrEmpty(key))
            return;

        // La première frappe part d'une saisie vide : la valeur proposée est remplacée, pas prolongée.
        string current = IsFirstInput ? string.Empty : Text;
        string? next = _Kind == ENumericEntryKind.String ? current + key : PressNumeric(current, key);

        if (next is null || (_MaxLength > 0 && next.Length > _MaxLength))
            return;

        Text = next;
        IsFirstInput = false;
    }

    /// <summary>Inverse le signe de toute la saisie ; sans effet sur une saisie vide.</summary>
    public void ToggleSign()
    {
        if (Text.Length == 0)
            return;

        Text = Text[0] == '-' ? Text[1..] : "-" + Text;
        IsFirstInput = false;
    }

    /// <summary>Efface le dernier caractère.</summary>
    public void Backspace()
    {
        if (Text.Length > 0)
            Text = Text[..^1];
        IsFirstInput = false;
    }

    /// <summary>Vide la saisie.</summary>
    public void Clear()
    {
        Text = string.Empty;
        IsFirstInput = true;
    }

    private string? PressNumeric(string current, string key)
    {
        if (key.Length != 1)
            return null;

        char c = key[0];
        // The operand being typed is what follows the multiplication, without the leading sign.
        int operandStart = current.IndexOf(MultiplyChar) + 1;
        string operand = current[operandStart..].TrimStart('-');

        if (char.IsAsciiDigit(c))
        {
            // A lone zero is replaced: "0" then "5" gives "5", "2*0" then "3" gives "2*3".
            return operand == "0" ? current[..^1] + c : current + c;
        }

        if (c is '.' or ',')
        {
            if (_Kind != ENumericEntryKind.Decimal || operand.Contains(_DecimalSeparator))
                return null;
            // A separator typed first gets its zero: "" then "," gives "0,".
            return operand.Length == 0 ? current + "0" + _DecimalSeparator : current + _DecimalSeparator;
        }

        if (c is MultiplyChar or 'x' or 'X' or '×' || c == _MultiplySymbol)
        {
            // One multiplication, after a quantity that has at least one digit.
            if (!_AllowMultiply || current.Contains(MultiplyChar) || !operand.Any(char.IsAsciiDigit))
                return null;
            return current + MultiplyChar;
        }

        return null;
    }
}
