using System.Collections.Generic;
using System;
using System.Linq;

namespace Seagull.BtSystem.DataAccess.SqlClient
{
    // Provides information on the databases available on a server
    public class DbServerCharacteristics
    {
        // This property holds the Database characteristics for all user databases on the server 
        public List<DbCharacteristics> DatabaseCharacteristics { get { return _characteristics; } }

        // Set to true if the user is sys Admin - to help optimize all traversal of the characteristics list. 
        public bool UserIsSysAdmin { get; set; }

        // Set by the connection and used to help compute the UserConnectOptions value;
        // Set to true is the user has create rights (but not sys admin).
        private bool _userCanCreate;
        /// <summary>
        /// A sys admin always reads as able to create, whatever was stored. The setter only records
        /// the non-admin create right, which Clear resets.
        /// </summary>
        public bool UserCanCreate {
            get { return UserIsSysAdmin || _userCanCreate; }
            set { _userCanCreate = value; }
        }
        // Use only this value to read method gleaned information. 
        private UserOptions _userOptions;
        /// <summary>
        /// Options stays None until DetermineUserOptions runs. Fill the list and set the role flags
        /// first, then call it; Clear sets it back to None.
        /// </summary>
        public UserOptions Options { get {return _userOptions;} }

        // Common usage properties.
        // Total number of user databases on the server
        public int Count { get { return _characteristics.Count; } }

        // Total number of user databases that are Bt compatible and can be connected to
        public int BtCompatibleCount { get { return _characteristics.Count(c => IsConnectableBartender(c)); } }

        // Total number of user databases that are empty and that the user can create Bt schema for.
        public int EmptyDatabaseCount { get { return _characteristics.Count(c => IsCreatableEmpty(c)); } }

        // Reset state
        public void Clear()
        {
            // UserIsSysAdmin is kept across Clear; only the create flag, the options and the list
            // are reset.
            _userCanCreate = false;
            _userOptions = UserOptions.None;
            _characteristics.Clear();
        }

        // Utility function to expose the list of compatible connectable bartender databases
        public List<string> GetBtCompatibleDatabases()
        {
            List<string> results = new List<string>();

            foreach (DbCharacteristics c in _characteristics)
            {
                if (IsConnectableBartender(c)) { results.Add(c.DatabaseName); }
            }

            return results;
        }

        // Utility function to expose the list of empty that can be created Bt schema on
        public List<string> GetEmptyDatabases()
        {
            List<string> results = new List<string>();

            foreach (DbCharacteristics c in _characteristics)
            {
                if (IsCreatableEmpty(c)) { results.Add(c.DatabaseName); }
            }

            return results;
        }

        // Utility function that determines whether a single database can be upgraded. 
        public bool CanUpgrade(string databaseName, bool ignoreCase)
        {
            DbCharacteristics itemInfo = FindDatabase(databaseName, ignoreCase);
            if (itemInfo == null) { return false; }
            return UserIsSysAdmin || itemInfo.CanUpgrade;
        }

        // Utility function that finds and returns the database info for a single database. 
        public DbCharacteristics FindDatabase(string databaseName, bool ignoreCase)
        {
            // The first match wins if two entries share a name, and the result is null when
            // nothing matches. With ignoreCase true, "Labels" and "LABELS" compare equal.
            return _characteristics.FirstOrDefault(c => string.Compare(c.DatabaseName, databaseName, ignoreCase) == 0);
        }

