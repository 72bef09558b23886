using System;

namespace Seagull.Framework.Threading
{
	/// <summary>
	/// The work a <see cref="TemplateThread"/> runs.
	/// </summary>
	public interface IThreadWorker
	{
		/// <summary>True when <see cref="Reset"/> is to run after an exception.</summary>
		bool NeedsReset { get; }

		/// <summary>Runs first on the thread; false ends the thread.</summary>
		bool Initialize(TemplateThread context);

		/// <summary>Runs each time a wait handle of the thread is signalled; false ends the thread.</summary>
		bool Execute(TemplateThread context);

		/// <summary>Runs after an exception when <see cref="NeedsReset"/> is true; false ends the thread.</summary>
		bool Reset(TemplateThread context);

		/// <summary>Runs last on the thread.</summary>
		bool Shutdown(TemplateThread context);

		/// <summary>Told of each exception thrown by the other methods.</summary>
		void OnException(Exception ex);
	}
}
