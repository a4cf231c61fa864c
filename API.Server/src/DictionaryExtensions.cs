using System;
using System.Collections.Generic;

namespace TalvoNix.API.Server.Extensions
{
	public static class DictionaryExtensions
	{
		/// <summary>
		/// Runs the action on each key/value pair of the dictionary.
		/// </summary>
		public static void ForEach<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Action<KeyValuePair<TKey, TValue>> action)
		{
			foreach (KeyValuePair<TKey, TValue> item in dictionary)
			{
				action(item);
			}
		}
	}
}
