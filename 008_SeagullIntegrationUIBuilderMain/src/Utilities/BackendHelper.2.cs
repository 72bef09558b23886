namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::BarTender.Services.Integrations;

    /// <summary>
    /// Common utility methods to work with the backend
    /// </summary>
    public static class BackendHelper
    {
        /// <summary>
        /// Ensures the name of the integration action is unique within a given collection.
        /// </summary>
        /// <param name="nameList">All existing names in the target integration group.</param>
        /// <param name="action">The integration action.</param>
        /// <param name="baseName">The base integration action name used to start the unique integration action name search.</param>
        public static void MakeUniqueName(IEnumerable<string> nameList, IntegrationAction action, string baseName)
        {
            // A null, empty or whitespace base name skips the suffix stripping and is used as
            // given, so the loop below compares it directly against the existing names.
            if (!string.IsNullOrWhiteSpace(baseName))
            {
                string baseNameTrimmed = baseName.Trim();
                int index = baseNameTrimmed.LastIndexOf(' ');
                int lastNameNumberPart;
                // A trailing space-separated integer is treated as an earlier counter and dropped,
                // so "Print 3" restarts the search from "Print". The index > 0 check keeps a name
                // that is only a number, such as " 5" after trimming, from being stripped to
                // nothing.
                if (index > 0 && int.TryParse(baseNameTrimmed.Substring(index), out lastNameNumberPart))
                {
                    baseName = baseNameTrimmed.Substring(0, index);
                }
            }

            string newName = baseName;
            // Numbering starts at 2, so the first clash of "Print" gives "Print 2", then "Print
            // 3", and so on until a free name is found.
            int counter = 2;
            // This loop runs until a free name is found. If the name is already free it is
            // assigned unchanged, even if it is null.
            while (nameList.Contains(newName))
            {
                newName = string.Format("{0} {1}", baseName, counter);
                counter++;
            }

            action.Name = newName;
        }
        
        /// <summary>
        /// Ensures the name of each new actions in the given new action are unique with respect to
        /// the action collection in the root action group.
        /// </summary>
        /// <param name="rootActionGroup">The integration root action group.</param>
        /// <param name="newAction">The new action.</param>
        /// <param name="baseName">If not null, this name is used as base name to calculate a new action name.</param>
        public static void MakeUniqueActionName(ActionGroup rootActionGroup, IntegrationAction newAction, string baseName)
        {
            if (newAction == null)
            {
                throw new ArgumentNullException("newAction");
            }

            // When there is no root group, no names are checked and the new actions keep their
            // current names.
            if (rootActionGroup != null)
            {
                // The names are copied into a list so that each newly named action can be
                // appended. Later actions in the same batch then also avoid the names chosen for
                // earlier ones.
                var existingActionNames = new List<string>(CollectNamesInActionGroup(rootActionGroup));
                // Every action in the new subtree, including the group itself, is renamed from the
                // same base name, or from its own name when no base name is given. With a shared
                // base name the names in the batch come out as consecutive numbered variants.
                foreach (IntegrationAction action in CollectActions(newAction))
                {
                    MakeUniqueName(existingActionNames, action, baseName ?? action.Name);
                    existingActionNames.Add(action.Name);
                }
            }
        }

        /// <summary>
        /// Determines whether the integration name is unique within the specified integration group.
        /// </summary>
        /// <param name="actionGroup">The integration action group.</param>
        /// <param name="newName">New name of the integration.</param>
        /// <returns>
        ///   <c>true</c> if the name is unique within the specified integration action group; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNameUniqueInActionGroup(ActionGroup actionGroup, string newName)
        {
            return !CollectNamesInActionGroup(actionGroup).Contains(newName);
        }

        /// <summary>
        /// Collects names of immediate children integration actions of the action group recursively.
        /// </summary>
        /// <param name="actionGroup">The integration action group.</param>
        /// <returns></returns>
        public static IEnumerable<string> CollectNamesInActionGroup(ActionGroup actionGroup)
        {
            var names = new List<string>();
            // The group's own display name is included, so a child cannot take the name of any
            // enclosing group.
            names.Add(actionGroup.DisplayName);
            foreach (IntegrationAction action in actionGroup)
            {
                if (action is ActionGroup)
                {
                    // Nested groups contribute their own name and all their descendants' names, so
                    // the uniqueness check covers the whole tree, not only the immediate children.
                    names.AddRange(CollectNamesInActionGroup(action as ActionGroup));
                }
                else
                {
                    names.Add(action.DisplayName);
                }
            }

            return names;
        }

        /// <summary>
        /// Collects integration action and all its descendant actions.
        /// </summary>
        /// <param name="action">The integration action.</param>
        /// <returns>A collection of integration action</returns>
        public static IEnumerable<IntegrationAction> CollectActions(IntegrationAction action)
        {
            var actions = new List<IntegrationAction>();
            actions.Add(action);

            var actionGroup = action as ActionGroup;
            if (actionGroup != null)
            {
                foreach (IntegrationAction childAction in actionGroup)
                {
                    if (childAction is ActionGroup)
                    {
                        actions.AddRange(CollectActions(childAction));
                    }
                    else
                    {
                        actions.Add(childAction);
                    }
                }
            }

            return actions;
        }

        /// <summary>
        /// Finds the integration action's root action group.
        /// </summary>
        /// <param name="action">The integration action.</param>
        /// <returns>Integration root action group</returns>
        public static ActionGroup FindRootActionGroup(IntegrationAction action)
        {
            if (action == null)
            {
                return null;
            }

            if (action is Integration)
            {
                return (action as Integration).Actions;
            }

            // The topmost group is the one whose parent is the integration or that has no parent.
            // If that topmost item is not a group, this returns null.
            if (action.Parent is Integration || action.Parent == null)
            {
                return action as ActionGroup;
            }

            return FindRootActionGroup(action.Parent);
        }

        public static Integration FindRootIntegration(IntegrationAction action)
        {
            if (action == null)
            {
                return null;
            }

            if (action is Integration)
            {
                return action as Integration;
            }

            // An action detached from any integration has no root integration, so this returns
            // null.
            if (action.Parent == null)
            {
                return null;
            }

            return FindRootIntegration(action.Parent);
        }

        /// <summary>
        /// Finds the first IntegrationAction as a preferred selected node in a tree view
        /// </summary>
        /// <param name="integration">The integration to search in</param>
        /// <returns>the first integration action</returns>
        public static IntegrationAction FindFirstIntegrationAction(Integration integration)
        {
            foreach (IntegrationAction action in integration.Actions)
            {
                IntegrationAction searchedAction = FindIntegrationAction(action);
                if (searchedAction != null)
                    return searchedAction;
            }
            return null;
        }

        private static IntegrationAction FindIntegrationAction(IntegrationAction integrationAction)
        {
            // A non-group action is returned as soon as it is reached. Empty groups give null, so
            // the search moves on to the next sibling in depth-first order.
            if (!(integrationAction is ActionGroup)) return integrationAction;

            ActionGroup actionGroup = integrationAction as ActionGroup;

            foreach (IntegrationAction action in actionGroup.Actions)
            {
                IntegrationAction searchedAction = FindIntegrationAction(action);
                if (searchedAction != null)
                    return searchedAction;
            }
            return null;
        }
   }
}
