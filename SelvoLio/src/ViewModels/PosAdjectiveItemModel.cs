/*
 * View-model for one selectable adjective button. It holds the adjective, its translated label and
 * the button's look, and raises change notifications for selection and colours so that bindings
 * update.
 */
using System.Windows.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class PosAdjectiveItemModel : BaseObject
{
    public Adjective Adjective { get; set; } = null!;
    /// <summary>
    /// Computed on each read from Adjective's id and name. Adjective starts as null! and raises no
    /// notification, so it must be set before this is read, and setting it later doesn't refresh
    /// the label by itself.
    /// </summary>
    public string DisplayName => Brimera.Objects.Services.AdjectiveTranslationService.GetTranslatedName(Adjective.AdjectiveId.ToString(), Adjective.Name);
    public Brimera.Objects.Pos.PosAppearanceConfig PosAppearanceConfig { get; set; } = null!;
    public ICommand? SelectCommand { get; set; }
    private bool _IsSelected;
    private string _BackgroundColor = "#FFFFFF";
    private string _BorderColor = "#CCCCCC";
    private double _BorderWidth = 1;

    /// <summary>
    /// Plain properties with no notification: changes made after binding aren't pushed to the view.
    /// </summary>
    public string CornerRadius { get; set; } = "10";
    public string Margin { get; set; } = "4";
    private string _TextColor = "#1A1A1A";
    public double FontSize { get; set; } = 20;
    public double ItemHeightRequest { get; set; } = 60;

    public bool IsSelected
    {
        get => _IsSelected;
        set
        {
            // Notifies only on a real change, so assigning the same value again makes no binding
            // re-read. Every setter below follows the same rule.
            if (_IsSelected != value)
            {
                _IsSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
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
}
