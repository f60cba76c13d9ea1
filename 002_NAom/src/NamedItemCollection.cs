using System;
using System.Collections.ObjectModel;

namespace NAom
{
	/// <summary>
	/// Named items kept in order and found by name; a name may stand only once.
	/// </summary>
	[Serializable]
	public class NamedItemCollection<T> : KeyedCollection<string, T> where T : INamedItem
	{
		protected override string GetKeyForItem(T item)
		{
			return item.Name;
		}
	}
}
