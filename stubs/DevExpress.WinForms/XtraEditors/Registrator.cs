// Stand-in for DevExpress WinForms: the registry that pairs each editor with its repository item.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Drawing
{
	/// <summary>Paints an editor; editors here paint themselves, so this only names the painter kind.</summary>
	public class BaseEditPainter { }
	public class TextEditPainter : BaseEditPainter { }
	public class ButtonEditPainter : TextEditPainter { }
}

namespace DevExpress.XtraEditors.Registrator
{
	/// <summary>An editor kind: its name, editor type and repository item type.</summary>
	public class EditorClassInfo
	{
		public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, Image image)
		{
			Name = name;
			EditorType = editorType;
			PropertiesType = propertiesType;
			ViewInfoType = viewInfoType;
			Painter = painter;
			DesignTimeVisible = designTimeVisible;
			Image = image;
		}

		public string Name { get; private set; }
		public Type EditorType { get; private set; }
		public Type PropertiesType { get; private set; }
		public Type ViewInfoType { get; private set; }
		public BaseEditPainter Painter { get; private set; }
		public bool DesignTimeVisible { get; private set; }
		public Image Image { get; private set; }
	}

	public class EditorClassInfoCollection : Collection<EditorClassInfo>
	{
		/// <summary>The kind registered under a name, or null. A later registration of a name wins.</summary>
		public EditorClassInfo this[string name]
		{
			get
			{
				for (int i = Count - 1; i >= 0; i--) if (this[i].Name == name) return this[i];
				return null;
			}
		}
	}

	public class EditorRegistrationInfo
	{
		private static EditorRegistrationInfo _default;

		private EditorRegistrationInfo() { Editors = new EditorClassInfoCollection(); }

		/// <summary>The registry, holding the built-in editors.</summary>
		public static EditorRegistrationInfo Default
		{
			get
			{
				if (_default == null)
				{
					_default = new EditorRegistrationInfo();
					_default.RegisterBuiltIn();
				}
				return _default;
			}
		}

		public EditorClassInfoCollection Editors { get; private set; }

		private void Add(string name, Type edit, Type properties)
		{
			// The view info type, painter and image are always null here, unlike DevExpress, whose
			// built-in registrations supply a view info type and a painter for each editor.
			Editors.Add(new EditorClassInfo(name, edit, properties, null, null, true, null));
		}

		private void RegisterBuiltIn()
		{
			Add("BaseEdit", typeof(BaseEdit), typeof(RepositoryItem));
			Add("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit));
			Add("MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit));
			Add("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit));
			Add("PopupBaseEdit", typeof(PopupBaseEdit), typeof(RepositoryItemPopupBase));
			Add("ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox));
			// ImageComboBoxEdit, PopupContainerEdit and the range and zoom track bars create a
			// base editor type here (ComboBoxEdit, PopupBaseEdit or TrackBarControl), while
			// DevExpress has its own control class for each of them.
			Add("ImageComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemImageComboBox));
			Add("FontEdit", typeof(FontEdit), typeof(RepositoryItemFontEdit));
			Add("PopupContainerEdit", typeof(PopupBaseEdit), typeof(RepositoryItemPopupContainerEdit));
			Add("BaseSpinEdit", typeof(BaseSpinEdit), typeof(RepositoryItemBaseSpinEdit));
			Add("SpinEdit", typeof(SpinEdit), typeof(RepositoryItemSpinEdit));
			Add("TimeEdit", typeof(TimeEdit), typeof(RepositoryItemTimeEdit));
			Add("CalcEdit", typeof(CalcEdit), typeof(RepositoryItemCalcEdit));
			Add("DateEdit", typeof(DateEdit), typeof(RepositoryItemDateEdit));
			Add("CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit));
			Add("TrackBarControl", typeof(TrackBarControl), typeof(RepositoryItemTrackBar));
			Add("RangeTrackBarControl", typeof(TrackBarControl), typeof(RepositoryItemRangeTrackBar));
			Add("ZoomTrackBarControl", typeof(TrackBarControl), typeof(RepositoryItemZoomTrackBar));
			Add("GridLookUpEdit", typeof(GridLookUpEdit), typeof(RepositoryItemGridLookUpEdit));
			Add("SearchLookUpEdit", typeof(SearchLookUpEdit), typeof(RepositoryItemSearchLookUpEdit));
			Add("SearchControl", typeof(SearchControl), typeof(RepositoryItemSearchControl));
		}
	}
}
