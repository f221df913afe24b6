namespace Brimera.CarreWebComponents.Models;

/// <summary>
/// Message, ou demande de confirmation quand <see cref="IsConfirmDialog"/> est vrai. Le callback reçoit
/// true à la validation, false à l'annulation, une fois la fermeture demandée.
/// </summary>
public class MessageDialogModel : BlazorDialogModelBase
{
    public string? Detail { get; private set; }
    public string? TextCancel { get; private set; }
    public string? TextValid { get; private set; }
    public bool IsConfirmDialog { get; private set; }

    public Action<bool?>? Callback { get; private set; }

    public MessageDialogModel(
        string? title,
        string? message,
        string? detail,
        string? textCancel,
        string? textValid,
        Action<bool?>? callback = null,
        bool isConfirmDialog = false)
    {
        Title = title;
        Message = message;
        Detail = detail;
        TextCancel = textCancel;
        TextValid = textValid;
        Callback = callback;
        IsConfirmDialog = isConfirmDialog;
    }

    public void Cancel()
    {
        var callback = Callback;
        RequestClose();
        callback?.Invoke(false);
    }

    public void Valid()
    {
        var callback = Callback;
        RequestClose();
        callback?.Invoke(true);
    }
}
