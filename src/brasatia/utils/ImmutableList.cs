/*
 * A read-only view that exposes the count and indexer of the list it wraps. It stores the
 * reference rather than a copy, so changes made through the original list show through.
 */
using System.Collections.Generic;

namespace brasatia.utils
{
	public class ImmutableList<T>
		
	{
		private IList<T> _backingList;

		public ImmutableList (IList<T> backingList)
		{
			this._backingList = backingList;
		}
		
		public int Count {
			get {
				return _backingList.Count;
			}
		}
		
		public T this[int i] {
			get {
				return _backingList[i];
			}
			
		}
		
	}
}
