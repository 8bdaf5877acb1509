using System;
using System.Collections.Generic;
using Binding;
using UnityEngine.EventSystems;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
	/// <summary>
	/// A widget with no logic of its own: callers put values by name with SetValue, and the binders
	/// on the widget name those values as if they were [Bindable] properties. A tap calls Click.
	/// </summary>
	public class GenericBindableWidget : APropertyBindableBehaviour, IPointerClickHandler
	{
		public Action Click;

		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		[Bindable]
		public object Title
		{
			get { return GetValue(nameof(Title)); }
		}

		[Bindable]
		public object Value
		{
			get { return GetValue(nameof(Value)); }
		}

		[Bindable]
		public object ValueIsNegative
		{
			get { return GetValue(nameof(ValueIsNegative)); }
		}

		public void SetValue(string name, object value)
		{
			_values[name] = value;
			RaisePropertyChanged(name);
		}

		protected internal override Func<object> GetBindableGetter(string path, string[] arguments)
		{
			return base.GetBindableGetter(path, arguments) ?? (() => GetValue(path));
		}

		protected internal override Action<object> GetBindableSetter(string path)
		{
			return base.GetBindableSetter(path) ?? (value => SetValue(path, value));
		}

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (Click != null)
			{
				Click();
			}
		}

		private object GetValue(string name)
		{
			object value;
			return _values.TryGetValue(name, out value) ? value : null;
		}
	}
}
