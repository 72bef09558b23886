using System.Linq.Expressions;
using System.Text;
using System.Windows;
using DevExpress.Xpf.LayoutControl;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	/// <summary>
	/// Implements an interface for the UserName,Password,Domain input controls 
	/// </summary>
	public partial class CredentialControl : LayoutGroup
	{
		/// <summary>
		/// Changing Credential moves the PropertyChanged subscription from the old credential to
		/// the new one, so only the current credential refreshes the mask.
		/// </summary>
		public static readonly DependencyProperty CredentialProperty =
			DependencyProperty.Register("Credential", typeof(ICredential), typeof(CredentialControl), 
				new FrameworkPropertyMetadata(null, OnCredentialChanged));

		public static readonly DependencyProperty UserNameLabelTextProperty =
			DependencyProperty.Register("UserNameLabelText", typeof(string), typeof(CredentialControl));

		public static readonly DependencyProperty DomainLabelTextProperty =
			DependencyProperty.Register("DomainLabelText", typeof(string), typeof(CredentialControl));

		public static readonly DependencyProperty PasswordLabelTextProperty =
			DependencyProperty.Register("PasswordLabelText", typeof (string), typeof (CredentialControl));

		public static readonly DependencyProperty IndentLayoutItemProperty =
			DependencyProperty.Register("IndentLayoutItem", typeof(bool), typeof(CredentialControl));

		/// <summary>
		/// Credential
		/// </summary>
		public ICredential Credential
		{
			get
			{
				return (ICredential)GetValue(CredentialProperty);
			}
			set
			{
				SetValue(CredentialProperty, value);
			}
		}

		public string UserNameLabelText
		{
			get { return (string)GetValue(UserNameLabelTextProperty); }
			set { SetValue(UserNameLabelTextProperty, value); }
		}

		/// <summary>
		/// Gets/Sets DomainLabel
		/// </summary>
		public string DomainLabelText
		{
			get { return (string)GetValue(DomainLabelTextProperty); }
			set { SetValue(DomainLabelTextProperty, value); }
		}

		/// <summary>
		/// Gets/Sets PasswordLabel
		/// </summary>
		public string PasswordLabelText
		{
			get { return (string)GetValue(PasswordLabelTextProperty); }
			set { SetValue(PasswordLabelTextProperty, value); }
		}

		/// <summary>
		/// Gets/Sets IndentLayoutItem
		/// </summary>
		public bool IndentLayoutItem
		{
			get { return (bool)GetValue(IndentLayoutItemProperty); }
			set { SetValue(IndentLayoutItemProperty, value); }
		}

		/// <summary>
		/// Construct an instance of CredentialControl
		/// </summary>
		public CredentialControl()
		{
			InitializeComponent();

			// Only direct logical children get this control as DataContext, so their bindings
			// resolve against its own properties.
			foreach (var item in LogicalTreeHelper.GetChildren(this))
			{
				if (item is FrameworkElement)
				{
					(item as FrameworkElement).DataContext = this;
				}
			}
		}

		/// <summary>
		/// Invoked whenever the value of the Credential dependency property on this control has been updated.
		/// </summary>
		/// <param name="depObj">The dependency object.</param>
		/// <param name="e">Event data that will contain the old and new credential.</param>
		private static void OnCredentialChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
		{
			if (depObj is CredentialControl)
			{
				var control = depObj as CredentialControl;

				// The mask is redrawn from the new credential's PasswordLength. With a null
				// credential, the box keeps its previous text.
				control.PopulateFakePassword();

				if (e.OldValue is ICredential)
				{
					(e.OldValue as ICredential).PropertyChanged -= control.OnPropertyChanged_FromCredential;
				}

				if (e.NewValue is ICredential)
				{
					(e.NewValue as ICredential).PropertyChanged += control.OnPropertyChanged_FromCredential;
				}
			}
		}

		/// <summary>
		/// Called when Credential.Property changed.
		/// </summary>
		/// <param name="sender">The object referenced as credential.</param>
		/// <param name="e">Event data that will contain the changed property name.</param>
		private void OnPropertyChanged_FromCredential(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only a change to PasswordLength redraws the mask. Other credential properties are
			// ignored here.
			if (e.PropertyName == Utility.GetPropertyName(() => ((ICredential)sender).PasswordLength))
			{
				PopulateFakePassword();
			}
		}

		/// <summary>
		/// Called when PasswordBox focused.
		/// </summary>
		private void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
		{
			// this is an working around. 
			// after switch to tab, the password value will lose
			PasswordBox.Password = string.Empty;
			// The flag is reset after clearing the box, because the assignment above can raise
			// PasswordChanged and set it again.
			passwordChanged = false;
		}

		/// <summary>
		/// Called when PasswordBox moved from this control.
		/// </summary>
		private void PasswordBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// With no user name and nothing typed, both the box and the stored password end up
			// empty. Otherwise, typed text is stored only when the flag shows a real edit, and
			// then the mask is shown again.
			if (Credential != null && string.IsNullOrWhiteSpace(Credential.UserName) && !passwordChanged)
			{
				// if userName is empty and password not changed, set to empty string,  
				// it's for backward compatiblility
				this.PasswordBox.Password = string.Empty;
				this.Credential.Password = string.Empty;
			}
			else
			{
				if (Credential != null && this.passwordChanged)
				{
					this.Credential.Password = this.PasswordBox.Password;
				}

				this.PopulateFakePassword();
			}
		}

		/// <summary>
		/// Populate string that used to present PasswordBox.Password value.
		/// </summary>
		private void PopulateFakePassword()
		{
			if (this.Credential != null)
			{
				StringBuilder fakePassword = new StringBuilder();
				// The mask has one '*' per PasswordLength, so a length of 8 gives "********". Zero
				// or a negative length gives an empty box.
				for (int i = this.Credential.PasswordLength; i > 0; i--)
				{
					fakePassword.Append("*");
				}

				this.PasswordBox.Password = fakePassword.ToString();
			}
		}

		/// <summary>
		/// Called when user input anything on PasswordBox.
		/// </summary>
		private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			this.passwordChanged = true;
		}

		/// <summary>
		/// True once PasswordChanged fires after the last focus reset. LostFocus uses it to decide
		/// whether the box text is written to the credential.
		/// </summary>
		private bool passwordChanged = false;
	}
}
