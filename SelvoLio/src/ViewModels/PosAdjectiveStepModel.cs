/*
 * View-model for one step of an adjective choice: one category with its adjective items, shown as
 * a small badge with a title. Selection, completion, colours and border width raise notifications
 * when they change. Size, margin, fonts and Items are plain properties, read when bound.
 */
using System.Collections.Generic;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace SelvoLio.ViewModels;

public partial class PosAdjectiveStepModel : BaseObject
{
    public int Index { get; set; }
    public string CategoryName { get; set; } = string.Empty;
    public Brimera.Objects.Pos.PosAppearanceConfig PosAppearanceConfig { get; set; } = null!;
    /// <summary>
    /// Passes CategoryName as both arguments of the translation lookup. It is computed on each read
    /// and isn't notified when CategoryName changes.
    /// </summary>
    public string DisplayCategoryName => Brimera.Objects.Services.AdjectiveTranslationService.GetTranslatedCategory(CategoryName, CategoryName);
    /// <summary>
    /// Starts as an empty list, and replacing the list raises no notification.
    /// </summary>
    public List<PosAdjectiveItemModel> Items { get; set; } = new();
    private bool _IsSelected;
    private bool _IsCompleted;
    private string _BackgroundColor = "Transparent";
    private string _TextColor = "#1A1A1A";
    private string _BorderColor = "#CCCCCC";
    private double _BorderWidth = 2;

    /// <summary>
    /// A radius of 25 is half of the default 50 by 50 size, which gives a fully round badge, so
    /// these three values should change together.
    /// </summary>
    public string CornerRadius { get; set; } = "25";
    public string Margin { get; set; } = "5";
    public double Width { get; set; } = 50;
    public double Height { get; set; } = 50;
    public double FontSize { get; set; } = 16;
    public double TitleFontSize { get; set; } = 12;
    public string OnSurfaceColor { get; set; } = "#1A1A1A";

    public bool IsSelected
    {
        get => _IsSelected;
        set
        {
            // Selected and completed are separate flags, and each notifies only when its own value
            // actually changes.
            if (_IsSelected != value)
            {
                _IsSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }
    }

    public bool IsCompleted
    {
        get => _IsCompleted;
        set
        {
            if (_IsCompleted != value)
            {
                _IsCompleted = value;
                NotifyPropertyChanged(nameof(IsCompleted));
            }
        }
    }

    public string BackgroundColor
    {
        get => _BackgroundColor;
        set
        {
            if (_BackgroundColor != value)
            {
                _BackgroundColor = value;
                NotifyPropertyChanged(nameof(BackgroundColor));
            }
        }
    }

    public string TextColor
    {
        get => _TextColor;
        set
        {
            if (_TextColor != value)
            {
                _TextColor = value;
                NotifyPropertyChanged(nameof(TextColor));
            }
        }
    }

    public string BorderColor
    {
        get => _BorderColor;
        set
        {
            if (_BorderColor != value)
            {
                _BorderColor = value;
                NotifyPropertyChanged(nameof(BorderColor));
            }
        }
    }

    public double BorderWidth
    {
        get => _BorderWidth;
        set
        {
            if (_BorderWidth != value)
            {
                _BorderWidth = value;
                NotifyPropertyChanged(nameof(BorderWidth));
            }
        }
    }

    public ICommand? SelectCommand { get; set; }

}
