/*
 * Naming and tree-navigation helpers for integration actions. TryParseNameWithSerialNumber splits
 * a name into a base and a trailing space-separated number. GetUniqueName then tries the base,
 * then "base 2", "base 3" and so on, until a name is absent from the names that
 * CollectNamesInActionGroup gathers from the whole action tree. The Find methods either climb an
 * action's Parent chain to its root group or Integration, or search downward for the first action
 * that is not a group.
 */
using BarTender.Services.Integrations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public static class BackendHelper
    {
        public static string GetUniqueName(IEnumerable<string> nameList, string candidateName)
        {
            string baseName;
            int serialNumber;

            // A trailing number on the candidate is dropped, so the search restarts from the bare
            // base. With existing names Print and Print 2, candidate Print 3 gives base Print;
            // Print and Print 2 are taken, so Print 3 is returned. With no existing names, the
            // same candidate returns Print.
            if (!TryParseNameWithSerialNumber(candidateName, out baseName, out serialNumber))
            {
                baseName = candidateName;
            }

            string completeName = baseName;
            int count = 2;

            // Numbering starts at 2 because the bare base name counts as the first.
            while (nameList.Contains(completeName))
            {
                completeName = MakeNameWithSerialNumber(baseName, count);
                ++count;
            }

            return completeName;
        }

        public static void MakeUniqueName(IEnumerable<string> nameList, IntegrationAction action, string candidateName)
        {
            action.Name = GetUniqueName(nameList, candidateName);
        }

        public static string MakeNameWithSerialNumber(string baseName, int serialNumber)
        {
            return string.Format("{0} {1}", baseName, serialNumber);
        }

        public static bool TryParseNameWithSerialNumber(string nameWithSerialNumber, out string baseName, out int serialNumber)
        {
            if (!string.IsNullOrWhiteSpace(nameWithSerialNumber))
            {
                string trimmedNameWithSerialNumber = nameWithSerialNumber.Trim();
                // The text after the last space is parsed with its leading space, which
                // int.TryParse accepts. E.g. "Send Email 12" gives base "Send Email" and 12, while
                // "Print" and "Print x" both fail.
                int separatorLocation = trimmedNameWithSerialNumber.LastIndexOf(' ');
                if (separatorLocation > 0)
                {
                    if (int.TryParse(trimmedNameWithSerialNumber.Substring(separatorLocation), out serialNumber))
                    {
                        baseName = trimmedNameWithSerialNumber.Substring(0, separatorLocation);
                        return true;
                    }
                }
            }

            // On failure the base name is the input exactly as given, untrimmed, and the number is
            // 0.
            baseName = nameWithSerialNumber;
            serialNumber = 0;

            return false;
        }

        public static void MakeUniqueActionName(ActionGroup rootActionGroup, IntegrationAction newAction)
        {
            if (newAction == null)
            {
                throw new ArgumentNullException("newAction");
            }

            // A null root leaves every name unchanged.
            if (rootActionGroup != null)
            {
                var existingNames = new List<string>(CollectNamesInActionGroup(rootActionGroup));
                // The new action and every action below it are renamed in turn. Each chosen name
                // is added to the list, so later actions in the same subtree cannot reuse it.
                foreach (IntegrationAction action in BackendHelper.CollectActions(newAction))
                {
                    MakeUniqueName(existingNames, action, action.Name);
                    existingNames.Add(action.Name);
                }
            }
        }

        public static string GetUpdatedActionName(ActionGroup rootActionGroup, IntegrationAction action, string baseName)
        {
            if (rootActionGroup == null)
            {
                throw new ArgumentNullException("rootActionGroup");
            }

            // Retain action name if baseName did not change.
            if (action.Name == baseName)
            {
                return action.Name;
            }

            // Retain action name if its base name is unchanged.
            string actionBaseName;
            int actionSerialNumber;
            // E.g. action "Print 2" with base name "Print" keeps its name, so an unchanged base
            // never renumbers an action.
            if (BackendHelper.TryParseNameWithSerialNumber(action.Name, out actionBaseName, out actionSerialNumber)
                && actionBaseName == baseName)
            {
                return action.Name;
            }

            // The search covers every name in the tree, including this action's own current name.
            return BackendHelper.GetUniqueName(CollectNamesInActionGroup(rootActionGroup), baseName);
        }

        public static bool IsNameUniqueInActionGroup(ActionGroup actionGroup, string newName)
        {
            return !CollectNamesInActionGroup(actionGroup).Contains(newName);
        }

        public static IEnumerable<string> CollectNamesInActionGroup(ActionGroup actionGroup)
        {
            var names = new List<string>();
            // The group's own name is included, and nested groups add their names through
            // recursion; duplicates are kept.
            names.Add(actionGroup.Name);
            foreach (var action in actionGroup)
            {
                if (action is ActionGroup)
                {
                    names.AddRange(CollectNamesInActionGroup(action as ActionGroup));
                }
                else
                {
                    names.Add(action.Name);
                }
            }
            return names;
        }

        public static IEnumerable<IntegrationAction> CollectActions(IntegrationAction action)
        {
            var actions = new List<IntegrationAction>();
            // The list is in pre-order: the action first, then each child, with a nested group
            // followed by its descendants.
            actions.Add(action);
            if (action is ActionGroup)
            {
                foreach (var childAction in action as ActionGroup)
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

        public static ActionGroup FindRootActionGroup(IntegrationAction action)
        {
            if (action == null)
            {
                return null;
            }

            // An Integration maps to its Actions group. Otherwise the climb stops at the action
            // whose parent is an Integration or missing, which yields null if that action is not
            // an ActionGroup.
            if (action is Integration)
            {
                return (action as Integration).Actions;
            }
            else if (action.Parent is Integration || action.Parent == null)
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
            else if (action.Parent == null)
            {
                // Reaching the top of the chain without finding an Integration returns null.
                return null;
            }
            return FindRootIntegration(action.Parent);
        }

        public static IntegrationAction FindFirstIntegrationAction(Integration integration)
        {
            // The search is depth-first and passes over empty groups; null means no group in the
            // tree holds a plain action.
            foreach (IntegrationAction integrationAction in integration.Actions)
            {
                var resultAction = FindIntegrationAction(integrationAction);
                if (resultAction != null)
                {
                    return resultAction;
                }
            }
            return null;
        }

        private static IntegrationAction FindIntegrationAction(IntegrationAction integrationAction)
        {
            if (!(integrationAction is ActionGroup))
            {
                return integrationAction;
            }

            ActionGroup actionGroup = integrationAction as ActionGroup;
            foreach (IntegrationAction action in actionGroup.Actions)
            {
                var resultAction = FindIntegrationAction(action);
                if (resultAction != null)
                {
                    return resultAction;
                }
            }
            return null;
        }
    }
}
