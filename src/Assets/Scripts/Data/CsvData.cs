/*
 * Parses CSV text into a list of T objects by matching header names to public properties marked
 * with CsvColumnAttribute, and can index those objects by the value of one column. The constructor
 * splits the text into lines and takes the first as headers. It then builds a header-to-property
 * map by reflection, and for each later non-blank line converts every cell through ConvertCell or
 * Resources.Load and sets the matching property. The raw cells of each kept line are stored beside
 * its object, so Objects, GetRow and GetCell share one row index. ParseMatrix is a separate static
 * path that reads a grid of a single type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public class CsvData<T> where T : new()
{
	/// <summary>
	/// Pairs a property with its attribute, so conversion can check IsResource and PathPrefix per
	/// column.
	/// </summary>
	private class CsvFieldProperty
	{
		public PropertyInfo info;

		public CsvColumnAttribute attribute;
	}

	private string[] _headers;

	private List<string[]> _rows = new List<string[]>();

	private List<T> _objects = new List<T>();

	/// <summary>
	/// Keys are the boxed converted id values, so lookups must pass the same type: an int Id column
	/// is found by GetObject(5) but not by 5L or "5".
	/// </summary>
	private Dictionary<object, T> _objectsById = new Dictionary<object, T>();

	public List<T> Objects => _objects;

	public CsvData(string content, string idField = null)
	{
		string[] lines = Regex.Split(content, "\r?\n");
		if (lines.Length != 0)
		{
			_headers = SplitLine(lines[0]);
			Type type = typeof(T);
			Dictionary<string, CsvFieldProperty> columns = new Dictionary<string, CsvFieldProperty>();
			PropertyInfo[] properties = type.GetProperties();
			foreach (PropertyInfo propertyInfo in properties)
			{
				object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(CsvColumnAttribute), inherit: true);
				if (customAttributes.Length != 0)
				{
					CsvColumnAttribute csvColumnAttribute = customAttributes[0] as CsvColumnAttribute;
					// If two properties resolve to the same header name, the later one replaces
					// the earlier in the map.
					string headerName = ((csvColumnAttribute.HeaderName == null) ? propertyInfo.Name : csvColumnAttribute.HeaderName);
					columns[headerName] = new CsvFieldProperty
					{
						info = propertyInfo,
						attribute = csvColumnAttribute
					};
				}
			}
			for (int j = 1; j < lines.Length; j++)
			{
				string line = lines[j];
				// Blank lines are skipped, but j still counts them, so row numbers in messages are
				// line numbers with the header line as 0.
				if (line.Length == 0)
				{
					continue;
				}
				string[] cells = SplitLine(line);
				T item = new T();
				// Cells past the header count are ignored, and a short row stops early, leaving
				// the remaining properties at their defaults.
				for (int k = 0; k < _headers.Length; k++)
				{
					if (k >= cells.Length)
					{
						break;
					}
					string header = _headers[k];
					string cell = cells[k];
					if (!columns.ContainsKey(header))
					{
						// This warning repeats for every data row that has a cell under the
						// unmapped header.
						Debug.LogWarning(string.Format("Unmapped CSV header '{0}' for type {1}, row: {2}, column: {3}.", header, type, j, k));
						continue;
					}
					CsvFieldProperty csvFieldProperty = columns[header];
					object value = null;
					// A value-type property cannot take an empty cell, so a blank int, float, bool
					// or enum cell aborts the whole load.
					if (string.IsNullOrEmpty(cell) && csvFieldProperty.info.PropertyType.IsValueType)
					{
						throw new UnityException($"Value type can't be null, header: {header}, row: {j}, column: {k}.");
					}
					if (csvFieldProperty.attribute.IsResource)
					{
						// An empty resource cell leaves value null, so the property keeps its
						// default.
						if (cell.Length > 0)
						{
							if (!string.IsNullOrEmpty(csvFieldProperty.attribute.PathPrefix))
							{
								cell = csvFieldProperty.attribute.PathPrefix + cell;
							}
							value = Resources.Load(cell, csvFieldProperty.info.PropertyType);
							if (value == null)
							{
								throw new UnityException("Can't load resource at: " + cell);
							}
						}
					}
					else
					{
						value = ConvertCell(cell, csvFieldProperty.info.PropertyType);
					}
					if (value != null)
					{
						csvFieldProperty.info.SetValue(item, value, null);
					}
					if (header == idField)
					{
						// A repeated id replaces the earlier row in the index, while both rows
						// stay in Objects.
						_objectsById[value] = item;
					}
				}
				// Both lists grow only for kept lines, which keeps GetRow(i) aligned with this[i].
				_rows.Add(cells);
				_objects.Add(item);
			}
			return;
		}
		throw new Exception("Invalid CSV content:" + content);
	}

	/// <summary>
	/// Each match is one field: either single- or double-quoted text, with backslash escapes kept
	/// as written, or unquoted text without commas, quotes or backslashes, with surrounding
	/// whitespace trimmed. For example "a,,b" gives three values with an empty middle one, while a
	/// trailing comma adds no empty field.
	/// </summary>
	private static Regex CSV_LINE_SPLIT_REGEX = new Regex("\n    # Match one value in valid CSV string.\n    (?!\\s*$)                                      # Don't match empty last value.\n    \\s*                                           # Strip whitespace before value.\n    (?:                                           # Group for value alternatives.\n      '(?<val>[^'\\\\]*(?:\\\\[\\S\\s][^'\\\\]*)*)'       # Either $1: Single quoted string,\n    | \"(?<val>[^\"\\\\]*(?:\\\\[\\S\\s][^\"\\\\]*)*)\"   # or $2: Double quoted string,\n    | (?<val>[^,'\"\\s\\\\]*(?:\\s+[^,'\"\\s\\\\]+)*)    # or $3: Non-comma, non-quote stuff.\n    )                                             # End group of value alternatives.\n    \\s*                                           # Strip whitespace after value.\n    (?:,|$)                                       # Field ends on comma or EOS.\n    ", RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

	private static string[] SplitLine(string line)
	{
		MatchCollection matches = CSV_LINE_SPLIT_REGEX.Matches(line);
		string[] values = new string[matches.Count];
		for (int i = 0; i < values.Length; i++)
		{
			// Under ExplicitCapture the named val group is the only capture, so it is group 1
			// whichever alternative matched.
			values[i] = matches[i].Groups[1].Value;
		}
		return values;
	}

	/// <summary>
	/// Skips the first startY lines and the first startX cells of each line (by default one header
	/// row and one label column) and converts the rest with invariant culture. For example, lines
	/// "x,a,b" and "r,1,2" read as float give [[1,2]]. A line with startX cells or fewer, such as a
	/// trailing blank line, leaves its slot null.
	/// </summary>
	public static T[][] ParseMatrix(string content, int startX = 1, int startY = 1)
	{
		Type type = typeof(T);
		string[] lines = Regex.Split(content, "\r?\n");
		if (lines.Length > startY)
		{
			T[][] matrix = new T[lines.Length - startY][];
			for (int i = startY; i < lines.Length; i++)
			{
				string[] cells = SplitLine(lines[i]);
				if (cells.Length <= startX)
				{
					continue;
				}
				T[] row = new T[cells.Length - startX];
				for (int j = startX; j < cells.Length; j++)
				{
					row[j - startX] = (T)Convert.ChangeType(cells[j], type, CultureInfo.InvariantCulture);
				}
				matrix[i - startY] = row;
			}
			return matrix;
		}
		throw new Exception("Invalid CSV content:" + content);
	}

	private object ConvertCell(string cell, Type propertyType)
	{
		if (propertyType.IsEnum)
		{
			// Enum.Parse accepts a member name or a numeric string, matched case-sensitively.
			return Enum.Parse(propertyType, cell);
		}
		if (propertyType.IsArray)
		{
			// Splits on commas and converts each part recursively, so "1,2,3" for int[] gives
			// three ints. The cell must be quoted in the file, because unquoted fields end at a
			// comma.
			string[] parts = cell.Split(',');
			Type elementType = propertyType.GetElementType();
			Array values = Array.CreateInstance(elementType, parts.Length);
			for (int i = 0; i < parts.Length; i++)
			{
				values.SetValue(ConvertCell(parts[i], elementType), i);
			}
			return values;
		}
		// InvariantCulture makes floats read '.' as the decimal point whatever the device locale.
		return Convert.ChangeType(cell, propertyType, CultureInfo.InvariantCulture);
	}

	public T this[int index] => _objects[index];

	/// <summary>
	/// Only finds rows indexed through the constructor's idField; for a table loaded without one,
	/// every call logs an error and returns default.
	/// </summary>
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

	/// <summary>
	/// x is the column, and y is the data-row index with the header excluded.
	/// </summary>
	public string GetCell(int x, int y)
	{
		return _rows[y][x];
	}

	public int Length => _objects.Count;

	/// <summary>
	/// Unity's int Random.Range excludes its maximum, so any index from 0 to Length-1 can come
	/// back; at least one object must exist.
	/// </summary>
	public T RandomObject()
	{
		return _objects[UnityEngine.Random.Range(0, Length)];
	}
}
