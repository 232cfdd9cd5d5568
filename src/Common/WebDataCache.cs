/*
 * Keeps a static key-to-object cache in a ConcurrentDictionary shared by the whole process.
 * SetCache stores an entry with an absolute deadline and an optional sliding idle span, and
 * RemoveCache drops it. GetCache checks expiry only when it reads an entry: it removes expired
 * entries and renews the idle timer on live ones. Nothing sweeps in the background, so expired
 * entries stay in memory until they are read, overwritten or removed.
 */
using System;
using System.Collections.Concurrent;

namespace Common
{
    /// <summary>
    /// 进程内数据缓存（键 → 对象），支持绝对过期与滑动过期
    /// </summary>
    public class WebDataCache
    {
        /// <summary>
        /// One cached value and its expiry data. A new instance replaces the old one on every set,
        /// so an entry is never mutated except for LastAccess.
        /// </summary>
        private class CacheItem
        {
            public object Value;
            public DateTime AbsoluteExpiration;
            public TimeSpan SlidingExpiration;
            /// <summary>
            /// Set on store and renewed on every successful read. The sliding window counts from
            /// here.
            /// </summary>
            public DateTime LastAccess;
        }

        private static readonly ConcurrentDictionary<string, CacheItem> cache = new ConcurrentDictionary<string, CacheItem>();

        /// <summary>
        /// 获取缓存对象，不存在或已过期时返回 null
        /// </summary>
        public static object GetCache(string CacheKey)
        {
            if (CacheKey == null)
            {
                return null;
            }
            CacheItem item;
            if (!cache.TryGetValue(CacheKey, out item))
            {
                return null;
            }
            DateTime now = DateTime.Now;
            // An entry expires once the absolute time is reached. It also expires once a nonzero
            // sliding span has passed since the last access. For example, with a 5-minute span and
            // a last read at 10:00, a read at 10:05 is already expired, because the test is >=.
            if (now >= item.AbsoluteExpiration
                || (item.SlidingExpiration > TimeSpan.Zero && now - item.LastAccess >= item.SlidingExpiration))
            {
                // The expired entry is removed on this read, so later reads miss without checking
                // again.
                cache.TryRemove(CacheKey, out item);
                return null;
            }
            // A hit renews the sliding window. An entry that keeps being read therefore lives
            // until its absolute time.
            item.LastAccess = now;
            return item.Value;
        }

        /// <summary>
        /// 设置缓存对象（不过期）
        /// </summary>
        public static void SetCache(string CacheKey, object objObject)
        {
            // DateTime.MaxValue is never reached and TimeSpan.Zero turns off the idle check, so
            // the entry lasts until it is removed or replaced.
            SetCache(CacheKey, objObject, DateTime.MaxValue, TimeSpan.Zero);
        }

        /// <summary>
        /// 设置缓存对象
        /// </summary>
        /// <param name="CacheKey">键</param>
        /// <param name="objObject">对象，为 null 时移除该键</param>
        /// <param name="absoluteExpiration">绝对过期时间</param>
        /// <param name="slidingExpiration">滑动过期时间，TimeSpan.Zero 表示不使用</param>
        public static void SetCache(string CacheKey, object objObject, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            if (CacheKey == null)
            {
                return;
            }
            // A null value removes the key. This keeps GetCache's null result meaning only
            // "missing or expired".
            if (objObject == null)
            {
                RemoveCache(CacheKey);
                return;
            }
            // The indexer overwrites any existing entry and resets its expiry and LastAccess.
            cache[CacheKey] = new CacheItem
            {
                Value = objObject,
                AbsoluteExpiration = absoluteExpiration,
                SlidingExpiration = slidingExpiration,
                LastAccess = DateTime.Now
            };
        }

        /// <summary>
        /// 移除缓存对象（数据修改后使缓存失效）
        /// </summary>
        public static void RemoveCache(string CacheKey)
        {
            if (CacheKey == null)
            {
                return;
            }
            CacheItem item;
            // Removing a key that is not present does nothing.
            cache.TryRemove(CacheKey, out item);
        }
    }
}
