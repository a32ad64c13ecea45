/*
 * Caches one value per key, building it with the creator function on the first request. Reads use
 * the dictionary without locking. Writers take the lock, copy the current dictionary, add the
 * entry and swap the reference in, so a reader never sees a dictionary while it is being changed.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
                return AddValue(key);

            TValue value;
            if (!_store.TryGetValue(key, out value))
                return AddValue(key);

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads can both build a value for one
            // key; the first one stored is returned to both.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    // double check locking
                    TValue checkValue;
                    if (_store.TryGetValue(key, out checkValue))
                        return checkValue;

                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = value;

                    _store = newStore;
                }

                return value;
            }
        }
    }
}
