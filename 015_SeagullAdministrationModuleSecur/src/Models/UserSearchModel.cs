/*
 * Looks up user accounts by text in Active Directory, on the local machine, or both, and returns
 * them sorted by name. The constructor checks once whether a directory connection is possible and
 * exposes the result as a bindable flag, so a view can offer the domain option only when it works.
 * Search reads the scope's flags to pick the sources, then either sorts the one result set or
 * merges both.
 */
using Seagull.Security;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seagull.Administration.Module.Security.Models
{
    public enum UserSearchScope
    {
        SearchDomain = 1,
        SearchLocal = 2,
        /// <summary>
        /// SearchAll is 3, the bitwise union of both flags, so HasFlag in Search is true for each
        /// single flag.
        /// </summary>
        SearchAll = SearchDomain + SearchLocal,
    };

	public class UserSearchModel : Caliburn.Micro.PropertyChangedBase
	{
        public UserSearchModel()
        {
            IsDomainSearchAvailable = ActiveDirectoryManager.CanConnect();
        }

        #region Properties

        private bool _isDomainSearchAvailable;
        public bool IsDomainSearchAvailable
        {
            get { return _isDomainSearchAvailable; }
            private set
            {
                if (value != _isDomainSearchAvailable)
                {
                    _isDomainSearchAvailable = value;
                    NotifyOfPropertyChange(() => IsDomainSearchAvailable);
                }
            }
        }

        #endregion

        #region Methods

        public List<UserAccount> Search(string searchText, UserSearchScope scope)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                // Null or whitespace-only text becomes an empty string, so both managers receive a
                // non-null query.
                searchText = string.Empty;
            }

            IEnumerable<UserAccount> domainResults = null;
            if (scope.HasFlag(UserSearchScope.SearchDomain))
            {
                domainResults = ActiveDirectoryManager.Find(searchText);
            }

            IEnumerable<UserAccount> localResults = null;
            if (scope.HasFlag(UserSearchScope.SearchLocal))
            {
                localResults = LocalAccountManager.Find(searchText);
            }

            if (domainResults != null && localResults == null)
            {
                return domainResults.OrderBy(user => user.Name).ToList();
            }
            if (domainResults == null && localResults != null)
            {
                return localResults.OrderBy(user => user.Name).ToList();
            }

            // Domain entries win on a case-insensitive name clash: with domain 'Ann' and local
            // 'ann' and 'Bob', the merged result is Ann and Bob.
            var localOnlyResults = localResults.Where(lr => !domainResults.Any(dr => dr.Name.ToLower() == lr.Name.ToLower()));
            var results = domainResults.ToList();
            results.AddRange(localOnlyResults);
            return results.OrderBy(user => user.Name).ToList();
        }

        #endregion

    }
}