        // Determine the Database options the user can manage, based upon
        // previously gathered results and stored user roles.
        public void DetermineUserOptions()
        {
            // Each count walks the whole list again on every call. Example: a creator sees 2
            // compatible and 0 empty databases, so the result is CreateDatabaseAndConnect.
            if (UserIsSysAdmin || _userCanCreate)
            {
                if (BtCompatibleCount > 0)
                {
                    if (EmptyDatabaseCount > 0)
                    {
                        _userOptions = UserOptions.All;
                    }
                    else
                    {
                        _userOptions = UserOptions.CreateDatabaseAndConnect;
                    }
                }
                else
                {
                    if (EmptyDatabaseCount > 0)
                    {
                        _userOptions = UserOptions.CreateDatabaseAndSchemas;
                    }
                    else
                    {
                        _userOptions = UserOptions.CreateDatabase;
                    }
                }
            }
            else
            {
                if (BtCompatibleCount > 0)
                {
                    if (EmptyDatabaseCount > 0)
                    {
                        _userOptions = UserOptions.ConnectAndCreateSchema;
                    }
                    else
                    {
                        _userOptions = UserOptions.Connect;
                    }
                }
                else
                {
                    if (EmptyDatabaseCount > 0)
                    {
                        _userOptions = UserOptions.CreateSchema;
                    }
                    else
                    {
                        _userOptions = UserOptions.None;
                    }
                }
            }
        }

        // Find out if the database is a Bartender compatible, and can be connected to
        private bool IsConnectableBartender(DbCharacteristics databaseInfo)
        {
            // A BtVersion of 0 or less is never compatible, even for a sys admin. Only the rights
            // check is bypassed.
            return databaseInfo.BtVersion > 0 && (UserIsSysAdmin || (databaseInfo.CanConnect));
        }

        // Find out if the database has no tables and can have a create applied to it
        private bool IsCreatableEmpty(DbCharacteristics databaseInfo)
        {
            // A NumTables of zero or below counts as empty, so a freshly constructed entry with no
            // table count qualifies.
            bool isEmpty = databaseInfo.NumTables <= 0;
            return (isEmpty && (UserIsSysAdmin || databaseInfo.CanCreateOn));
        }

        private List<DbCharacteristics> _characteristics = new List<DbCharacteristics>();
    }

    // A simple object  container that holds the characteristics we
    // want to track for a database. This object holds the results of testing for
    // access for a user role and summarizes other information of value.
    // SYSADMINs will essentially CanConnect = true, CanCreateOn = true, CanUpgrade = true;
    //
    public class DbCharacteristics
    {
        public string DatabaseName { get; set; }

        // Set in callers after call to constructor with a name. 
        public bool IsAccessDenied { get; set; }
        public DbAccessRights Rights { get; set; }

        // This is a high level method providing enumeration of basic read/write/create rights levels on the database
        public DbOperationFlags OperationRights { get; set; }

        // Modified forms to help determine operations allowed for the named database.
        public bool CanConnect { get { return !IsAccessDenied && !(Rights < DbAccessRights.BasicRead); } }
        /// <summary>
        /// Rights are compared by their integer value, so the declared order of DbAccessRights
        /// defines the levels. Any value at or above BasicCreate passes.
        /// </summary>
        public bool CanCreateOn { get { return !IsAccessDenied && !(Rights < DbAccessRights.BasicCreate); } }
        /// <summary>
        /// This uses the same ordered comparison against Update, so reordering the enum members
        /// changes who may upgrade.
        /// </summary>
        public bool CanUpgrade { get { return !IsAccessDenied && !(Rights < DbAccessRights.Update); } }
        /// <summary>
        /// Unlike the checks above, this requires exactly FullControl rather than any level at or
        /// above it.
        /// </summary>
        public bool HasFullRights { get { return !IsAccessDenied && (Rights == DbAccessRights.FullControl); } }

        public int NumTables { get; set; }
        public int BtVersion { get; set; }

        // Ctor with default values
        public DbCharacteristics()
        {
            // With the other defaults (not denied, 0 tables, BtVersion 0), a new entry counts as
            // empty and is never Bt compatible.
            Rights = DbAccessRights.None;
        }

        // Ctor with name param - and default values
        public DbCharacteristics(string name)
            : this()
        {
            DatabaseName = name;
        }

        // Ctor with params
        public DbCharacteristics(string name, DbAccessRights rights, int numTables, int btVersion)
            : this(name)
        {
            Rights = rights;
            NumTables = numTables;
            BtVersion = btVersion;
        }
    }
}
