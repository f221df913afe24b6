/*
 * Bindable row for one adjective on an order line, keeping Name and NotEvaluatedName side by side.
 * Each setter calls NotifyPropertyChanged only when the new value differs, so repeating an
 * assignment raises nothing. The id is a plain property with no notification.
 */
namespace Brimera.Objects.Models.ModelViews;

public class AdjectiveSalesOrderDetailAdjectiveModel : BaseObject
{
    private string _NotEvaluatedName;
    private string _Name;

    public Guid SalesOrderDetailAdjectiveId { get; set; }

    public string NotEvaluatedName
    {
        get
        {
            return _NotEvaluatedName;
        }
        set
        {
            if (_NotEvaluatedName != value)
            {
                _NotEvaluatedName = value;

                NotifyPropertyChanged(nameof(NotEvaluatedName));
            }
        }
    }

    public string Name
    {
        get
        {
            return _Name;
        }
        set
        {
            if (_Name != value)
            {
                _Name = value;

                NotifyPropertyChanged(nameof(Name));
            }
        }
    }
}
