/*
 * Lets an operator edit a UITextConfig through a dialog: the constructor keeps the caller's config
 * object, and the commands either flip font and decoration bits directly or open a sub-dialog
 * through ViewModelService (text entry, colour, choice, number, editor) and write the accepted
 * value back into that same object. The CanEdit flags turn Capacity bits into booleans, and the Is
 * flags do the same for the bold, italic, underline and strike-through bits. No value is staged or
 * copied, so edits take effect as they are made. Close dismisses the dialog and then invokes the
 * stored callback.
 */
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Views;
namespace SelvoLio.ViewModels;

public partial class UITextDialogModel : BaseBusinessDialogViewModel
{
    /// <summary>
    /// Set once in the constructor and not changed by any command here.
    /// </summary>
    [ObservableProperty]
    private string _Title;

    /// <summary>
    /// Copied from AppDialogPreferences when the model is built, so a later change to that
    /// preference does not move an already open dialog.
    /// </summary>
    [ObservableProperty]
    private LayoutOptions _VerticalOptions;

    /// <summary>
    /// The Is* flags are read from TextConfig, so replacing TextConfig re-raises them. Toggling a
    /// flag inside the same TextConfig raises these notifications from the toggle commands.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsBold))]
    [NotifyPropertyChangedFor(nameof(IsItalic))]
    [NotifyPropertyChangedFor(nameof(IsUnderLine))]
    [NotifyPropertyChangedFor(nameof(IsStrikeThrough))]
    private UITextConfig _TextConfig;

    /// <summary>
    /// Every CanEdit* flag reads TextConfig.Capacity at each access and does not cache it.
    /// TextConfig must therefore be non-null before the view binds.
    /// </summary>
    public UITextCapacity Capacity => TextConfig.Capacity;

    /// <summary>
    /// HasFlag is true only when every bit of the argument is set in Capacity. These flags are not
    /// listed in NotifyPropertyChangedFor on TextConfig, so replacing TextConfig does not raise a
    /// change for them.
    /// </summary>
    public bool CanEditFontSize => Capacity.HasFlag(UITextCapacity.FontSize);
    public bool CanEditWidth => Capacity.HasFlag(UITextCapacity.Width);
    public bool CanEditHeight => Capacity.HasFlag(UITextCapacity.Height);
    public bool CanEditUnderline => Capacity.HasFlag(UITextCapacity.Underline);
    public bool CanEditItalic => Capacity.HasFlag(UITextCapacity.Italic);
    public bool CanEditBackColor => Capacity.HasFlag(UITextCapacity.BackColor);
    public bool CanEditForeColor => Capacity.HasFlag(UITextCapacity.ForeColor);
    public bool CanEditBold => Capacity.HasFlag(UITextCapacity.Bold);
    public bool CanEditText => Capacity.HasFlag(UITextCapacity.Text);
    public bool CanEditStrikeThrough => Capacity.HasFlag(UITextCapacity.StrikeThrough);
    public bool CanEditHorizontalTextAlignment => Capacity.HasFlag(UITextCapacity.HorizontalTextAlignment);
    public bool CanEditVerticalTextAlignment => Capacity.HasFlag(UITextCapacity.VerticalTextAlignment);
    public bool CanEditMargin => Capacity.HasFlag(UITextCapacity.Margin);

    /// <summary>
    /// Each flag masks one bit. For example, with FontAttributes set to Bold | Italic, ANDing with
    /// Bold is non-zero, so IsBold is true no matter which other bits are set.
    /// </summary>
    public bool IsBold => (TextConfig.FontAttributes & EUIFontAttributes.Bold) != 0;
    public bool IsItalic => (TextConfig.FontAttributes & EUIFontAttributes.Italic) != 0;
    public bool IsUnderLine => (TextConfig.TextDecorations & EUITextDecorations.Underline) != 0;
    public bool IsStrikeThrough => (TextConfig.TextDecorations & EUITextDecorations.Strikethrough) != 0;
    /// <summary>
    /// Nullable, and called with the null-conditional operator in Close, so a dialog built with a
    /// null callback still closes without error.
    /// </summary>
    public Action<bool?>? Callback { get; set; }

