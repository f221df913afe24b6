using Brimera.Blazor.Core.Numeric;

namespace Brimera.CarreWebComponents.Models;

/// <summary>
/// Saisie des quatre marges « Gauche,Haut,Droite,Bas » au pavé : une marge active reçoit les touches,
/// ou les quatre à la fois quand elles sont liées. « 8 » vaut « 8,8,8,8 » et « 8,4 » vaut « 8,4,8,4 ».
/// </summary>
public class MarginInputDialogModel : BlazorDialogModelBase
{
    /// <summary>Gauche = 0, haut = 1, droite = 2, bas = 3.</summary>
    public string[] Values { get; } = ["0", "0", "0", "0"];
    public int ActiveIndex { get; private set; }
    public bool IsLinked { get; private set; }

    public Action<bool?, string?>? Callback { get; private set; }

    public MarginInputDialogModel(string? title, string? margin, Action<bool?, string?>? callback = null)
    {
        Title = title;
        Callback = callback;

        var parts = (margin ?? string.Empty).Split(',', StringSplitOptions.TrimEntries);
        // One value is all four sides, two are horizontal then vertical, four are given in order.
        string[] sides = parts.Length switch
        {
            1 => [parts[0], parts[0], parts[0], parts[0]],
            2 => [parts[0], parts[1], parts[0], parts[1]],
            4 => parts,
            _ => ["0", "0", "0", "0"]
        };
        for (int i = 0; i < 4; i++)
            Values[i] = int.TryParse(sides[i], out int side) ? side.ToString() : "0";

        IsLinked = Values.All(side => side == Values[0]);
    }

    public void Select(int index) => ActiveIndex = index;

    public void ToggleLink()
    {
        IsLinked = !IsLinked;
        // Linking copies the active side to the other three.
        if (IsLinked)
            SetValue(ActiveIndex, Values[ActiveIndex]);
    }

    public void SetValue(int index, string value)
    {
        ActiveIndex = index;
        Edit(entry => entry.Set(value));
    }

    public void PressChar(char c) => Edit(entry => entry.Press(c.ToString()));

    public void PressBackspace() => Edit(entry => entry.Backspace());

    /// <summary>Remet le champ actif à 0.</summary>
    public void PressClear() => Edit(entry => entry.Set("0"));

    public void ResetAll()
    {
        for (int i = 0; i < 4; i++)
            Values[i] = "0";
    }

    /// <summary>Les marges « Gauche,Haut,Droite,Bas », un côté vide valant 0.</summary>
    public string Margin => string.Join(",", Values.Select(side => side.Length == 0 ? "0" : side));

    public void Valid()
    {
        var result = Margin;
        var callback = Callback;
        RequestClose();
        callback?.Invoke(true, result);
    }

    public void Cancel()
    {
        var callback = Callback;
        RequestClose();
        callback?.Invoke(false, null);
    }

    private void Edit(Action<NumericEntry> key)
    {
        var entry = new NumericEntry(ENumericEntryKind.Integer, allowMultiply: false);
        entry.Set(Values[ActiveIndex]);
        key(entry);
        if (IsLinked)
            Array.Fill(Values, entry.Text);
        else
            Values[ActiveIndex] = entry.Text;
    }
}
