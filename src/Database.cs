using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A table read from Resources/Databases/<database class name>: a text file with one row a line
/// and the columns split by tabs. DatabaseManager creates each database and calls
/// PostDatabaseCreated, which reads the rows; every row FeedData accepts is kept in _items.
/// </summary>
public class Database<T> where T : DatabaseItem, new()
{
	private const char ROW_SEPARATOR = '\n';
	private const char COLUMN_SEPARATOR = '\t';

	protected List<T> _items = new List<T>();

	public List<T> items
	{
		get { return _items; }
	}

	public void PostDatabaseCreated()
	{
		string path = DatabaseManager.DIR_DATABASES + "/" + GetType().Name;
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		if (textAsset == null)
		{
			Debug.LogError("Database:PostDatabaseCreated - Not found: " + path);
			return;
		}

		string[] rows = textAsset.text.Split(ROW_SEPARATOR);
		for (int i = 0; i < rows.Length; i++)
		{
			string row = rows[i].TrimEnd('\r');
			if (row.Length == 0)
			{
				continue;
			}

			T item = new T();
			if (item.FeedData(row.Split(COLUMN_SEPARATOR)))
			{
				_items.Add(item);
			}
			else
			{
				Debug.LogWarning(string.Format("Database:PostDatabaseCreated - Invalid row {0} in {1}: {2}", i + 1, path, row));
			}
		}

		PostDatabaseRead();
	}

	protected virtual void PostDatabaseRead()
	{
	}
}