    /// <summary>
    /// The callback is only stored here. Only Close invokes it.
    /// </summary>
    public UITextDialogModel(ViewModelService viewModelService, string title, UITextConfig textConfig,
                             Action<bool?> callback)
        : base(viewModelService)
    {
        // Assigning through the generated property raises change notifications for Title, and for
        // TextConfig with its four Is flags, as the object is being built.
        Title = title;
        // TextConfig is edited in place by every command, so the caller's object receives the
        // changes directly. Close has no separate commit step.
        TextConfig = textConfig;
        // The vertical placement comes from the shared dialog preferences and is not set per text.
        VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        Callback = callback;
    }

    /// <summary>
    /// RelayCommand generates a command property for this public method, so it can be bound from a
    /// view and still called directly.
    /// </summary>
    [RelayCommand]
    public void UpFontSize()
    {
        const int MaxSize = 96;
        // The test is strictly greater than, so 97 is blocked and left unchanged, while 96 passes
        // and becomes 98.
        if (TextConfig.FontSize > MaxSize)
        {
            // ShowInfoDialog is not awaited here, so the method returns while the message is still
            // open.
            ViewModelService.ShowInfoDialog("Information", $"La taille de police maximale est de {MaxSize}", "OK", null);
            // Returning skips the increment, so a blocked call leaves FontSize exactly as it was.
            return;
        }
        // The bound is checked before the step, so a size of exactly 96 still passes and becomes
        // 98; the largest reachable size is 98 from an even start.
        TextConfig.FontSize = TextConfig.FontSize + 2;
    }

    [RelayCommand]
    public void DownFontSize()
    {
        const int MinSize = 4;
        // The test is strictly less than, so a size of 3 shows the message and stays 3, while 4
        // passes and becomes 2.
        if (TextConfig.FontSize < MinSize)
        {
            // As with UpFontSize, the message is not awaited and the method returns right away.
            ViewModelService.ShowInfoDialog("Information", "La taille de police minimal est de 2", "OK", null);
            return;
        }
        // Checked before the step, so sizes 4 and 5 still pass: 4 becomes 2 and 5 becomes 3. The
        // lowest reachable size is 2 from an even start and 1 from an odd one.
        TextConfig.FontSize = TextConfig.FontSize - 2;
    }

    [RelayCommand]
    public void SelectText()
    {
        // The entry dialog is not awaited, so the command ends at once and the lambda runs later,
        // when the operator closes the entry dialog. The current Text is passed as the starting
        // value.
        ViewModelService.ShowEntryInputDialog("Modifier le texte",
                                              string.Empty,
                                              TextConfig.Text,
                                              ESystemKeyboardType.Text,
                                              (dialogResult, newText) =>
                                              {
                                                  // Comparing a nullable bool to true treats null the
                                                  // same as false.
                                                  if (dialogResult == true)
                                                  {
                                                      // Runs only on an explicit true result; a null or
                                                      // false result from a cancelled dialog leaves the
                                                      // text unchanged.
                                                      TextConfig!.Text = newText;
                                                  }
                                              });
    }

    [RelayCommand]
    public void SelectTextFR()
    {
        // Same flow as SelectText, but for TextFR. TextFR is also the only text GenerateAIPrompt
        // reads, so it must be filled in before the prompt can be built.
        ViewModelService.ShowEntryInputDialog("Modifier le texte",
                                              string.Empty,
                                              TextConfig.TextFR,
                                              ESystemKeyboardType.Text,
                                              (dialogResult, newText) =>
                                              {
                                                  if (dialogResult == true)
                                                  {
                                                      // The null-forgiving operator only silences the
                                                      // compiler. TextConfig is read again when the lambda
                                                      // runs, so a replaced TextConfig receives the edit.
                                                      TextConfig!.TextFR = newText;
                                                  }
                                              });
    }

    [RelayCommand]
    public void SelectTextEN()
    {
        // Same flow for TextEN, where the English line of the assistant's reply can be pasted by
        // hand.
        ViewModelService.ShowEntryInputDialog("Modifier le texte",
                                              string.Empty,
                                              TextConfig.TextEN,
                                              ESystemKeyboardType.Text,
                                              (dialogResult, newText) =>
                                              {
                                                  if (dialogResult == true)
                                                  {
                                                      TextConfig!.TextEN = newText;
                                                  }
                                              });
    }

