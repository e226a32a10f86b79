/*
 * Lets a batch of items be appended with one Reset notification instead of one change event per
 * item. While AddRange runs, a flag makes OnCollectionChanged drop the per-item events.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace MauiServices.ViewModels;

public class BulkObservableCollection<T> : ObservableCollection<T>
{
    private bool _suppressNotification = false;

    public BulkObservableCollection() : base() { }

    public BulkObservableCollection(IEnumerable<T> collection)
    {
        AddRange(collection);
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        if (!_suppressNotification)
            base.OnCollectionChanged(e);
    }

    public void AddRange(IEnumerable<T> list)
    {
        if (list == null)
            throw new ArgumentNullException(nameof(list));

        _suppressNotification = true;

        foreach (T item in list)
            Add(item);

        _suppressNotification = false;
        // Reset tells bound views to re-read the whole list. It is raised even when the input was
        // empty.
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
