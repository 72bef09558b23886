/*
 * Describes one action type for the new-action wizard list: type id, display name, description,
 * enabled flag and category. The CLR type is resolved from the id through the action factory in
 * the constructor. Equality and hash code use only the type id, so two entries with the same id
 * but different text compare equal and hash alike.
 */
using System;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard
{
    /// <summary>
    /// This class is Used for the UI bindings in View.
    ///  to show the available action types in list.
    /// </summary>
    public class ActionTypeInfo
    {
        public ActionTypeInfo(IntegrationActionFactory.ActionTypeId typeId, string name, string description)
        {
            TypeId = typeId;
            Name = name;
            Description = description;
            Enabled = true;
            Type = IntegrationActionFactory.GetIntegrationActionType(typeId);
        }

        public Type Type { get; set; }
        public IntegrationActionFactory.ActionTypeId TypeId { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public Boolean Enabled { get; set; }
        public ActionCategory Category { get; set; }


        #region Object Overrides

        /// <summary>
        /// Null or an object of any other class gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ActionTypeInfo && ((ActionTypeInfo)obj).TypeId == this.TypeId;
        }


        public override int GetHashCode()
        {
            return this.TypeId.GetHashCode();
        }

        #endregion


    }
}
