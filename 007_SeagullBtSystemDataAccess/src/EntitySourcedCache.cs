using System;
using System.Collections.Generic;
using System.Threading;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Represents a lock-safe cache tied to <see cref="BaseDataEntity"/>.
    /// </summary>
    public class EntitySourcedCache<TItem> where TItem : class
    {
        /// <summary>
        /// Capacity value meaning no limit. The list then grows and never overwrites.
        /// </summary>
        const int cnUnlimited = 0;

        List<TItem> m_cache = new List<TItem>();
        protected int m_capacity;
        ReaderWriterLock m_cacheLock = new ReaderWriterLock();
        protected ECacheLoadMethod m_loadMethod;

        /// <summary>
        /// Stays -1 until a bounded cache first fills; after that it is the index of the next slot
        /// to overwrite, wrapping at m_capacity. Example with capacity 3: A, B and C fill the list
        /// and set it to 0. D then replaces A at 0 and moves it to 1, and E replaces B.
        /// </summary>
        int m_overwrite = -1;

        #region Initialization
        /// <summary>
        /// Create an unlimited capacity cache with the lazy load method. See other constructors for best
        /// argument options.
        /// </summary>
        public EntitySourcedCache()
        {
        }

        /// <summary>
        /// Create an cache with the lazy load method strategy.
        /// </summary>
        /// <param name="capacity">Capacity is the maximum number of items that can be in the cache at
        /// any one time. A zero value points to a cache with no effective limit.</param>
        public EntitySourcedCache(int capacity)
        {
            m_capacity = capacity;
        }

        /// <summary>
        /// Create an unlimited capacity cache with the given load method strategy.
        /// </summary>
        /// <param name="method">Strategy to determine when the cache's contents are loaded.</param>
        public EntitySourcedCache(ECacheLoadMethod method)
        {
            m_loadMethod = method;
        }

        /// <summary>
        /// Create a cache with the given load method strategy.
        /// </summary>
        /// <param name="capacity">Capacity is the maximum number of items that can be in the cache at
        /// any one time. A zero value points to a cache with no effective limit.</param>
        /// <param name="method">Strategy to determine when the cache's contents are loaded.</param>
        public EntitySourcedCache(int capacity, ECacheLoadMethod method)
        {
            m_capacity = capacity;
            m_loadMethod = method;
        }
        #endregion Initialization

        #region Properties
        /// <summary>
        /// Capacity is the maximum number of items that can be in the cache at any one time. A zero value points
        /// to a cache with no effective limit.
        /// </summary>
        public int Capacity
        {
            get
            {
                return (m_capacity);
            }
            set
            {
                m_capacity = value;
            }
        }

        /// <summary>
        /// Strategy to determine when the cache's contents are loaded.
        /// </summary>
        public ECacheLoadMethod LoadMethod
        {
            get
            {
                return (m_loadMethod);
            }
            set
            {
                m_loadMethod = value;
            }
        }

        /// <summary>
        /// True if the cache has no items in it, for any reason.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (m_cache.Count == 0);
            }
        }
        #endregion Properties

        #region Routines
        /// <summary>
        /// The base versions return null, and null items are never cached. A subclass must override
        /// these to build cache items from an entity.
        /// </summary>
        protected virtual TItem CopyItem(IDataEntity iEntity)
        {
            return default(TItem);
        }

        protected virtual TItem CopyItemID(int id)
        {
            return default(TItem);
        }

        /// <summary>
        /// Removes all items from the cache.
        /// </summary>
        public void Clear()
        {
            try
            {
                // A timeout of -1 waits indefinitely for the lock.
                m_cacheLock.AcquireWriterLock(-1);
                m_cache.Clear();
            }
            catch
            {
            }
            finally
            {
                m_cacheLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Searches only the in-memory list under a reader lock and never touches storage.
        /// </summary>
        public TItem Find(Predicate<TItem> match)
        {
            TItem item;

            item = default(TItem);
            m_cacheLock.AcquireReaderLock(-1);
            try
            {
                item = m_cache.Find(match);
            }
            finally
            {
                m_cacheLock.ReleaseReaderLock();
            }
            return (item);
        }

        /// <summary>
        /// Search the local cache for a matching item.
        /// </summary>
        /// <remarks>
        /// When item isn't found, lazy loading means that the backing storage will be searched for a single, copy-able item,
        /// which is added to the cache and returned. Eager loading searches for all copy-able items.
        /// </remarks>
        /// <param name="match">Predicate -- probably a lambda expression -- to locate the item (out of the original container)
        /// to be copied to the cache.</param>
        /// <param name="entity">The one-object remote cursor to the backing table. The entity will be loaded, which means that
        /// is a forward cursor, so another search or load may clobber the values.</param>
        /// <param name="keyFlag">A convention (for now) the inititalizes the entire key.</param>
        /// <param name="bLoadKeyOnly">True means that only the key values part of the table or result set are to be loaded.
        /// Set false to load all values. If the table has a key, there must be only one row identified by the key.</param>
        /// <param name="lockType">How the table is to be locked: no lock, no lock with no guarantee of data validity or 
        /// exclusive lock for the duration of the read/write. Exclusive locks can be VERY slow.</param>
        /// <returns>An item from the cache or null if not found.</returns>
        public TItem Find<TEntity>(Predicate<TItem> match, TEntity entity, ETableLockType lockType) where TEntity : BaseDataEntity, new()
        {
            // Passes keyFlag 3, so a lazy cache skips LoadSingle, which needs DbFlags.Key. On a miss
            // it goes straight to the insert-if-not-found step.
            return (Find(match, entity, 3, false, lockType));
        }

        public TItem Find<TEntity>(Predicate<TItem> match, TEntity entity, int keyFlag, bool bLoadKeyOnly, ETableLockType lockType) where TEntity : BaseDataEntity, new()
        {
            TItem item = Find(match);
            if (item != default(TItem))
            {
                return (item);
            }

            // On a miss, an eager cache loads the whole entity collection. It searches again only
            // if something was added.
            if (m_loadMethod == ECacheLoadMethod.LoadEagerly)
            {
                if (Load(entity, lockType) > 0)
                {
                    item = Find(match);
                }
            }
            else if (keyFlag == DbFlags.Key)
            {
                item = LoadSingle(match, entity, keyFlag, lockType);
            }
            if (item != default(TItem))
            {
                return (item);
            }

            // Reaching here means storage gave no match either. The entity is saved unique, so a
            // miss can create a row, and its copy is cached.
            entity.ToggleAllSelectedExcept(DbFlags.Key, true);
            bool bExisted;
            entity.SaveEntityUnique(keyFlag, out bExisted);
            item = CopyItem(entity);
            // Adding re-runs match under the writer lock, so two threads that both missed leave
            // only one copy in the cache.
            AddToCacheWithLock(item, match);

            return (item);
        }

        /// <summary>
        /// Loads a cache with items from storage indicated by an entity.
        /// </summary>
        /// <param name="entity">The cursor object (which probably should have a filter on it to restrict its
        /// output), that can produce multiple items.</param>
        /// <returns>-1 if the items could not be read, otherwise a zero or positive number of items were loaded
        /// into the cache.</returns>
        /// <seealso cref="CopyItem"/>
        /// <seealso cref="EntitySourcedCache(int,ECacheLoadMethod)"/>
        public int Load<TEntity>(TEntity entity, ETableLockType lockType) where TEntity : BaseDataEntity, new()
        {
            // Returns -1 for a lazy cache, a null entity or an empty result. Otherwise it returns
            // the count of non-null items actually added.
            if (entity == null || m_loadMethod == ECacheLoadMethod.LoadLazy)
            {
                return (-1);
            }

            List<TEntity> entities = entity.LoadCollection<TEntity>(true, true, lockType);
            if (entities == null || entities.Count == 0)
            {
                return (-1);
            }

            int nLoaded = 0;

            try
            {
                // All items are added under one writer lock, so readers never see a partially
                // loaded set.
                m_cacheLock.AcquireWriterLock(-1);
                {
                    TItem item;

                    foreach (TEntity iEntity in entities)
                    {
                        item = CopyItem(iEntity);
                        if (AddToCache(item))
                        {
                            ++nLoaded;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                m_cacheLock.ReleaseWriterLock();
            }

            return (nLoaded);
        }

        protected TItem LoadSingle<TEntity>(Predicate<TItem> match, TEntity entity, int keyFlag, ETableLockType lockType) where TEntity : BaseDataEntity, new()
        {
            TItem item;

            item = default(TItem);
            if (entity == null)
            {
                return (default(TItem));
            }

            // The item is copied and cached only when the entity lookup returns a positive count.
            if (entity.Find(true, false, lockType) > 0)
            {
                item = CopyItem(entity);
                AddToCacheWithLock(item, match);
            }

            return (item);
        }

        /// <summary>
        /// The caller must hold the writer lock; Load does.
        /// </summary>
        protected bool AddToCache(TItem item)
        {
            if (item == null)
            {
                return (false);
            }
            AddItem(item);

            return (true);
        }

        protected void AddToCacheWithLock(TItem item, Predicate<TItem> match)
        {
            TItem itemNew;

            itemNew = default(TItem);
            try
            {
                m_cacheLock.AcquireWriterLock(-1);
                {
                    itemNew = m_cache.Find(match);
                    if (itemNew == null && item != null)
                    {
                        AddItem(item);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                m_cacheLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Must be called with the writer lock held. Once a bounded cache is full, the count stays
        /// at capacity and the oldest-inserted slot is replaced.
        /// </summary>
        void AddItem(TItem item)
        {
            if (m_capacity == cnUnlimited)
            {
                m_cache.Add(item);
            }
            else if (m_overwrite > -1)
            {
                m_cache[m_overwrite] = default(TItem);
                m_cache[m_overwrite] = item;
                ++m_overwrite;
                if (m_overwrite >= m_capacity)
                {
                    m_overwrite = 0;
                }
            }
            else
            {
                m_cache.Add(item);
                // When the list fills, later adds switch to overwrite mode starting at slot 0.
                if (m_cache.Count >= m_capacity)
                {
                    m_overwrite = 0;
                }
            }
        }
        #endregion Routines
    }
}
