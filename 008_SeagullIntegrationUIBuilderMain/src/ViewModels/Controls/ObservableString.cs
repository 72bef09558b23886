/*
 * Wraps one string so that setting StringValue to a different value raises a change notification,
 * while an equal assignment does nothing.
 */
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
	public class ObservableString : PropertyChangedBase
	{
		private string _stringValue;

		public ObservableString(string source)
		{
			_stringValue = source;
		}
		
		public string StringValue
		{
			get
			{
				return _stringValue;
			}
			set
			{
				if (_stringValue == value)
				{
					return;
				}

				_stringValue = value;
				
				NotifyOfPropertyChange(() => StringValue);
			}
		}
	}
}
