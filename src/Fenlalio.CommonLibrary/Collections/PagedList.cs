using System;
using System.Collections.ObjectModel;

namespace Fenlalio.CommonLibrary.Collections
{
    /// <summary>
    /// A list that tells its subclasses of every item removed from it.
    /// </summary>
    public class PagedList<T> : Collection<T>
    {
        public T Find(Predicate<T> match)
        {
            foreach (T item in this)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Removes every item that matches; OnRemovedItem is called once for each.
        /// </summary>
        public int RemoveAll(Predicate<T> match)
        {
            int removed = 0;
            for (int index = Count - 1; index >= 0; index--)
            {
                if (match(this[index]))
                {
                    RemoveAt(index);
                    removed++;
                }
            }
            return removed;
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            OnRemovedItem(item, index);
        }

        /// <summary>
        /// Called after item was removed from index; the list itself keeps nothing of it.
        /// </summary>
        protected virtual void OnRemovedItem(T item, int idx)
        {
        }
    }
}
