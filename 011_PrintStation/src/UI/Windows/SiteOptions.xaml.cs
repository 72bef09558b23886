/*
 * Edits which users may see a print site. Loading reads a PrintSiteData from the DataContext,
 * fills the list box with the allowed accounts and checks the all-users or selected-users radio
 * button. Adding accounts through the security group dialog, or deleting selected ones, copies the
 * whole list box back into ValidVisibleUsers and marks the data changed. The radio buttons write
 * IsPublicRootFolder directly. Nothing is read or written when the DataContext is not a
 * PrintSiteData.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Seagull.Wpf;
using Seagull.Security.Configuration;
using Seagull.Security;

namespace PrintStation.UI.Windows
{
  public partial class SiteOptions : UserControl
  {
    public SiteOptions()
    {
      InitializeComponent();
    }

    public void LoadPanel()
    {
      if (this.DataContext != null && this.DataContext is PrintStation.Support.PrintSiteData)
      {
        PrintStation.Support.PrintSiteData data = this.DataContext as PrintStation.Support.PrintSiteData;

        // The list is cleared first, so a repeated Loaded event does not duplicate entries.
        _userListBox.Items.Clear();

        // For a public site the list stays empty, even if ValidVisibleUsers holds accounts.
        if (!data.IsPublicRootFolder && data.ValidVisibleUsers != null)
        {
          foreach (Support.UserAccountInfo account in data.ValidVisibleUsers)
          {
            _userListBox.Items.Add(account);
          }
        }

        // Checking a radio button can raise its Checked handler, which writes the same
        // IsPublicRootFolder value back.
        if (data.IsPublicRootFolder)
        {
          _allUsersRadioButton.IsChecked = true;
        }
        else
        {
          _selectedUsersRadioButton.IsChecked = true;
        }
      }
    }

    private void SiteOptions_Loaded(object sender, RoutedEventArgs e)
    {
      LoadPanel();
    }

    private void WriteListData()
    {
      if (this.DataContext != null && this.DataContext is PrintStation.Support.PrintSiteData)
      {
        PrintStation.Support.PrintSiteData data = this.DataContext as PrintStation.Support.PrintSiteData;

        // ValidVisibleUsers must already exist here; it is replaced wholesale, so the list box
        // order becomes the stored order.
        data.ValidVisibleUsers.Clear();

        foreach (Support.UserAccountInfo account in _userListBox.Items)
        {
          data.ValidVisibleUsers.Add(account);
        }

        data.HasChanged = true;
      }
    }

    private void AddUsersButton_Click(object sender, RoutedEventArgs e)
    {
      BusyCursor.Wait();

      AddSecurityGroupForm form = new AddSecurityGroupForm();

      // Accounts are appended without checking for duplicates, so an account chosen twice is
      // listed twice.
      if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        List<UserAccount> accounts = form.SelectedAccounts;

        foreach (UserAccount account in accounts)
        {
          _userListBox.Items.Add(new Support.UserAccountInfo()
          {
            DisplayName = account.Name,
            Domain = account.Domain,
            SID = account.SID
          });
        }

        WriteListData();

        // The selection is cleared after adding, so no entry stays highlighted.
        _userListBox.SelectedIndex = -1;
      }
    }

    private void DeleteUsersButton_Click(object sender, RoutedEventArgs e)
    {
      if(_userListBox.SelectedItems.Count > 0)
      {
        int index = -1;
        
        // The loop runs backwards because removing an item also removes it from SelectedItems.
        // index ends as the former position of the first entry in SelectedItems. Example: with A,
        // B, C, D and B then C selected, index is 1, and D is selected after removal.
        for (int selectIndex = _userListBox.SelectedItems.Count - 1; selectIndex >= 0; selectIndex--)
        {
          index = _userListBox.Items.IndexOf(_userListBox.SelectedItems[selectIndex]);
          _userListBox.Items.Remove(_userListBox.SelectedItems[selectIndex]);
        }

        // If the removed position is past the new end, the last remaining item is selected
        // instead; an empty list gets index -1.
        if (index != -1)
        {
          if (index >= _userListBox.Items.Count)
          {
            _userListBox.SelectedIndex = _userListBox.Items.Count - 1;
          }
          else
          {
            _userListBox.SelectedIndex = index;
          }
        }

        WriteListData();
      }
    }

    private void AllUsersRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (this.DataContext != null && this.DataContext is PrintStation.Support.PrintSiteData)
      {
        ((PrintStation.Support.PrintSiteData)this.DataContext).IsPublicRootFolder = true;
      }
    }

    private void SelectUsersRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (this.DataContext != null && this.DataContext is PrintStation.Support.PrintSiteData)
      {
        ((PrintStation.Support.PrintSiteData)this.DataContext).IsPublicRootFolder = false;
      }
    }
  }
}
