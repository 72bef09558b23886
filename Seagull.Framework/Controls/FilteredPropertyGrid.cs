/*
 * Hides chosen properties from a WinForms property grid by giving the base grid a type-descriptor
 * wrapper instead of the object itself. The wrapper drops the named properties from every property
 * list but reports the real object as the owner, so edits still reach it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Seagull.Framework.Controls
{
	/// <summary>
	/// A property grid that leaves out the properties named in <see cref="HiddenProperties"/>.
	/// </summary>
	public class FilteredPropertyGrid : PropertyGrid
	{
		private string[] _hiddenProperties = new string[0];
		private object _selectedObject;

		/// <summary>
		/// Names of the properties not shown.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] HiddenProperties
		{
			get { return _hiddenProperties; }
			set
			{
				// Null means no hidden names; reassigning SelectedObject rebuilds the wrapper, so
				// the grid shows the new set at once.
				_hiddenProperties = value ?? new string[0];
				SelectedObject = _selectedObject;
			}
		}

		/// <summary>
		/// The object whose properties are shown.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object SelectedObject
		{
			get { return _selectedObject; }
			set
			{
				_selectedObject = value;
				// The grid only ever sees the wrapper, while the getter returns the unwrapped
				// object.
				base.SelectedObject = value == null ? null : new FilteredObject(value, _hiddenProperties);
			}
		}

		private sealed class FilteredObject : CustomTypeDescriptor
		{
			private readonly object _target;
			private readonly HashSet<string> _hidden;

			public FilteredObject(object target, IEnumerable<string> hidden)
				: base(TypeDescriptor.GetProvider(target).GetTypeDescriptor(target))
			{
				_target = target;
				// Names match exactly, case included. The names are copied, so later edits to the
				// array have no effect until HiddenProperties is set again.
				_hidden = new HashSet<string>(hidden, StringComparer.Ordinal);
			}

			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				return new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>()
					.Where(property => !_hidden.Contains(property.Name)).ToArray());
			}

			public override PropertyDescriptorCollection GetProperties()
			{
				return GetProperties(null);
			}

			public override object GetPropertyOwner(PropertyDescriptor pd)
			{
				// Makes the grid apply edits to the real object, not to the wrapper.
				return _target;
			}
		}
	}
}
