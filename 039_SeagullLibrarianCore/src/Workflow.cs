using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Seagull.Librarian.Core.DataAccess;

namespace Seagull.Librarian.Core
{
	/// <summary>
	/// The workflow states of the vault.
	/// </summary>
	public interface IWorkflow
	{
		ReadOnlyCollection<FileState> GetStates();
	}

	/// <summary>
	/// The vault's workflow, read from the database on each call.
	/// </summary>
	public class Workflow : IWorkflow
	{
		public ReadOnlyCollection<FileState> GetStates()
		{
			List<FileStateEntity> entities = LoadStates();
			return entities.Select(e => new FileState(e.StateID, e.Name, e.AllowedOnCheckIn, e.DefaultOnCheckIn,
				entities.Where(p => (e.AllowedPreviousStates & (long)WorkflowSupport.GetEnumerationBit(p.StateID)) != 0).Select(p => p.StateID).ToList().AsReadOnly()))
				.ToList().AsReadOnly();
		}

		/// <summary>
		/// Whether any state of the workflow is a published one.
		/// </summary>
		public bool HasPublishedWorkflowState
		{
			get { return LoadStates().Any(WorkflowSupport.IsStatePublished); }
		}

		private static List<FileStateEntity> LoadStates()
		{
			using (VaultConnection connection = new VaultConnection())
			{
				return FileStateEntity.LoadAll(connection);
			}
		}
	}
}