    [RelayCommand]
    public void SelectTextES()
    {
        // Same flow for TextES. The current Spanish text, even if null, is passed as the starting
        // value.
        ViewModelService.ShowEntryInputDialog("Modifier le texte",
                                              string.Empty,
                                              TextConfig.TextES,
                                              ESystemKeyboardType.Text,
                                              (dialogResult, newText) =>
                                              {
                                                  if (dialogResult == true)
                                                  {
                                                      TextConfig!.TextES = newText;
                                                  }
                                              });
    }

    [RelayCommand]
    public void SelectTextDE()
    {
        // Same flow for TextDE. Only an explicit true result writes the new text.
        ViewModelService.ShowEntryInputDialog("Modifier le texte",
                                              string.Empty,
                                              TextConfig.TextDE,
                                              ESystemKeyboardType.Text,
                                              (dialogResult, newText) =>
                                              {
                                                  if (dialogResult == true)
                                                  {
                                                      TextConfig!.TextDE = newText;
                                                  }
                                              });
    }

    [RelayCommand]
    public void SelectBold()
    {
        // IsBold is read before the write, so each call flips the bit once. Only the Bold bit
        // changes and other attribute bits are kept.
        if (IsBold)
        {
            // ANDing with the complement clears only Bold. For example, Bold | Italic becomes
            // Italic.
            TextConfig.FontAttributes = TextConfig.FontAttributes & ~EUIFontAttributes.Bold;
        }
        else
        {
            TextConfig.FontAttributes = TextConfig.FontAttributes | EUIFontAttributes.Bold;
        }
        // Changing a bit inside TextConfig does not go through the TextConfig setter, so this
        // explicit call is what tells the view that IsBold changed.
        OnPropertyChanged(nameof(IsBold));
    }

    [RelayCommand]
    public void SelectItalic()
    {
        // Same toggle as SelectBold, on the Italic bit. The Bold bit and any other attribute bits
        // are kept.
        if (IsItalic)
        {
            TextConfig.FontAttributes = TextConfig.FontAttributes & ~EUIFontAttributes.Italic;
        }
        else
        {
            TextConfig.FontAttributes = TextConfig.FontAttributes | EUIFontAttributes.Italic;
        }
        // Needed for the same reason as in SelectBold: only TextConfig's own setter raises
        // IsItalic automatically.
        OnPropertyChanged(nameof(IsItalic));
    }

    [RelayCommand]
    public void SelectUnderline()
    {
        // The same read-then-flip pattern as bold, applied to TextDecorations; the strike-through
        // bit is left unchanged.
        if (IsUnderLine)
        {
            TextConfig.TextDecorations = TextConfig.TextDecorations & ~EUITextDecorations.Underline;
        }
        else
        {
            TextConfig.TextDecorations = TextConfig.TextDecorations | EUITextDecorations.Underline;
        }
        OnPropertyChanged(nameof(IsUnderLine));
    }

    [RelayCommand]
    public void SelectStrikeThrough()
    {
        // Mirror of SelectUnderline: only the Strikethrough bit of TextDecorations flips, and
        // Underline is kept.
        if (IsStrikeThrough)
        {
            TextConfig.TextDecorations = TextConfig.TextDecorations & ~EUITextDecorations.Strikethrough;
        }
        else
        {
            TextConfig.TextDecorations = TextConfig.TextDecorations | EUITextDecorations.Strikethrough;
        }
        // Raised by hand, because editing TextDecorations in place raises nothing through this
        // model's TextConfig property.
        OnPropertyChanged(nameof(IsStrikeThrough));
    }

    [RelayCommand]
    private async Task SelectForeColor()
    {
        // An unset text colour opens the picker on black. Cancelling, or returning a blank colour,
        // leaves ForeColor unchanged, so this command cannot clear it.
        await ViewModelService.ShowColorSelectDialog("Couleur texte",
                                                     TextConfig.ForeColor ?? "#000000",
                                                     (dialogResult, newColor) =>
                                                     {
                                                         if (dialogResult && !string.IsNullOrWhiteSpace(newColor))
                                                         {
                                                             TextConfig.ForeColor = newColor;
                                                         }
                                                     });
    }

