using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public class CsvData<T> where T : new()
{
	private class CsvFieldProperty
	{
		public PropertyInfo info;

		public CsvColumnAttribute attribute;
	}

	private string[] _headers;

	private List<string[]> _rows = new List<string[]>();

	private List<T> _objects = new List<T>();

	private Dictionary<object, T> _objectsById = new Dictionary<object, T>();

	public List<T> Objects => _objects;

	public CsvData(string content, string idField = null)
	{
		string[] array = Regex.Split(content, "\r?\n");
		if (array.Length != 0)
		{
			_headers = SplitLine(array[0]);
			Type typeFromHandle = typeof(T);
			Dictionary<string, CsvFieldProperty> dictionary = new Dictionary<string, CsvFieldProperty>();
			PropertyInfo[] properties = typeFromHandle.GetProperties();
			foreach (PropertyInfo propertyInfo in properties)
			{
				object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(CsvColumnAttribute), inherit: true);
				if (customAttributes.Length != 0)
				{
					CsvColumnAttribute csvColumnAttribute = customAttributes[0] as CsvColumnAttribute;
					string headerName = ((csvColumnAttribute.HeaderName == null) ? propertyInfo.Name : csvColumnAttribute.HeaderName);
					dictionary[headerName] = new CsvFieldProperty
					{
						info = propertyInfo,
						attribute = csvColumnAttribute
					};
				}
			}
			for (int j = 1; j < array.Length; j++)
			{
				string text = array[j];
				if (text.Length == 0)
				{
					continue;
				}
				string[] array2 = SplitLine(text);
				T val = new T();
				for (int k = 0; k < _headers.Length; k++)
				{
					if (k >= array2.Length)
					{
						break;
					}
					string text2 = _headers[k];
					string text3 = array2[k];
					if (!dictionary.ContainsKey(text2))
					{
						Debug.LogWarning(string.Format("Unmapped CSV header '{0}' for type {1}, row: {2}, column: {3}.", text2, typeFromHandle, j, k));
						continue;
					}
					CsvFieldProperty csvFieldProperty = dictionary[text2];
					object obj = null;
					if (string.IsNullOrEmpty(text3) && csvFieldProperty.info.PropertyType.IsValueType)
					{
						throw new UnityException($"Value type can't be null, header: {text2}, row: {j}, column: {k}.");
					}
					if (csvFieldProperty.attribute.IsResource)
					{
						if (text3.Length > 0)
						{
							if (!string.IsNullOrEmpty(csvFieldProperty.attribute.PathPrefix))
							{
								text3 = csvFieldProperty.attribute.PathPrefix + text3;
							}
							obj = Resources.Load(text3, csvFieldProperty.info.PropertyType);
							if (obj == null)
							{
								throw new UnityException("Can't load resource at: " + text3);
							}
						}
					}
					else
					{
						obj = ConvertCell(text3, csvFieldProperty.info.PropertyType);
					}
					if (obj != null)
					{
						csvFieldProperty.info.SetValue(val, obj, null);
					}
					if (text2 == idField)
					{
						_objectsById[obj] = val;
					}
				}
				_rows.Add(array2);
				_objects.Add(val);
			}
			return;
		}
		throw new Exception("Invalid CSV content:" + content);
	}

	private static Regex CSV_LINE_SPLIT_REGEX = new Regex("\n    # Match one value in valid CSV string.\n    (?!\\s*$)                                      # Don't match empty last value.\n    \\s*                                           # Strip whitespace before value.\n    (?:                                           # Group for value alternatives.\n      '(?<val>[^'\\\\]*(?:\\\\[\\S\\s][^'\\\\]*)*)'       # Either $1: Single quoted string,\n    | \"(?<val>[^\"\\\\]*(?:\\\\[\\S\\s][^\"\\\\]*)*)\"   # or $2: Double quoted string,\n    | (?<val>[^,'\"\\s\\\\]*(?:\\s+[^,'\"\\s\\\\]+)*)    # or $3: Non-comma, non-quote stuff.\n    )                                             # End group of value alternatives.\n    \\s*                                           # Strip whitespace after value.\n    (?:,|$)                                       # Field ends on comma or EOS.\n    ", RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

	private static string[] SplitLine(string line)
	{
		MatchCollection matchCollection = CSV_LINE_SPLIT_REGEX.Matches(line);
		string[] array = new string[matchCollection.Count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = matchCollection[i].Groups[1].Value;
		}
		return array;
	}

	public static T[][] ParseMatrix(string content, int startX = 1, int startY = 1)
	{
		Type typeFromHandle = typeof(T);
		string[] array = Regex.Split(content, "\r?\n");
		if (array.Length > startY)
		{
			T[][] array2 = new T[array.Length - startY][];
			for (int i = startY; i < array.Length; i++)
			{
				string[] array3 = SplitLine(array[i]);
				if (array3.Length <= startX)
				{
					continue;
				}
				T[] array4 = new T[array3.Length - startX];
				for (int j = startX; j < array3.Length; j++)
				{
					array4[j - startX] = (T)Convert.ChangeType(array3[j], typeFromHandle, CultureInfo.InvariantCulture);
				}
				array2[i - startY] = array4;
			}
			return array2;
		}
		throw new Exception("Invalid CSV content:" + content);
	}

	private object ConvertCell(string cell, Type propertyType)
	{
		if (propertyType.IsEnum)
		{
			return Enum.Parse(propertyType, cell);
		}
		if (propertyType.IsArray)
		{
			string[] array = cell.Split(',');
			Type elementType = propertyType.GetElementType();
			Array array2 = Array.CreateInstance(elementType, array.Length);
			for (int i = 0; i < array.Length; i++)
			{
				array2.SetValue(ConvertCell(array[i], elementType), i);
			}
			return array2;
		}
		return Convert.ChangeType(cell, propertyType, CultureInfo.InvariantCulture);
	}

	public T this[int index] => _objects[index];

	public T GetObject(object id)
	{
		if (_objectsById.ContainsKey(id))
		{
			return _objectsById[id];
		}
		Debug.LogError(base.GetType() + "Data is not exist!!! id:" + id);
		return default(T);
	}

	public string[] GetRow(int index)
	{
		return _rows[index];
	}

	public string GetCell(int x, int y)
	{
		return _rows[y][x];
	}

	public int Length => _objects.Count;

	public T RandomObject()
	{
		return _objects[UnityEngine.Random.Range(0, Length)];
	}
}
