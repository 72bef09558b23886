/*
 * Maps the StringResourceCategories and StringResources tables onto BaseDataEntity objects. Each
 * entity wraps its columns in DbField instances, registers them in m_dbFields in column order, and
 * exposes them as typed properties. The lookup and save methods call the inherited FindKey, Insert
 * and InsertIfNotFound. They then write the returned value into the entity's key field, so after a
 * save the object holds the key the base class reported.
 */
using System;

namespace Seagull.BtSystem.DataAccess
{
    // StringResourceCategories table
    public class StringResourceCategoriesEntity : BaseDataEntity
    {
        /// <summary>
        /// Int32.MinValue is the starting key and stays until a lookup or save stores the value
        /// returned by the base class.
        /// </summary>
        private DbField<int> m_categoryID = new DbField<int>("CategoryID", Int32.MinValue, DbFlags.Key);
        private DbField<String> m_name = new DbField<String>("Name", DbFlags.None);

        public StringResourceCategoriesEntity() : base("StringResourceCategories")
        {
            // This array is how the columns reach the base class, in this order, so a new DbField
            // must also be listed here.
            m_dbFields = new IDbField[] { m_categoryID, m_name };
        }

        public int CategoryID
        {
            get { return m_categoryID.Val; }
            set { m_categoryID.Val = value; }
        }

        public String Name
        {
            get { return m_name.Val; }
            set { m_name.Val = value; }
        }

        // table-specific data base access functions
        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            // Whatever FindKey returns replaces the stored key, so the key changes even when the
            // lookup finds nothing useful.
            m_categoryID.Val = FindKey(bTransactional, bUseLock, false);
            return m_categoryID.Val;
        }

        public int Save()
        {
            // The insert runs transactionally, and its return value becomes the new key.
            m_categoryID.Val = Insert(true);
            return m_categoryID.Val;
        }

        public int SaveUnique(out bool bExisted)
        {
            // Key | SubKey combines to 0x3, the same bit pattern as DbFlags.Selected.
            // InsertIfNotFound receives that combined value and sets bExisted.
            const int keyFlags = DbFlags.Key | DbFlags.SubKey;
            m_categoryID.Val = InsertIfNotFound(true, keyFlags, out bExisted);
            return m_categoryID.Val;
        }

        public override void SaveEntity()
        {
            // Same as Save but without returning the key; being an override, it can be called
            // through a BaseDataEntity reference.
            m_categoryID.Val = Insert(true);
        }

        public override void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            // Unlike SaveUnique, the caller chooses which flags InsertIfNotFound is given.
            m_categoryID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
        }
    }

    /// <summary>
    /// Follows the same pattern as the category entity. StringID is the only field flagged Key, and
    /// the other four columns carry no flags.
    /// </summary>
    public class StringResourcesEntity : BaseDataEntity
    {
        private DbField<int> m_stringID = new DbField<int>("StringID", Int32.MinValue, DbFlags.Key);
        private DbField<int> m_categoryID = new DbField<int>("CategoryID", DbFlags.None);
        private DbField<int> m_enumeration = new DbField<int>("Enumeration", DbFlags.None);
        private DbField<String> m_resourceName = new DbField<String>("ResourceName", DbFlags.None);
        private DbField<String> m_string = new DbField<String>("String", DbFlags.None);

        public StringResourcesEntity() : base("StringResources")
        {
            m_dbFields = new IDbField[] { m_stringID, m_categoryID, m_enumeration, m_resourceName, m_string };
        }

        public int StringID
        {
            get { return m_stringID.Val; }
            set { m_stringID.Val = value; }
        }

        public int CategoryID
        {
            get { return m_categoryID.Val; }
            set { m_categoryID.Val = value; }
        }

        public int Enumeration
        {
            get { return m_enumeration.Val; }
            set { m_enumeration.Val = value; }
        }

        public String ResourceName
        {
            get { return m_resourceName.Val; }
            set { m_resourceName.Val = value; }
        }

        public String String
        {
            get { return m_string.Val; }
            set { m_string.Val = value; }
        }

        // table-specific data base access functions
        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            // As with the category entity, the FindKey result overwrites StringID unconditionally.
            m_stringID.Val = FindKey(bTransactional, bUseLock, false);
            return m_stringID.Val;
        }

        public int Save()
        {
            m_stringID.Val = Insert(true);
            return m_stringID.Val;
        }

        public int SaveUnique(out bool bExisted)
        {
            const int keyFlags = DbFlags.Key | DbFlags.SubKey;
            // The same 0x3 flag combination as the category entity's SaveUnique.
            m_stringID.Val = InsertIfNotFound(true, keyFlags, out bExisted);
            return m_stringID.Val;
        }

        public override void SaveEntity()
        {
            m_stringID.Val = Insert(true);
        }

        public override void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            m_stringID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
        }
    }
}
