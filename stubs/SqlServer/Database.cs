// Stand-in for Microsoft SQL Server: its database engine. One in-memory SQLite database runs the
// statements, after the few T-SQL forms that the project's code and script use are turned into SQLite's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
	/// <summary>
	/// Stand-in for SQL Server's engine: runs T-SQL statements on one in-memory SQLite database.
	/// </summary>
	public class Database
	{
		private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
		private SqliteConnection connection;
		private Dictionary<string, string> procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Makes a new database and runs the script batch by batch; a batch that fails throws.
		/// </summary>
		public Database(string scriptPath)
		{
			connection = new SqliteConnection("Data Source=:memory:");
			connection.Open();
			string script = Regex.Replace(File.ReadAllText(scriptPath), @"^\s*--.*$", "", RegexOptions.Multiline);
			foreach(string batch in Regex.Split(script, @"^\s*go\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline))
			{
				if(batch.Trim().Length > 0)
					Execute(batch, new Dictionary<string, object>());
			}
		}

		/// <summary>
		/// Runs the body of a stored procedure with the call's parameters.
		/// </summary>
		public Result Call(string procedure, Dictionary<string, object> parameters)
		{
			lock(connection)
			{
				string body;
				if(!procedures.TryGetValue(procedure, out body))
					throw new ArgumentException("Could not find stored procedure '" + procedure + "'.");
				return Execute(body, parameters);
			}
		}

		/// <summary>
		/// Runs a statement with its parameters, bound by name, and returns its rows and row count.
		/// </summary>
		public Result Execute(string sql, Dictionary<string, object> parameters)
		{
			Result result = new Result();
			Match match = Regex.Match(sql, @"^\s*create\s+procedure\s+(\w+)\b.*?\sas\s(.*)$", Options);
			if(match.Success)
			{
				lock(connection)
					procedures[match.Groups[1].Value] = match.Groups[2].Value;
				return result;
			}
			match = Regex.Match(sql, @"^\s*create\s+trigger\s+(\w+)\s+on\s+(\w+)\s+after\s+(.*?)\s+as\s(.*)$", Options);
			if(match.Success)
			{
				sql = "";
				foreach(string action in match.Groups[3].Value.Split(','))
					sql += "create trigger " + match.Groups[1].Value + "_" + action.Trim() + " after " + action.Trim() + " on " + match.Groups[2].Value + " begin " + match.Groups[4].Value + "; end;";
			}
			sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*1\s*,\s*1\s*\)\s+primary\s+key\b", "integer primary key autoincrement", Options);
			sql = Regex.Replace(sql, @"^(\s*delete)\s+(?!from\b)", "$1 from ", Options);
			match = Regex.Match(sql, @"^(\s*select)\s+top\s+(\d+)\s(.*)$", Options);
			if(match.Success)
				sql = match.Groups[1].Value + " " + match.Groups[3].Value + " limit " + match.Groups[2].Value;
			lock(connection)
			using(SqliteCommand command = new SqliteCommand(sql, connection))
			{
				foreach(KeyValuePair<string, object> parameter in parameters)
					command.Parameters.AddWithValue(parameter.Key, parameter.Value);
				using(SqliteDataReader reader = command.ExecuteReader())
				{
					do
					{
						if(reader.FieldCount > 0)
							result.Sets.Add(ReadSet(reader));
					}
					while(reader.NextResult());
					result.RowCount = reader.RecordsAffected;
				}
			}
			return result;
		}

		/// <summary>
		/// Reads one result set: column names, rows, and each column's SQL type. That is its declared
		/// type, or for an expression the type of its first value that is not NULL.
		/// </summary>
		private ResultSet ReadSet(SqliteDataReader reader)
		{
			ResultSet set = new ResultSet();
			for(int i = 0; i < reader.FieldCount; i++)
			{
				set.Names.Add(reader.GetName(i));
				// Before the first Read this is the declared type, or for an expression the storage
				// class of the first row's value: integer, real, text, or blob for NULL.
				set.Types.Add(reader.GetDataTypeName(i).ToLowerInvariant());
			}
			while(reader.Read())
			{
				object[] row = new object[reader.FieldCount];
				reader.GetValues(row);
				set.Rows.Add(row);
				for(int i = 0; i < row.Length; i++)
				{
					if(set.Types[i] == "blob" && !(row[i] is DBNull))
						set.Types[i] = row[i] is long ? "int" : row[i] is double ? "float" : "text";
				}
			}
			return set;
		}
	}

	/// <summary>
	/// What a statement gave: its result sets and the number of rows it changed (-1 for none).
	/// </summary>
	public class Result
	{
		public List<ResultSet> Sets = new List<ResultSet>();
		public int RowCount = -1;
	}

	/// <summary>
	/// One result set: column names, their SQL types, and the rows.
	/// </summary>
	public class ResultSet
	{
		public List<string> Names = new List<string>();
		public List<string> Types = new List<string>();
		public List<object[]> Rows = new List<object[]>();
	}
}
