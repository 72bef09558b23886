using System.ComponentModel;

namespace Seagull.Framework.OS
{
	/// <summary>
	/// The state of a wrapped helper process; changes are raised through PropertyChanged.
	/// </summary>
	public interface IProcessWrapperStatus : INotifyPropertyChanged
	{
		/// <summary>True when the process runs with administrator rights.</summary>
		bool IsElevated { get; }

		/// <summary>True while the process runs.</summary>
		bool IsStarted { get; }
	}
}
