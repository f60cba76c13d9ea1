using System.Collections.ObjectModel;

namespace NAom
{
	/// <summary>
	/// A read-only view of a named item collection, its items also found by name.
	/// </summary>
	public class ReadOnlyNamedItemCollection<T> : ReadOnlyCollection<T> where T : INamedItem
	{
		private readonly NamedItemCollection<T> _items;

		public ReadOnlyNamedItemCollection(NamedItemCollection<T> items)
			: base(items)
		{
			_items = items;
		}

		public T this[string name]
		{
			get { return _items[name]; }
		}
	}
}
