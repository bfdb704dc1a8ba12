/*
 * Holds one column's metadata as Generator.QueryTable reads it: name, SQL Server data type (lower
 * case), precision, scale and length as strings, an alias, and three flags that stay false until
 * set.
 */
using System;

namespace GenBLLayer
{
	/// <summary>
	/// This class maps a column of a table to programmatic objects.
	/// </summary>
	public class Column
	{
		private System.String name = null;
		private System.String type = null;
		private System.String precision = null;
		private System.String scale = null;
		private System.String length = null;
		private System.String programmaticAlias = null;
		private bool isIdentity = false;
		private bool isRowGuidCol = false;
		private bool isComputed = false;

		public System.String Name
		{
			get { return name; }
			set { name = value; }
		}

		public System.String Type
		{
			get { return type; }
			set { type = value; }
		}

		public System.String Precision
		{
			get { return precision; }
			set { precision = value; }
		}

		public System.String Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		public System.String Length
		{
			get { return length; }
			set { length = value; }
		}

		public System.String ProgrammaticAlias
		{
			get { return programmaticAlias; }
			set { programmaticAlias = value; }
		}

		public bool IsIdentity
		{
			get { return isIdentity; }
			set { isIdentity = value; }
		}

		public bool IsRowGuidCol
		{
			get { return isRowGuidCol; }
			set { isRowGuidCol = value; }
		}

		public bool IsComputed
		{
			get { return isComputed; }
			set { isComputed = value; }
		}
	}
}
