/*
 * Generic base for size entries that pair an enum category with used and reserved amounts and a
 * child collection of SystemDbSizeItem, raising a change notice for each. The static constructor
 * enforces the enum requirement that the generic constraint cannot express. The parameterless
 * constructor builds every notification wrapper before the value constructor assigns through them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.Administration.Module.SystemDb.Properties;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.SystemDb.ViewModels
{
	public abstract class SystemDbSizeInfoBase<TCategory, TUsed, TReserved> : PropertyChangedBase
		where TCategory : struct, IComparable, IFormattable, IConvertible
	{
		static SystemDbSizeInfoBase()
		{
			// Runs once per closed generic type. A failure here surfaces as a
			// TypeInitializationException on first use of that type.
			if (!typeof(TCategory).IsEnum)
			{
				throw new ArgumentException(Resources.SystemDbSizeInfoBase_TCategoryTypeError);
			}
		}

		protected SystemDbSizeInfoBase()
		{
			_category = new AutoNotifyProperty<TCategory>(() => Category, NotifyOfPropertyChange, true);
			_items = new AutoNotifyProperty<ObservableCollection<SystemDbSizeItem>>(() => Items, NotifyOfPropertyChange, true);
			_used = new AutoNotifyProperty<TUsed>(() => Used, NotifyOfPropertyChange, true);
			_reserved = new AutoNotifyProperty<TReserved>(() => Reserved, NotifyOfPropertyChange, true);
			// Items starts empty and its setter is private, so derived classes can only fill this
			// one collection.
			Items = new ObservableCollection<SystemDbSizeItem>();
		}

		protected SystemDbSizeInfoBase(TCategory category, TUsed used, TReserved reserved)
			: this()
		{
			Category = category;
			Used = used;
			Reserved = reserved;
		}

		private readonly AutoNotifyProperty<TCategory> _category;

		public TCategory Category
		{
			get { return _category.Value; }
			protected set { _category.Value = value; }
		}

		private readonly AutoNotifyProperty<ObservableCollection<SystemDbSizeItem>> _items;
		public ObservableCollection<SystemDbSizeItem> Items
		{
			get { return _items.Value; }
			private set { _items.Value = value; }
		}


		private readonly AutoNotifyProperty<TUsed> _used;

		public TUsed Used
		{
			get { return _used.Value; }
			protected set { _used.Value = value; }
		}

		private readonly AutoNotifyProperty<TReserved> _reserved;

		public TReserved Reserved
		{
			get { return _reserved.Value; }
			protected set { _reserved.Value = value; }
		}
	}
}
