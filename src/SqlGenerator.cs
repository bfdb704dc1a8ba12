/*
 * Writes the T-SQL scripts of a database: the user query that lets the grant login into the
 * database, and per table the stored procedures that the classes written by CsGenerator call. A
 * procedure is named storedProcedurePrefix + the table name cut by cutPrefix + a suffix such as
 * _Insert, and declares exactly the parameters that the generated class binds. Each procedure is
 * written as a drop, the CREATE PROCEDURE and, when a login is given, a GRANT EXECUTE, separated
 * by GO lines. With createMultipleFiles every procedure gets its own file named after it;
 * otherwise everything is appended to one script in the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GenBLLayer
{
    /// <summary>
    /// Holds only static members; the private constructor keeps it from being instantiated.
    /// </summary>
    internal sealed class SqlGenerator
    {
        private SqlGenerator()
        {

        }

        /// <summary>
        /// The script that collects everything when createMultipleFiles is false.
        /// </summary>
        internal const string SingleFileName = "StoredProcedures.sql";
        /// <summary>
        /// The file of the user queries when createMultipleFiles is true.
        /// </summary>
        internal const string UserQueriesFileName = "UserQueries.sql";

        /// <summary>
        /// Lets grantLoginName into the database as a user of the same name; nothing is written
        /// when no login is given.
        /// </summary>
        internal static void CreateUserQueries(string databaseName, string grantLoginName, string path, bool createMultipleFiles)
        {
            if (grantLoginName == null || grantLoginName.Trim().Length == 0)
                return;
            string script = "USE " + Quote(databaseName) + "\nGO\n" +
                "CREATE USER " + Quote(grantLoginName) + " FOR LOGIN " + Quote(grantLoginName) + "\nGO\n\n";
            Write(createMultipleFiles ? UserQueriesFileName : SingleFileName, script, path, createMultipleFiles);
        }

        /// <summary>
        /// _Insert takes every column but the identity and row-guid ones, which the database fills
        /// and the class does not bind, and inserts all but the computed columns.
        /// </summary>
        internal static void CreateInsertStoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            List<string> parameters = new List<string>();
            List<string> columns = new List<string>();
            List<string> values = new List<string>();
            foreach (Column column in table.Columns)
            {
                if (column.IsIdentity || column.IsRowGuidCol)
                    continue;
                parameters.Add(Declare(column.Name, column));
                if (!column.IsComputed)
                {
                    columns.Add(Quote(column.Name));
                    values.Add("@" + column.Name);
                }
            }
            WriteProcedure(table, "_Insert", parameters,
                "INSERT INTO " + Quote(table.Name) + " (" + string.Join(", ", columns.ToArray()) + ")\n\tVALUES (" + string.Join(", ", values.ToArray()) + ")",
                grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _Update takes every column but Hidden, and @key_find before each key column; it sets
        /// the columns that can be written on the row found by the _find values.
        /// </summary>
        internal static void CreateUpdateStoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            if (table.PrimaryKeys.Count == 0)
                return;
            List<string> parameters = new List<string>();
            List<string> sets = new List<string>();
            foreach (Column column in table.Columns)
            {
                if (column.Name == "Hidden")
                    continue;
                if (table.PrimaryKeys.Contains(column))
                    parameters.Add(Declare(column.Name + "_find", column));
                parameters.Add(Declare(column.Name, column));
                if (!column.IsIdentity && !column.IsComputed)
                    sets.Add(Quote(column.Name) + " = @" + column.Name);
            }
            WriteProcedure(table, "_Update", parameters,
                "UPDATE " + Quote(table.Name) + " SET " + string.Join(", ", sets.ToArray()) + "\n\tWHERE " + KeyCondition(table, "_find"),
                grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _Update_Hidden takes the key columns and the table's last column, and sets that column.
        /// </summary>
        internal static void CreateUpdateHiddenStoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            if (table.PrimaryKeys.Count == 0)
                return;
            Column last = (Column)table.Columns[table.Columns.Count - 1];
            List<string> parameters = new List<string>();
            foreach (Column column in table.Columns)
                if (table.PrimaryKeys.Contains(column) || column == last)
                    parameters.Add(Declare(column.Name, column));
            WriteProcedure(table, "_Update_Hidden", parameters,
                "UPDATE " + Quote(table.Name) + " SET " + Quote(last.Name) + " = @" + last.Name + "\n\tWHERE " + KeyCondition(table, ""),
                grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _Update_List, for list tables only (PrVar.r_IsTableListCT), takes @STT and, per key
        /// column, @key_find and @key; it sets STT and the key on the row found by the _find values.
        /// </summary>
        internal static void CreateUpdateListStoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            if (table.PrimaryKeys.Count == 0 || !PrVar.r_IsTableListCT)
                return;
            List<string> parameters = new List<string>();
            List<string> sets = new List<string>();
            parameters.Add("@STT int");
            sets.Add("[STT] = @STT");
            foreach (Column column in table.Columns)
            {
                if (!table.PrimaryKeys.Contains(column))
                    continue;
                parameters.Add(Declare(column.Name + "_find", column));
                parameters.Add(Declare(column.Name, column));
                if (!column.IsIdentity && !column.IsComputed)
                    sets.Add(Quote(column.Name) + " = @" + column.Name);
            }
            WriteProcedure(table, "_Update_List", parameters,
                "UPDATE " + Quote(table.Name) + " SET " + string.Join(", ", sets.ToArray()) + "\n\tWHERE " + KeyCondition(table, "_find"),
                grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _Delete takes the key columns and deletes that row.
        /// </summary>
        internal static void CreateDeleteStoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            if (table.PrimaryKeys.Count == 0)
                return;
            WriteProcedure(table, "_Delete", KeyParameters(table),
                "DELETE FROM " + Quote(table.Name) + "\n\tWHERE " + KeyCondition(table, ""),
                grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _DeleteBy&lt;column&gt;, one per foreign-key column, deletes the rows with that value.
        /// </summary>
        internal static void CreateDeleteByStoredProcedures(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            foreach (Column column in ForeignKeyColumns(table))
                WriteProcedure(table, "_DeleteBy" + column.Name, new List<string> { Declare(column.Name, column) },
                    "DELETE FROM " + Quote(table.Name) + "\n\tWHERE " + Quote(column.Name) + " = @" + column.Name,
                    grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _SelectByID takes the key columns and selects that row.
        /// </summary>
        internal static void CreateSelectStoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            if (table.PrimaryKeys.Count == 0)
                return;
            WriteProcedure(table, "_SelectByID", KeyParameters(table),
                "SELECT * FROM " + Quote(table.Name) + "\n\tWHERE " + KeyCondition(table, ""),
                grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _SelectAll selects every row.
        /// </summary>
        internal static void CreateSelectAllStoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            WriteProcedure(table, "_SelectAll", new List<string>(), "SELECT * FROM " + Quote(table.Name),
                grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _SelectAll_Hidden, for tables with a Hidden column, takes @Hidden and selects the rows
        /// with that value.
        /// </summary>
        internal static void CreateSelectAllHiddenStoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            foreach (Column column in table.Columns)
                if (column.Name == "Hidden")
                    WriteProcedure(table, "_SelectAll_Hidden", new List<string> { "@Hidden bit" },
                        "SELECT * FROM " + Quote(table.Name) + "\n\tWHERE [Hidden] = @Hidden",
                        grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _SelectAll_Key selects the key columns of every row.
        /// </summary>
        internal static void CreateSelectAll_ID_StoredProcedure(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            if (table.PrimaryKeys.Count == 0)
                return;
            List<string> keys = new List<string>();
            foreach (Column column in table.PrimaryKeys)
                keys.Add(Quote(column.Name));
            WriteProcedure(table, "_SelectAll_Key", new List<string>(),
                "SELECT " + string.Join(", ", keys.ToArray()) + " FROM " + Quote(table.Name),
                grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        /// <summary>
        /// _SelectBy&lt;column&gt;, one per foreign-key column, selects the rows with that value.
        /// </summary>
        internal static void CreateSelectByStoredProcedures(Table table, string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            foreach (Column column in ForeignKeyColumns(table))
                WriteProcedure(table, "_SelectBy" + column.Name, new List<string> { Declare(column.Name, column) },
                    "SELECT * FROM " + Quote(table.Name) + "\n\tWHERE " + Quote(column.Name) + " = @" + column.Name,
                    grantLoginName, storedProcedurePrefix, path, createMultipleFiles, cutPrefix);
        }

        private static List<Column> ForeignKeyColumns(Table table)
        {
            List<Column> columns = new List<Column>();
            foreach (System.Collections.ArrayList group in table.ForeignKeys.Values)
                foreach (Column column in group)
                    columns.Add(column);
            return columns;
        }

        private static List<string> KeyParameters(Table table)
        {
            List<string> parameters = new List<string>();
            foreach (Column column in table.PrimaryKeys)
                parameters.Add(Declare(column.Name, column));
            return parameters;
        }

        /// <summary>
        /// "[A] = @A_find AND [B] = @B_find" for the key columns A and B with suffix _find.
        /// </summary>
        private static string KeyCondition(Table table, string suffix)
        {
            List<string> conditions = new List<string>();
            foreach (Column column in table.PrimaryKeys)
                conditions.Add(Quote(column.Name) + " = @" + column.Name + suffix);
            return string.Join(" AND ", conditions.ToArray());
        }

        /// <summary>
        /// A parameter declaration with the column's SQL type and its size: nvarchar(50),
        /// nvarchar(max), decimal(18,2), int.
        /// </summary>
        private static string Declare(string name, Column column)
        {
            string type = column.Type;
            switch (type)
            {
                case "char":
                case "varchar":
                case "nchar":
                case "nvarchar":
                case "binary":
                case "varbinary":
                    type += "(" + (column.Length == "-1" ? "max" : column.Length) + ")";
                    break;
                case "decimal":
                case "numeric":
                    type += "(" + column.Precision + "," + column.Scale + ")";
                    break;
            }
            return "@" + name + " " + type;
        }

        private static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static void WriteProcedure(Table table, string suffix, List<string> parameters, string body,
            string grantLoginName, string storedProcedurePrefix, string path, bool createMultipleFiles, int cutPrefix)
        {
            string name = storedProcedurePrefix + table.Name.Substring(cutPrefix) + suffix;
            string procedure = "[dbo]." + Quote(name);
            string script = "IF OBJECT_ID(N'" + procedure.Replace("'", "''") + "', N'P') IS NOT NULL\n" +
                "\tDROP PROCEDURE " + procedure + "\nGO\n" +
                "CREATE PROCEDURE " + procedure + "\n" +
                (parameters.Count > 0 ? "\t" + string.Join(",\n\t", parameters.ToArray()) + "\n" : "") +
                "AS\n\t" + body + "\nGO\n";
            if (grantLoginName != null && grantLoginName.Trim().Length > 0)
                script += "GRANT EXECUTE ON " + procedure + " TO " + Quote(grantLoginName) + "\nGO\n";
            Write(createMultipleFiles ? name + ".sql" : SingleFileName, script + "\n", path, createMultipleFiles);
        }

        /// <summary>
        /// A file of its own is replaced; the single script is appended to.
        /// </summary>
        private static void Write(string fileName, string script, string path, bool createMultipleFiles)
        {
            StreamWriter streamWriter = new StreamWriter(path + fileName, !createMultipleFiles);
            streamWriter.Write(script);
            streamWriter.Flush();
            streamWriter.Close();
        }
    }
}
