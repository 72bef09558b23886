/*
 * Carries an integration change notice: the kind of change and the affected integration's GUID,
 * both fixed at construction. Only the three-argument constructor sets UpdatedPropertyName;
 * otherwise it stays null.
 */
using System;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages {
	public class IntegrationChangeMessage {
		private Guid _integrationGUID = Guid.Empty;
		private ChangeType _changeType = ChangeType.Update;

		public IntegrationChangeMessage(ChangeType changeType, Guid integrationGUID) {
			_changeType = changeType;
			_integrationGUID = integrationGUID;
		}

		/// <summary>
		/// An update naming the property of the integration that changed.
		/// </summary>
		public IntegrationChangeMessage(ChangeType changeType, Guid integrationGUID, string updatedPropertyName)
			: this(changeType, integrationGUID) {
			UpdatedPropertyName = updatedPropertyName;
		}

		public Guid IntegrationGUID { get { return _integrationGUID; } }
		public ChangeType Type { get { return _changeType; } }
		public string UpdatedPropertyName { get; private set; }

		/// <summary>
		/// New is 0 and the rest follow as 1, 2 and 3, giving the numeric order New, Delete,
		/// SelectionChanged, Update.
		/// </summary>
		public enum ChangeType : int { New = 0, Delete, SelectionChanged, Update }
	}
}
