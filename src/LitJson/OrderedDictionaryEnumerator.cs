/*
 * Adapts a typed enumerator over string-to-JsonData pairs to the non-generic IDictionaryEnumerator
 * interface. MoveNext and Reset are passed on to the wrapped enumerator, and each property reads
 * that enumerator's current pair.
 */
using System.Collections;
using System.Collections.Generic;

namespace LitJson
{
	internal class OrderedDictionaryEnumerator : IDictionaryEnumerator
	{
		IEnumerator<KeyValuePair<string, JsonData>> enumerator;
		
		public OrderedDictionaryEnumerator (IEnumerator<KeyValuePair<string, JsonData>> enumerator)
		{
			this.enumerator = enumerator;
		}
		
		public object Current { 
			get { 
				return this.Entry;
			}
		}
		
		/// <summary>
		/// Builds a new DictionaryEntry on every read, so it always matches the wrapped
		/// enumerator's current position; Current returns this same boxed entry.
		/// </summary>
		public DictionaryEntry Entry { 
			get { 
				KeyValuePair<string, JsonData> curr = enumerator.Current;
				return new DictionaryEntry (curr.Key, curr.Value);
			}
		}
		
		public object Key { 
			get { 
				return enumerator.Current.Key; 
			}
		}
		
		public object Value { 
			get { 
				return enumerator.Current.Value; 
			}
		}
		
		public bool MoveNext ()
		{
			return enumerator.MoveNext ();
		}
		
		public void Reset ()
		{
			enumerator.Reset ();
		}
	}
}
