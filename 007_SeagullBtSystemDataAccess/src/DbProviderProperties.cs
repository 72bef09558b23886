using System.Data.Common;
using System;

using Seagull.BtSystem.Support;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// A singleton object that contains database connection properties for the application.
    /// A gateway object for the active specific context implementation. It holds public information
    /// to expose connection string and database provider info, but defers and delegates to a specific
    /// subclass object to establish the connection and provider context.
    /// </summary>
    /// <remarks>
    /// This is the abstract base class for all providers we may use.
    /// It implements an essentially abstract factory - in the traditional design pattern sense.
    /// It's currently modeled as a singleton, but that need not necessarily be true.
    /// This creates a type instance in the highest level - factory object - that is not rebuilt and reset every time we
    /// create a logical database connection object.
    /// This singleton exposes and establishes fundamental characteristics for the implementation
    /// </remarks>
    public abstract class DbProviderProperties : RwLock
    {
        /// <summary>
        /// Persisted reference to the implementation this process is using
        /// </summary>
        private static DbProviderProperties m_Instance;

        public abstract string DatabaseName { get; }

        public abstract string InstanceName { get; }

        /// <summary>
        /// Just a holdover as a concrete implementation.
        /// </summary>
        protected DbProviderProperties()
        {
            // This abstract call runs before the derived constructor body. The override sees field
            // initializers but not values set in that body.
            this.SetDefaultConnection();
        }

        /// <summary>
        /// The singleton instance of the object that is loaded to implement the context specific provider.
        /// </summary>
        public static DbProviderProperties Instance
        {
            get
            {
                if (DbProviderProperties.m_Instance == null)
                {
                    // Creation is lazy on first access. A name that is not assembly-qualified is
                    // only resolved in this assembly or mscorlib, so the type must be found from
                    // here.
                    DbProviderProperties.m_Instance = (DbProviderProperties)Activator.CreateInstance(Type.GetType("Seagull.BtSystem.DataAccess.SqlClient.DbProviderPropertiesSQL"));
                }

                return DbProviderProperties.m_Instance;
            }
        }


        // Class members
        protected string m_connectionString = String.Empty;
        protected bool m_useDefaultDatabase = true;

        /// <summary>
        /// Expose the connection strings as a part of a singlton and controlled subclass object.
        /// </summary>
        public string ConnectionString
        {
            // Reads and writes go through the lock helpers inherited from RwLock.
            get { return this.GetValueWithLock<string>(this.m_connectionString); }
            set { this.SetValueWithLock<string>(ref this.m_connectionString, value); }
        }

        /// <summary>
        /// Specific vendor connect string for the given database
        /// </summary>
        public abstract string ConnectionStringForDatabase(string sDatabaseName);


        /// <summary>
        /// Compute the database connect options for a generic database server implementation.
        /// </summary>
        protected abstract void SetDefaultConnection();
    }
}
