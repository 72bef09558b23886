using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Seagull.Framework.OS
{
	/// <summary>
	/// Runs a helper program, elevated when asked, inside a <see cref="JobObject"/> and restarts it when
	/// it exits while <see cref="AutoRestart"/> is set.
	/// </summary>
	public class ProcessWrapper : IProcessWrapperStatus
	{
		private readonly string _path;
		private readonly string _arguments;
		private readonly JobObject _jobObject;
		private Process _process;
		private bool _isElevated;
		private bool _isStarted;

		/// <summary>
		/// Describes the program; <see cref="Start"/> runs it.
		/// </summary>
		public ProcessWrapper(string path, string arguments, bool isElevated, bool autoRestart, JobObject jobObject)
		{
			_path = path;
			_arguments = arguments;
			_isElevated = isElevated;
			AutoRestart = autoRestart;
			_jobObject = jobObject;
		}

		/// <inheritdoc/>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Whether the program runs (or is to run) with administrator rights.
		/// </summary>
		public bool IsElevated
		{
			get { return _isElevated; }
			set
			{
				if (_isElevated != value)
				{
					_isElevated = value;
					OnPropertyChanged("IsElevated");
				}
			}
		}

		/// <inheritdoc/>
		public bool IsStarted
		{
			get { return _isStarted; }
			private set
			{
				if (_isStarted != value)
				{
					_isStarted = value;
					OnPropertyChanged("IsStarted");
				}
			}
		}

		/// <summary>
		/// Whether the program is started again when it exits.
		/// </summary>
		public bool AutoRestart { get; set; }

		/// <summary>
		/// Starts the program. When elevation is asked for and this process is not elevated, the system
		/// asks the user; if that fails the program runs without elevation.
		/// </summary>
		public void Start()
		{
			if (IsStarted)
			{
				return;
			}
			ProcessStartInfo startInfo = new ProcessStartInfo(_path, _arguments ?? string.Empty);
			bool elevate = IsElevated && !Elevation.IsElevated();
			if (elevate)
			{
				startInfo.UseShellExecute = true;
				startInfo.Verb = "runas";
			}
			else
			{
				startInfo.UseShellExecute = false;
				startInfo.CreateNoWindow = true;
			}
			Process process;
			try
			{
				process = Process.Start(startInfo);
			}
			catch (Win32Exception) when (elevate)
			{
				IsElevated = false;
				startInfo.UseShellExecute = false;
				startInfo.Verb = string.Empty;
				process = Process.Start(startInfo);
			}
			_process = process;
			process.EnableRaisingEvents = true;
			process.Exited += OnProcessExited;
			_jobObject?.AddProcess(process);
			IsStarted = true;
			// Tells listeners the rights the program now runs with, also when they did not change.
			OnPropertyChanged("IsElevated");
		}

		/// <summary>
		/// Ends the program.
		/// </summary>
		public void Stop()
		{
			Process process = _process;
			_process = null;
			if (process != null)
			{
				process.Exited -= OnProcessExited;
				try
				{
					if (!process.HasExited)
					{
						process.Kill();
						process.WaitForExit();
					}
				}
				catch (InvalidOperationException)
				{
				}
				process.Dispose();
			}
			IsStarted = false;
		}

		private void OnProcessExited(object sender, EventArgs e)
		{
			if (sender != _process)
			{
				return;
			}
			_process = null;
			IsStarted = false;
			if (AutoRestart)
			{
				Start();
			}
		}

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
