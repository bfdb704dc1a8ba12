/*
 * Holds one table's metadata: its name, an alias and three collections that callers fill in place
 * through read-only properties. Name and alias are plain settable strings that stay null until
 * assigned.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace GenBLLayer
{
	/// <summary>
	/// This class maps a tables to programmatic objects.
	/// </summary>
	public class Table
	{
		private System.String name = null;
		private System.String programmaticAlias = null;
		private System.Collections.ArrayList columns = null;
		private System.Collections.ArrayList primaryKeys = null;
		private System.Collections.Hashtable foreignKeys = null;

		/// <summary>
		/// The constructor creates all three collections, so Columns, PrimaryKeys and ForeignKeys
		/// are never null and, having no setters, always return the same instances.
		/// </summary>
		public Table() 
		{
			columns = new ArrayList();
			primaryKeys = new ArrayList();
			foreignKeys = new Hashtable();
		}

		public System.Collections.ArrayList Columns
		{
			get { return columns; }
		}

		public System.Collections.Hashtable ForeignKeys
		{
			get { return foreignKeys; }
		}

		public System.String Name
		{
			get { return name; }
			set { name = value; }
		}

		public System.Collections.ArrayList PrimaryKeys
		{
			get { return primaryKeys; }
		}

		public System.String ProgrammaticAlias
		{
			get { return programmaticAlias; }
			set { programmaticAlias = value; }
		}
	}
}
