/*
 * Static helpers that build new arrays from arrays or lists: append one element, concatenate two
 * sources, or join the elements into a delimited string. Inputs are left unchanged, and each add
 * or concat allocates a fresh array. Appending in a loop therefore copies the whole array on every
 * call. Null inputs throw, since Length, Count or string.Join is used without a check.
 */
using UnityEngine;

public class ArrayTools : Object
{
	public static int[] addToBuiltinArray (int[] _array, int _value)	
	{
		// The result is one slot longer. The loop copies the old items in order and the new value
		// fills the last slot, e.g. [1,2] plus 5 gives [1,2,5]. An empty input gives a one-element
		// array.
		int[] newArray = new int[_array.Length + 1];
		int counter = 0;
		
		foreach (int item in _array)
		{
			newArray[counter++] = item;
		}
		newArray[newArray.Length - 1] = _value;
		return newArray;
	}
		
	public static float[] addToBuiltinArray (float[] _array, float _value)
	{	
		float[] newArray = new float[_array.Length + 1];
		int counter = 0;
		
		foreach (float item in _array)
		{
			newArray[counter++] = item;
		}
		newArray[newArray.Length - 1] = _value;
		return newArray;
	}
	
	public static string[] addToBuiltinArray (string[] _array, string _value)
	{	
		string[] newArray = new string[_array.Length + 1];
		int counter = 0;
		
		foreach (string item in _array)
		{
			newArray[counter++] = item;
		}
		newArray[newArray.Length - 1] = _value;
		return newArray;
	}
	
	public static bool[] addToBuiltinArray (bool[] _array, bool _value)
	{	
		bool[] newArray = new bool[_array.Length + 1];
		int counter = 0;
		
		foreach (bool item in _array)
		{
			newArray[counter++] = item;
		}
		newArray[newArray.Length - 1] = _value;
		return newArray;
	}	
	
	public static int[] concatArrays (int[] _array, int[] _array2)
	{
		// counter carries on from the first loop into the second, so items of _array come first,
		// e.g. [1,2] and [3] give [1,2,3].
		int[] newArray = new int[_array.Length + _array2.Length];
		int counter = 0;
		
		foreach (int item in _array)
		{
			newArray[counter++] = item;
		}
		foreach (int item in _array2)
		{
			newArray[counter++] = item;
		}
		return newArray;
	}
	
	public static string[] concatArrays (string[] _array1, string[] _array2)
	{
		string[] newArray = new string[_array1.Length + _array2.Length];
		int counter = 0;
		
		foreach (string item in _array1)
		{
			newArray[counter++] = item;
		}
		foreach (string item in _array2)
		{
			newArray[counter++] = item;
		}
		return newArray;
	}
	
	public static char[] concatArrays (char[] _array1, char[] _array2)
	{
		char[] newArray = new char[_array1.Length + _array2.Length];
		int counter = 0;
		
		foreach (char item in _array1)
		{
			newArray[counter++] = item;
		}
		foreach (char item in _array2)
		{
			newArray[counter++] = item;
		}
		return newArray;
	}
	
	//
	// LIST VERSIONS
	//
	
	public static string[] concatArrays (System.Collections.Generic.List<string> _array1, System.Collections.Generic.List<string> _array2)
	{
		// The list versions size the result from Count and copy in the same order, returning an
		// array rather than a list.
		string[] newArray = new string[_array1.Count + _array2.Count];
		int counter = 0;
		
		foreach (string item in _array1)
		{
			newArray[counter++] = item;
		}
		foreach (string item in _array2)
		{
			newArray[counter++] = item;
		}
		return newArray;
	}
	
	public static int[] concatArrays (System.Collections.Generic.List<int> _array1, System.Collections.Generic.List<int> _array2)
	{
		int[] newArray = new int[_array1.Count + _array2.Count];
		int counter = 0;
		
		foreach (int item in _array1)
		{
			newArray[counter++] = item;
		}
		foreach (int item in _array2)
		{
			newArray[counter++] = item;
		}
		return newArray;
	}
	
	public static char[] concatArrays (System.Collections.Generic.List<char> _array1, System.Collections.Generic.List<char> _array2)
	{
		char[] newArray = new char[_array1.Count + _array2.Count];
		int counter = 0;
		
		foreach (char item in _array1)
		{
			newArray[counter++] = item;
		}
		foreach (char item in _array2)
		{
			newArray[counter++] = item;
		}
		return newArray;
	}	
		
	public static string joinArray (int[] _thisArray, string _delimiter = ",")
	{
		string joined = string.Empty;
		// The delimiter goes after every item but the last, so [1,2,3] gives "1,2,3" and an empty
		// array gives "".
		for (int i=0; i<_thisArray.Length; i++)
		{
			joined += _thisArray[i].ToString();
			if (i < (_thisArray.Length - 1)) joined += _delimiter;
		}
		return joined;
	}	
	
	public static string joinArray (string[] _thisArray, string _delimiter = ",")
	{
		string joined = string.Empty;
		// Gives the same layout as the loops through string.Join; null elements come out as empty
		// text.
		joined = string.Join(_delimiter, _thisArray);
		return joined;
	}	
	
	public static string joinArray (char[] _thisArray, string _delimiter = ",")
	{
		string joined = string.Empty;
		for (int i=0; i<_thisArray.Length; i++)
		{
			joined += _thisArray[i].ToString();
			if (i < (_thisArray.Length - 1)) joined += _delimiter;
		}
		return joined;
	}	
	
	public static string joinArray (System.Collections.Generic.List<char> _thisArray, string _delimiter = ",")
	{
		string joined = string.Empty;
		for (int i=0; i<_thisArray.Count; i++)
		{
			joined += _thisArray[i].ToString();
			if (i < (_thisArray.Count - 1)) joined += _delimiter;
		}
		return joined;
	}	
	
	public static string joinArray (System.Collections.Generic.List<string> _thisArray, string _delimiter = ",")
	{
		string joined = string.Empty;
		joined = string.Join(_delimiter, _thisArray.ToArray());
		return joined;
	}	
	
	public static string joinArray (System.Collections.Generic.List<int> _thisArray, string _delimiter = ",")
	{
		string joined = string.Empty;
		for (int i=0; i<_thisArray.Count; i++)
		{
			joined += _thisArray[i].ToString();
			if (i < (_thisArray.Count - 1)) joined += _delimiter;
		}
		return joined;
	}	
	
	public static string joinArray (bool[] _thisArray, string _delimiter = ",")
	{
		string joined = string.Empty;
		for (int i=0; i<_thisArray.Length; i++)
		{
			// bool.ToString gives "True" or "False", so [true,false] gives "True,False".
			joined += _thisArray[i].ToString();
			if (i < (_thisArray.Length - 1)) joined += _delimiter;
		}
		return joined;
	}	
}
