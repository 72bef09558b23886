using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Seagull.Forms.Controls
{
  /// <summary>
  /// GridView with its own column and group panel menus and find panel, plus helpers that switch
  /// between showing all columns and only those in FieldsInUse.
  /// </summary>
  public class DataEntryGridView : DevExpress.XtraGrid.Views.Grid.GridView
  {
    public DataEntryGridView()
      : this(null)
    {
      this.Init();
    }

    public DataEntryGridView(DevExpress.XtraGrid.GridControl grid)
      : base(grid)
    {
      this.Init();
    }

    private void Init()
    {
      this.FieldsInUse = null;
      this.PopupMenuShowing += new PopupMenuShowingEventHandler(this.DataEntryGridView_PopupMenuShowing);
    }

    void DataEntryGridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
      // If we've already modified this menu, dont do it again
      if (e.Menu is DataEntryGridViewColumnMenu)
      {
        return;
      }

      if (e.MenuType == GridMenuType.Column)
      {
        DataEntryGridViewColumnMenu menu = new DataEntryGridViewColumnMenu(this);
        menu.Init(e.HitInfo.Column);
        e.Menu = menu;
      }
      else if (e.MenuType == GridMenuType.Group)
      {
        DataEntryGridViewGroupPanelMenu menu = new DataEntryGridViewGroupPanelMenu(this);
        menu.Init(e.HitInfo.Column);
        e.Menu = menu;
      }
    }

    protected override string ViewName
    {
      get
      {
        return "DataEntryGridView";
      }
    }

    protected override FindControl CreateFindPanel(object findPanelProperties)
    {
      return new DataEntryGridFindControl(this, findPanelProperties);
    }

    /// <summary>
    /// Null or empty means no usage is known. OnlyUsedColumnsShown then returns false, and
    /// ShowOnlyUsedColumns shows every column.
    /// </summary>
    public List<string> FieldsInUse { get; set; }

    public bool ShowRefreshMenuItem { get; set; }

    public bool AllColumnsShown()
    {
      // If theres no columns, just return true;
      if (Columns.Count <= 0)
      {
        return true;
      }

      // Return true if theres no columns that arent visible
      foreach (DevExpress.XtraGrid.Columns.GridColumn column in Columns)
      {
        if (column.Visible == false)
        {
          return false;
        }
      }

      return true;
    }

    public bool OnlyUsedColumnsShown()
    {
      // If theres no columns, just return false;
      if (Columns.Count <= 0)
      {
        return false;
      }      

      // Nothing in use
      if (FieldsInUse == null || FieldsInUse.Count <= 0)
      {
        return false;
      }

      // The Quantity and checkbox selector columns are not counted against FieldsInUse. Example: 5
      // visible columns with Quantity first and checkbox selection gives 3 to compare.
      int visibleColumnCount = this.VisibleColumns.Count;
      if (visibleColumnCount > 0 && this.VisibleColumns[0].FieldName == "Quantity")
      {
        visibleColumnCount--;
      }      

      if (this.OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect)
      {
        visibleColumnCount--;
      }

      if (visibleColumnCount != this.FieldsInUse.Count)
      {
        return false;
      }      

      // Return false if theres any columns visible that arent in use.
      foreach (DevExpress.XtraGrid.Columns.GridColumn column in VisibleColumns)
      {
        if (column.FieldName == "Quantity" || column.FieldName == "DX$CheckboxSelectorColumn")
        {
          continue;
        }

        if (FieldsInUse.Contains(column.FieldName) == false)
        {
          return false;
        }
      }

      return true;
    }

    public void ShowAllColumns()
    {
      // If theres no columns, just return;
      if (Columns.Count <= 0)
      {
        return;
      }

      // Set all columns to visible.
      foreach (DevExpress.XtraGrid.Columns.GridColumn column in Columns)
      {
        column.Visible = true;
      }
    }

    public void ShowOnlyUsedColumns()
    {
      // If theres no columns, just return;
      if (Columns.Count <= 0)
      {
        return;
      }

      // Nothing in use, so show all of the columns and return
      if (FieldsInUse == null || FieldsInUse.Count <= 0)
      {
        ShowAllColumns();

        return;
      }

      // Turn visible to true for every column in use, turn visible to false for every column not in use.
      foreach (DevExpress.XtraGrid.Columns.GridColumn column in Columns)
      {
        // Quantity and the selector column keep whatever visibility they already have.
        if (column.FieldName == "Quantity" || column.FieldName == "DX$CheckboxSelectorColumn")
        {
          continue;
        }

        if (FieldsInUse.Contains(column.FieldName) == true)
        {
          column.Visible = true;
        }
        else
        {
          column.Visible = false;
        }
      }
    }

    public event EventHandler RefreshDataEvent;

    /// <summary>
    /// Raises RefreshDataEvent and does nothing when there are no subscribers.
    /// </summary>
    public void Refresh()
    {
      if (RefreshDataEvent != null)
      {
        RefreshDataEvent(this, new EventArgs());
      }
    }
  }
}