    [RelayCommand]
    private async Task SelectBackColor()
    {
        // Same rules as for the text colour. BackColor is also never cleared by this command, and
        // no reset command exists for it in this model.
        await ViewModelService.ShowColorSelectDialog("Couleur fond",
                                                     TextConfig.BackColor ?? "#000000",
                                                     (dialogResult, color) =>
                                                     {
                                                         if (dialogResult && !string.IsNullOrWhiteSpace(color))
                                                         {
                                                             TextConfig.BackColor = color;
                                                         }
                                                     });
    }

    [RelayCommand]
    private void ClearHeight()
    {
        // Null here means no explicit size, which is distinct from zero.
        TextConfig.Height = null;
    }

    [RelayCommand]
    private void ClearWidth()
    {
        // This command sets no default; SelectWidth only offers 200 as a starting value the next
        // time the width is edited.
        TextConfig.Width = null;
    }

    [RelayCommand]
    private void ClearMargin()
    {
        // Margin can only be cleared here. No command in this model sets a new margin.
        TextConfig.Margin = null;
    }

    [RelayCommand]
    private async Task SelectHorizontalOption()
    {
        // Name holds the display text and Value holds the enum name, and only Value is parsed back
        // in the callback. The three choices are the only ones this code can produce.
        var listChoiceItem = new[]
        {
            new ChoiceItem
            {
                Name = EHorizontalAlignment.Left.GetDisplayName(),
                Value = EHorizontalAlignment.Left.ToString()
            },
            new ChoiceItem
            {
                Name = EHorizontalAlignment.Center.GetDisplayName(),
                Value = EHorizontalAlignment.Center.ToString()
            },
            new ChoiceItem
            {
                Name = EHorizontalAlignment.Right.GetDisplayName(),
                Value = EHorizontalAlignment.Right.ToString()
            }
        };
        // An empty string is passed where SelectStretchMode in the image dialog passes the current
        // value, so no current alignment is handed to the choice dialog.
        await ViewModelService.ShowChoiceDialog("Position horizontale",
                                              string.Empty,
                                              string.Empty,
                                              listChoiceItem,
                                              1,
                                              (dialogResult, value) =>
                                              {
                                                  // A false or null result, a null choice or a null
                                                  // Value all leave the alignment unchanged, so
                                                  // Enum.Parse only runs on a Value set above.
                                                  if (dialogResult == true && value != null && value.Value != null)
                                                  {
                                                      // Value always holds an enum name produced by
                                                      // ToString above, so the parse round-trips. Any
                                                      // other string would make Enum.Parse throw.
                                                      TextConfig.HorizontalTextAlignment = Enum.Parse<EHorizontalAlignment>(value.Value);
                                                  }
                                              });
    }

    [RelayCommand]
    private async Task SelectVerticalOption()
    {
        // Same construction as the horizontal list, with Top, Center and Bottom.
        var listChoiceItem = new[]
        {
            new ChoiceItem
            {
                Name = EVerticalAlignment.Top.GetDisplayName(),
                Value = EVerticalAlignment.Top.ToString()
            },
            new ChoiceItem
            {
                Name = EVerticalAlignment.Center.GetDisplayName(),
                Value = EVerticalAlignment.Center.ToString()
            },
            new ChoiceItem
            {
                Name = EVerticalAlignment.Bottom.GetDisplayName(),
                Value = EVerticalAlignment.Bottom.ToString()
            }
        };
        await ViewModelService.ShowChoiceDialog("Position verticale",
                                              string.Empty,
                                              string.Empty,
                                              listChoiceItem,
                                              1,
                                              (dialogResult, value) =>
                                              {
                                                  if (dialogResult == true && value != null && value.Value != null)
                                                  {
                                                      // The parse round-trips because each Value was
                                                      // produced by ToString on the same enum.
                                                      TextConfig.VerticalTextAlignment = Enum.Parse<EVerticalAlignment>(value.Value);
                                                  }
                                              });
    }

    [RelayCommand]
    private async Task SelectHeight()
    {
        // An unset height is offered as 60, though nothing is stored unless the dialog returns
        // true.
        await ViewModelService.ShowNumberInputDialog("Hauteur", 
                                                     "Saisir la hauteur du texte (en pixel)", 
                                                     (TextConfig.Height ?? 60).ToString(),
                                                     false,
                                                     false,
                                                     false,
                                                     (dialogResult, value) =>
                                                     {
                                                         if (dialogResult == true)
                                                         {
                                                             // The explicit cast keeps a null number as null,
                                                             // which clears the height. A fractional entry is
                                                             // truncated, so 72.8 becomes 72.
                                                             TextConfig.Height = (int?)value;
                                                         }
                                                     });
    }

