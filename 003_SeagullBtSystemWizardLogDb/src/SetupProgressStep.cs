/*
 * Runs the log database setup when the wizard enters the progress step, either synchronously in
 * silent mode or on a background worker that forwards progress to the page. Before running, it
 * resets the database name through a database-name step and switches to creating a new database
 * when the selected one does not exist.
 */
using System.ComponentModel;
using Seagull.BtSystem.Wizard.LogDb.Common;

namespace Seagull.BtSystem.Wizard.LogDb
{
	internal class SetupProgressStep : BaseWizardStep
	{
		/// <summary>
		/// Created once, on the first interactive entry, so entering the step again does not start
		/// a second setup run.
		/// </summary>
		private BackgroundWorker m_setupWorker = null;

		public SetupProgressStep(IWizardPage page)
			: base(EWizardSteps.SetupProgress, page)
		{
		}

		#region Overriden methods
		public override bool OnEnter(ENavigation direction, bool bRefresh)
		{
			if (!base.OnEnter(direction, bRefresh))
			{
				return false;
			}

			if (bRefresh)
			{
				// A refresh returns false here, and no setup is started.
				return false;
			}

			// Once setup has been attempted, re-entering the step succeeds without running it
			// again.
			if (m_config.SetupAttempted) return true;
			
			WizardEngine engine = WizardEngine.Instance;

			// Makes sure that the database name will be set to the default database instead of the 
			// database used before the Cancel was clicked.
			DBNameStep step = new DBNameStep(Page);
			step.OnEnter(ENavigation.None, false);

			string dbname = (m_config.CreateNewDatabase ? m_config.NewDatabaseName : m_config.ExistingDatabaseName);
			if (!step.doesDatabaseExist(dbname))
			{
				// A missing existing database is treated as a request to create it under the same
				// configured name.
				m_config.CreateNewDatabase = true;
			}
			
			// Support silent mode install
			if (m_config.SilentMode)
			{
				// Silent mode runs setup on the calling thread, and the step's result is the
				// setup's result.
				return engine.PerformSetup();
			}
			
			if (m_setupWorker == null)
			{
				m_setupWorker = new BackgroundWorker();
				m_setupWorker.WorkerReportsProgress = true;
				m_setupWorker.DoWork += new DoWorkEventHandler(DoSetup);
				m_setupWorker.ProgressChanged += new ProgressChangedEventHandler(UpdateProgress);

				ProgressReporter pr = ProgressReporter.Instance;
				// The reporter is handed the worker so that progress from the setup code reaches
				// the worker's ProgressChanged event.
				pr.SetBackgroundWorker(m_setupWorker);

				m_setupWorker.RunWorkerAsync();
			}

			return true;
		}
		#endregion

		#region Private methods
		private void DoSetup(object sender, DoWorkEventArgs e)
		{
			WizardEngine engine = WizardEngine.Instance;
			engine.PerformSetup();
		}

		private void UpdateProgress(object sender, ProgressChangedEventArgs e)
		{
			// Updates are ignored if the step's page is not a BaseWizardPage.
			BaseWizardPage page = m_page as BaseWizardPage;
			if (page == null || e == null) return;

			page.OnProgressUpdate(e);
		}
		#endregion
	}
}
