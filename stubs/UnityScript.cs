// Stand-in for UnityScript's Array (UnityScript.Lang.Array): made from a string array, read by index.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>
	/// Unlike UnityScript's Array, this one cannot grow.
	/// </summary>
	public class Array
	{
		readonly List<object> Items;
		
		public Array(IEnumerable<object> items) {Items = new List<object>(items);}
		public object this[int index] {get {return Items[index];} set {Items[index] = value;}}
		public int length {get {return Items.Count;}}
		public static implicit operator Array(string[] items) {return new Array(items);}
	}
}
