using System;
using System.Collections;
namespace HARDMonitor
{
	//!+ Object PropertyValuePairCollection
	public sealed class PropertyValuePairCollection : CollectionBase, IEnumerable, IEnumerator
	{
		private int index;
		public PropertyValuePairCollection()
		{
			Initialize();
		}
		
		private void Initialize()
		{
			index = -1;
		}
		//!+ Add a PropertyValuePair object to an internally maintained list.
		public void Add(PropertyValuePair propertyValuePair)
		{
			// Null is refused here so the casts in ColumnNamesToArray get an object.
			if (propertyValuePair == null)
				throw new Exception("Your passed User PropertyValuePair is null");
			List.Add(propertyValuePair);
		}
		//!+ Remove an object.
		public void Remove(PropertyValuePair propertyValuePair)
		{
			List.Remove(propertyValuePair);
		}
		//!~ Returns a one-dim array of column name strings in order of retreival for log tables.
		public string[] ColumnNamesToArray()
		{
			//!+ Copy column names in order of DB row retrieval
			string[] columnNamesByPropertyValuePairs = new string[this.Count];
			// Insertion order is kept, matching the order rows are read; an empty collection gives
			// an empty array.
			for (int iterator = 0 ; iterator < this.Count ; iterator++)
			{
				columnNamesByPropertyValuePairs[iterator] = ((PropertyValuePair)List[iterator]).propertyName;
			}
			return columnNamesByPropertyValuePairs;
		}
		public PropertyValuePair this[int index]
		{
			get{return (PropertyValuePair)List[index];}
			set{List[index] = value;}
		}
		/// <summary>
		/// The collection is its own enumerator, so every loop shares one cursor, which starts at
		/// -1, before the first item.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this;
		}
		public object Current
		{
			// Reading before MoveNext or past the end throws, since index is then out of range.
			get{return List[index];}
		}
		public bool MoveNext()
		{
			index++;
			return(index < List.Count);
		}
		public void Reset()
		{
			Initialize();
		}
	}
}