    [RelayCommand]
    private async Task SelectWidth()
    {
        // An unset width is offered as 200, following the same rules as SelectHeight.
        await ViewModelService.ShowNumberInputDialog("Largeur", 
                                                     "Saisir la largeur du texte (en pixel)", 
                                                     (TextConfig.Width ?? 200).ToString(),
                                                     false,
                                                     false,
                                                     false,
                                                     (dialogResult, value) =>
                                                     {
                                                         if (dialogResult == true)
                                                         {
                                                             // The cast is the same as for height: null clears
                                                             // the width and fractions are truncated, so 199.5
                                                             // becomes 199.
                                                             TextConfig.Width = (int?)value;
                                                         }
                                                     });
    }

    [RelayCommand]
    private async Task GenerateAIPrompt()
    {
        // The prompt is built only from the French text, which therefore has to exist first; the
        // other languages are filled in from the assistant's reply.
        if (string.IsNullOrWhiteSpace(TextConfig.TextFR))
        {
            // Unlike the font-size limits, this message is awaited before the method returns.
            await ViewModelService.ShowInfoDialog("Information", "Veuillez d'abord saisir le texte en français", "OK", null);
            return;
        }

        // The prompt embeds ConfigName as context, then the French text in quotes, and asks for a
        // reply of exactly four lines. Quotes or line breaks inside either value go into the
        // prompt unchanged.
        var prompt = $"Traduis le texte suivant en anglais (EN), espagnol (ES) et allemand (DE). \r\n" +
                            $"Contexte : Application POS/Caisse enregistreuse/Borne pour restaurant/commerce.\r\n" +
                            $"Information importante sur le texte : \"{TextConfig.ConfigName}\"\r\n" +
                            $"Je veux la traduction utilisée par McDonald’s / KFC / fast-food\r\n" +
                            $"Garde le même ton et le même style.\r\n" +
                            $"\r\n" +
                            $"Texte français :\r\n" +
                            $"\"{TextConfig.TextFR}\"\r\n" +
                            $"\r\n" +
                            $"Réponds uniquement au format suivant (sans autre texte ni espaces en début et fin sur chaque ligne) :\r\n" +
                            $"\r\n" +
                            $"[traduction anglaise]\r\n" +
                            $"[traduction espagnole]  \r\n" +
                            $"[traduction allemande]\r\n" +
                            $"[Vérifier les réponses, l'IA peut se tromper]\r\n";

        // The prompt is shown in an editable dialog so it can be adjusted before copying. Nothing
        // here reads an assistant's reply; translations reach TextEN, TextES and TextDE only
        // through their own Select commands.
        await ViewModelService.ShowEditorInputDialog("Prompt de traduction pour IA",
                                                     "Copiez ce prompt et collez-le dans Copilot, ChatGPT, Claude ou une autre IA.\nPuis copiez les traductions retournées dans les champs correspondants.",
                                                     prompt,
                                                     ESystemKeyboardType.Text,
                                                     (dialogResult, modifiedPrompt) =>
                                                     {
                                                         // Only the text as edited in the dialog is copied; a
                                                         // blank result copies nothing.
                                                         if (dialogResult == true && !string.IsNullOrWhiteSpace(modifiedPrompt))
                                                         {
                                                             // The empty catch means a clipboard error shown
                                                             // synchronously is swallowed, and the operator gets
                                                             // no message.
                                                             try
                                                             {
                                                                 // SetTextAsync is not awaited, so the catch only
                                                                 // covers exceptions thrown synchronously. A failure
                                                                 // in the returned task goes unobserved.
                                                                 Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard.SetTextAsync(modifiedPrompt);
                                                             }
                                                             catch { }
                                                         }
                                                     });
    }

    [RelayCommand]
    private async Task Close()
    {
        // The dialog is closed before the callback runs, so the caller sees it already dismissed.
        // Close always reports true, as no cancel path exists here.
        await ViewModelService.CloseDialogAsync();
        // True is reported even if no property was changed, so the caller cannot tell an edited
        // config from an untouched one by the result alone.
        Callback?.Invoke(true);
    }
}
