using System;
using System.Collections.Generic;

namespace WelreNia
{
	/// <summary>
	/// A dictionary the engine keeps with its component, so copies of a node carry its entries.
	/// </summary>
	[Serializable]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		public Dictionary<TKey, TValue> ToDictionary()
		{
			return new Dictionary<TKey, TValue>(this);
		}
	}
}
