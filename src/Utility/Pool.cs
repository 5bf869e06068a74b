using System;

namespace Utility
{
    /// <summary>
    /// Keeps items for reuse. The valid items sit at indices 0 .. ValidCount - 1; CleanUp moves the
    /// items that fail the test behind them, where New hands them out again.
    /// </summary>
    public sealed class Pool<T> where T : class, new()
    {
        private readonly Predicate<T> isValid;
        private T[] items;

        public Pool(int initialCapacity, Predicate<T> isValid)
        {
            this.isValid = isValid;
            items = new T[initialCapacity];
        }

        public int ValidCount { get; private set; }

        public T this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// Hands out a free item, or a new one when none is free, and counts it as valid.
        /// </summary>
        public T New()
        {
            if (ValidCount == items.Length)
                Array.Resize(ref items, items.Length * 2);
            if (items[ValidCount] == null)
                items[ValidCount] = new T();
            return items[ValidCount++];
        }

        public void CleanUp()
        {
            int valid = 0;
            for (int i = 0; i < ValidCount; i++)
            {
                T item = items[i];
                if (isValid(item))
                {
                    items[i] = items[valid];
                    items[valid] = item;
                    valid++;
                }
            }
            ValidCount = valid;
        }
    }
}
