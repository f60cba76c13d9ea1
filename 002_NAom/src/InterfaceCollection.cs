/*
 * A list of Type values that accepts only non-null interfaces. It checks both inserts and
 * replacements, and it offers a chainable Add and bulk AddRange.
 */
using NAom.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NAom
{
	public class InterfaceCollection : Collection<Type>
	{
		/// <summary>
		/// Collection&lt;T&gt; routes Add and Insert through InsertItem, so every way of adding an
		/// item is checked.
		/// </summary>
		protected override void InsertItem(int index, Type item)
		{
			if (item == null)
				{ throw new ArgumentNullException("item"); }

			if (!item.IsInterface)
				{ throw new NAomException(SR.ItemNotAnInterface(item)); }

			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, Type item)
		{
			if (item == null)
				{ throw new ArgumentNullException("item"); }

			if (!item.IsInterface)
				{ throw new NAomException(SR.ItemNotAnInterface(item)); }

			base.SetItem(index, item);
		}

		public void AddRange(IEnumerable<Type> items)
		{
			if (items == null)
				{ throw new ArgumentNullException("items"); }

			// Items are added one at a time, so a bad entry throws after the earlier entries are
			// already in.
			foreach (var item in items) { this.Add(item); }
		}

		public void AddRange(params Type[] items)
		{
			if (items == null)
				{ throw new ArgumentNullException("items"); }

			foreach (var item in items) { this.Add(item); }
		}

		/// <summary>
		/// Returns this for chaining, as in Add(a).Add(b). Calls made through a base reference
		/// reach the base Add, which is still checked.
		/// </summary>
		public InterfaceCollection Add(Type type)
		{
			base.Add(type);
			return this;
		}
		
		/// <summary>
		/// The wrapper shows later changes to this collection but throws NotSupportedException on
		/// any change made through it.
		/// </summary>
		public ICollection<Type> AsReadOnly()
		{
			return new ReadOnlyCollection<Type>(this);
		}
	}
}
