/*
 * Calls one callback when the collection changes or when any of its items raises PropertyChanged.
 * Each collection change drops every item subscription and resubscribes the current items, so
 * removed items stop firing. Dispose detaches both levels.
 */
namespace SelvoLio.Views.PosHost;

using System.Collections.ObjectModel;
using System.ComponentModel;

/// <summary>Observe une collection de modèles supportant <see cref="INotifyPropertyChanged"/>
/// (la collection ET chaque élément) et relaie chaque changement de collection OU de
/// propriété d'un élément au callback fourni.</summary>
internal sealed class PadCollectionWatcher<T> : IDisposable where T : INotifyPropertyChanged
{
    private readonly ObservableCollection<T> _Items;
    /// <summary>
    /// The items currently subscribed. After a removal, the collection no longer holds the removed
    /// item, so only this list can unsubscribe it.
    /// </summary>
    private readonly List<T> _Watched = [];
    private readonly Action _OnChanged;

    public PadCollectionWatcher(ObservableCollection<T> items, Action onChanged)
    {
        _Items = items;
        _OnChanged = onChanged;
        _Items.CollectionChanged += OnCollectionChanged;
        Rebind();
    }

    private void OnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // The rebind comes first, so items added by this change already fire the callback.
        Rebind();
        _OnChanged();
    }

    private void Rebind()
    {
        Unwatch();
        foreach (var item in _Items)
        {
            item.PropertyChanged += OnItemChanged;
            _Watched.Add(item);
        }
    }

    private void OnItemChanged(object? sender, PropertyChangedEventArgs e) => _OnChanged();

    private void Unwatch()
    {
        foreach (var item in _Watched)
            item.PropertyChanged -= OnItemChanged;
        _Watched.Clear();
    }

    public void Dispose()
    {
        _Items.CollectionChanged -= OnCollectionChanged;
        Unwatch();
    }
}
