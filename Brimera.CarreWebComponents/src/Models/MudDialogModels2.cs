/*
 * Holds the state of three text dialogs: a multi-line editor, a single-line entry with on-screen
 * key helpers, and a read-only list of label/value pairs. The view edits Value directly through
 * its public setter. It ends the dialog with Valid, Cancel or Close, each of which calls the base
 * class RequestClose first and only then invokes the optional callback. Input models turn a null
 * initial value into an empty string, so Value is not null right after construction.
 */
namespace Brimera.CarreWebComponents.Models;

#region EditorInputDialogModel

/// <summary>
/// Modèle pour un dialogue de saisie de texte multilignes (textarea)
/// </summary>
public class EditorInputDialogModel : BlazorDialogModelBase
{
    public string? Value { get; set; } = string.Empty;
    public int MaxLength { get; private set; }
    
    /// <summary>
    /// Declared with a nullable flag, but the methods here pass only true from Valid, or false with
    /// null text from Cancel.
    /// </summary>
    public Action<bool?, string?>? Callback { get; private set; }

    public EditorInputDialogModel(
        string? title, 
        string? message, 
        string? initialValue, 
        int maxLength = 0, 
        Action<bool?, string?>? callback = null)
    {
        Title = title;
        Message = message;
        Value = initialValue ?? string.Empty;
        MaxLength = maxLength;
        Callback = callback;
    }

    public void PressReset()
    {
        Value = string.Empty;
    }
    
    public void Cancel()
    {
        var callback = Callback;
        RequestClose();
        callback?.Invoke(false, null);
    }

    public void Valid()
    {
        // Captures the text before closing, so the handler receives the value as it stood when
        // Valid was called.
        var result = Value;
        var callback = Callback;
        RequestClose();
        callback?.Invoke(true, result);
    }
}

#endregion

#region EntryInputDialogModel

/// <summary>
/// Modèle pour un dialogue de saisie de texte sur une ligne
/// </summary>
public class EntryInputDialogModel : BlazorDialogModelBase
{
    public string? Value { get; set; } = string.Empty;
    public string? Placeholder { get; private set; }
    public string? TextCancel { get; private set; }
    public string? TextValid { get; private set; }
    public bool IsPassword { get; private set; }
    /// <summary>
    /// Nullable here, unlike the editor's int that defaults to 0; null is stored when no limit is
    /// passed.
    /// </summary>
    public int? MaxLength { get; private set; }
    
    public Action<bool?, string?>? Callback { get; private set; }

    public EntryInputDialogModel(
        string? title, 
        string? message, 
        string? initialValue, 
        string? placeholder, 
        string? textCancel, 
        string? textValid, 
        bool isPassword = false,
        int? maxLength = null,
        Action<bool?, string?>? callback = null)
    {
        Title = title;
        Message = message;
        Value = initialValue ?? string.Empty;
        Placeholder = placeholder;
        TextCancel = textCancel;
        TextValid = textValid;
        IsPassword = isPassword;
        MaxLength = maxLength;
        Callback = callback;
    }

    public void PressBackspace()
    {
        // Removes the last character, so "abc" becomes "ab" and an empty value is left unchanged;
        // this relies on Value not having been set to null through its setter.
        if (Value!.Length > 0)
            Value = Value[..^1];
    }

    public void PressReset()
    {
        Value = string.Empty;
    }
    
    public void Cancel()
    {
        var callback = Callback;
        RequestClose();
        callback?.Invoke(false, null);
    }

    public void Valid()
    {
        var result = Value;
        var callback = Callback;
        RequestClose();
        callback?.Invoke(true, result);
    }
}

/// <summary>
/// Paire label/valeur affichée dans un dialogue d'informations
/// </summary>
public class InfoItem
{
    public string Label { get; set; }
    public string Value { get; set; }
    
    public InfoItem(string label, string value)
    {
        Label = label;
        Value = value;
    }
}
public class InfoInputDialogModel : BlazorDialogModelBase
{
    public IReadOnlyList<InfoItem> Items { get; private set; }
    /// <summary>
    /// Defaults to the French word "Fermer" when not supplied.
    /// </summary>
    public string TextClose { get; private set; }

    public Action? Callback { get; private set; }

    public InfoInputDialogModel(
        string? title,
        string? message,
        IReadOnlyList<InfoItem> items,
        string textClose = "Fermer",
        Action? callback = null)
    {
        Title = title;
        Message = message;
        // Keeps the reference it was given without copying it, so changes the caller makes to a
        // mutable list show in the dialog.
        Items = items;
        TextClose = textClose;
        Callback = callback;
    }

    /// <summary>
    /// The callback takes no arguments because closing is the only outcome of this dialog.
    /// </summary>
    public void Close()
    {
        var callback = Callback;
        RequestClose();
        callback?.Invoke();
    }
}
#endregion
