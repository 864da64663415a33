/*
 * Collection helpers: a List extension that creates, appends and returns a new element, a bulk add
 * for ObservableCollection, and an ObservableCollection subclass that raises its change
 * notifications on the synchronization context captured when it was built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace Common.Extends
{
    /// <summary>
    /// 集合扩展
    /// </summary>
    public static class CollectionExtends
    {
        /// <summary>
        /// 新建一个元素，加入列表并返回它
        /// </summary>
        public static T Add<T>(this List<T> list) where T : new()
        {
            T item = new T();
            list.Add(item);
            return item;
        }

        /// <summary>
        /// 批量加入元素
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Each item goes through Add, so handlers get one CollectionChanged event per item
            // rather than one for the batch.
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }

    /// <summary>
    /// 在创建它的同步上下文上发出变更通知的集合
    /// </summary>
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Captured on the constructing thread; when that thread has none, this is null and
        /// notifications run on whichever thread changes the collection.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public AsyncObservableCollection()
        {
        }

        public AsyncObservableCollection(IEnumerable<T> list) : base(list)
        {
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Send blocks the changing thread until the handlers finish on the captured context.
            if (context == null || SynchronizationContext.Current == context)
                base.OnCollectionChanged(e);
            else
                context.Send(_ => base.OnCollectionChanged(e), null);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (context == null || SynchronizationContext.Current == context)
                base.OnPropertyChanged(e);
            else
                context.Send(_ => base.OnPropertyChanged(e), null);
        }
    }
}
