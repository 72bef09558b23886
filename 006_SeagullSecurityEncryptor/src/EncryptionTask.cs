/*
 * Runs in the background against label format files, opening each through the print engine to
 * either read or change its encryption value. Each task keeps the file name, the encryption value
 * and a success flag, which callers read once the task completes. The get task copies the
 * document's encryption and closes without saving; the set task writes its stored value and closes
 * with saving. Any exception is swallowed, leaving success false.
 */
using Seagull.BarTender.PrintServer;
using Seagull.BarTender.PrintServer.Tasks;
using Seagull.BarTender.Print;

namespace Seagull.Security.Encryptor
{
	#region EncryptionTask

	/// <summary>
	///    Represents a generic encryption-related task
	/// </summary>
	abstract class EncryptionTask: Task
	{
		#region Constructor

		protected EncryptionTask ()
		{
		}

		#endregion Constructor

		#region Properties

		public string Filename
		{
			get { return _filename; }
		}

		/// <summary>
		///    Gets the encryption key set assigned to a file
		/// </summary>
		public int Encryption
		{
			get { return _encryption; }
		}

		/// <summary>
		///    Gets whether the task was successful
		/// </summary>
		public bool Success
		{
			get { return _success; }
		}

		#endregion Properties

		#region Data

		protected string _filename;
		/// <summary>
		/// A failed get task keeps -1, since only a successful read replaces it.
		/// </summary>
		protected int _encryption = -1;
		protected bool _success;

		#endregion Data
	}

	#endregion EncryptionTask

	#region GetEncryptionTask

	/// <summary>
	///    Represents a background encryption task
	/// </summary>
	class GetEncryptionTask: EncryptionTask
	{
		#region Constructor

		public GetEncryptionTask(string filename)
		{
			_filename = filename;
		}

		#endregion Constructor

		#region Task Overrides

		protected override bool OnRun ()
		{
			try
			{
                LabelFormatDocument document = Engine.Documents.Open(_filename);

                _encryption = document.Encryption;
                
                document.Close(SaveOptions.DoNotSaveChanges);
                // Set only after the close, so a failure while opening, reading or closing returns
                // false.
                _success = true;
			}
			catch
			{
			}

			return _success;
		}

		#endregion Task Overrides
	}

	#endregion GetEncryptionTask

	#region SetEncryptionTask

	/// <summary>
	///    Represents a background encryption task
	/// </summary>
	class SetEncryptionTask: EncryptionTask
	{
		#region Constructor

		public SetEncryptionTask(string filename, int encryption)
		{
			_filename = filename;
			_encryption = encryption;
		}

		#endregion Constructor

		#region Task Overrides

		protected override bool OnRun ()
		{
			try
			{
                LabelFormatDocument document = Engine.Documents.Open(_filename);

                // The value is the caller's chosen index, where the form uses 0 for its no-key
                // entry.
                document.Encryption = _encryption;
                
                document.Close(SaveOptions.SaveChanges);
                _success = true;
			}
			catch
			{
			}

			return _success;
		}

		#endregion Task Overrides
	}

	#endregion SetEncryptionTask
}
