/*
 * Stand-in for Microsoft SQL Server, serving only what GenBLLayer calls. Computes result sets from a
 * loaded schema: SELECTs over INFORMATION_SCHEMA.TABLES and INFORMATION_SCHEMA.COLUMNS (an inner
 * join of the two, equality conditions joined by AND with parameters or literals, ORDER BY one
 * column, and the COL_LENGTH, COLUMNPROPERTY and sys.extended_properties expressions the metadata
 * queries use), and the catalog procedures sp_pkeys and sp_fkeys. Anything else is refused with a
 * SqlError, never answered with made-up rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServerStandIn
{
    /// <summary>
    /// An error that goes back to the client as a TDS ERROR token.
    /// </summary>
    public sealed class SqlError : Exception
    {
        public readonly int Number;
        public readonly byte Class;

        public SqlError(int number, byte severity, string message) : base(message)
        {
            Number = number;
            Class = severity;
        }

        public static SqlError NotServed(string what)
        {
            return new SqlError(102, 15, "The SQL Server stand-in does not serve " + what + ".");
        }
    }

    /// <summary>
    /// A result set: column names, whether each holds int (else nvarchar), and rows of int?/string.
    /// </summary>
    public sealed class ResultSet
    {
        public List<string> Names = new List<string>();
        public List<bool> IsInt = new List<bool>();
        public List<object[]> Rows = new List<object[]>();

        public void Add(string name, bool isInt)
        {
            Names.Add(name);
            IsInt.Add(isInt);
        }
    }

    public static class Query
    {
        /// <summary>
        /// Runs a procedure called by name, with its named parameters.
        /// </summary>
        public static ResultSet Procedure(Database database, string name, Dictionary<string, object> parameters)
        {
            switch (name.ToLowerInvariant().Replace("[", "").Replace("]", "").Replace("dbo.", ""))
            {
                case "sp_pkeys": return PrimaryKeys(database, parameters);
                case "sp_fkeys": return ForeignKeys(database, parameters);
                default: throw new SqlError(2812, 16, "Could not find stored procedure '" + name + "'.");
            }
        }

        private static string Argument(Dictionary<string, object> parameters, string name, bool required)
        {
            object value;
            if (parameters.TryGetValue(name, out value) && value != null)
                return value.ToString();
            if (required)
                throw new SqlError(201, 16, "Procedure or function expects parameter '" + name + "', which was not supplied.");
            return null;
        }

        private static void CheckOnly(Dictionary<string, object> parameters, params string[] known)
        {
            foreach (string name in parameters.Keys)
                if (!known.Contains(name, StringComparer.OrdinalIgnoreCase))
                    throw new SqlError(8145, 16, name + " is not a parameter the stand-in serves for this procedure.");
        }

        /// <summary>
        /// sp_pkeys @table_name: the key columns of the table in key order.
        /// </summary>
        private static ResultSet PrimaryKeys(Database database, Dictionary<string, object> parameters)
        {
            CheckOnly(parameters, "@table_name", "@table_owner", "@table_qualifier");
            ResultSet result = new ResultSet();
            foreach (string name in new[] { "TABLE_QUALIFIER", "TABLE_OWNER", "TABLE_NAME", "COLUMN_NAME", "KEY_SEQ", "PK_NAME" })
                result.Add(name, name == "KEY_SEQ");
            TableDef table = database.Table(Argument(parameters, "@table_name", true));
            if (table == null || table.PrimaryKey == null || !Owner(parameters, database))
                return result;
            int sequence = 0;
            foreach (string column in table.PrimaryKey.Columns)
                result.Rows.Add(new object[] { database.Name, "dbo", table.Name, table.Column(column).Name, ++sequence, table.PrimaryKey.Name });
            return result;
        }

        private static bool Owner(Dictionary<string, object> parameters, Database database)
        {
            string owner = Argument(parameters, "@table_owner", false) ?? Argument(parameters, "@fktable_owner", false);
            string qualifier = Argument(parameters, "@table_qualifier", false) ?? Argument(parameters, "@fktable_qualifier", false);
            return (owner == null || owner.Equals("dbo", StringComparison.OrdinalIgnoreCase)) &&
                (qualifier == null || qualifier.Equals(database.Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// sp_fkeys @fktable_name: one row per referencing column of each foreign key of the table.
        /// </summary>
        private static ResultSet ForeignKeys(Database database, Dictionary<string, object> parameters)
        {
            // In this stub only the @fktable_ parameters are accepted and @fktable_name is
            // required, so a call by @pktable_name is refused with error 8145. SQL Server's
            // sp_fkeys also takes the referenced table's name, owner and qualifier and needs only
            // one of the two table names.
            CheckOnly(parameters, "@fktable_name", "@fktable_owner", "@fktable_qualifier");
            ResultSet result = new ResultSet();
            foreach (string name in new[] { "PKTABLE_QUALIFIER", "PKTABLE_OWNER", "PKTABLE_NAME", "PKCOLUMN_NAME", "FKTABLE_QUALIFIER",
                "FKTABLE_OWNER", "FKTABLE_NAME", "FKCOLUMN_NAME", "KEY_SEQ", "UPDATE_RULE", "DELETE_RULE", "FK_NAME", "PK_NAME", "DEFERRABILITY" })
                result.Add(name, name == "KEY_SEQ" || name.EndsWith("_RULE") || name == "DEFERRABILITY");
            TableDef table = database.Table(Argument(parameters, "@fktable_name", true));
            if (table == null || !Owner(parameters, database))
                return result;
            foreach (KeyDef key in table.ForeignKeys)
            {
                TableDef referenced = database.Table(key.ReferencedTable);
                List<string> referencedColumns = key.ReferencedColumns.Count > 0 ? key.ReferencedColumns
                    : referenced.PrimaryKey != null ? referenced.PrimaryKey.Columns : new List<string>();
                // UPDATE_RULE and DELETE_RULE are both fixed at 1 here, whatever the script
                // declares for the key. SQL Server reports each foreign key's own update and
                // delete rule.
                for (int i = 0; i < key.Columns.Count; i++)
                    result.Rows.Add(new object[] {
                        database.Name, "dbo", referenced.Name, i < referencedColumns.Count ? referencedColumns[i] : null,
                        database.Name, "dbo", table.Name, table.Column(key.Columns[i]).Name, i + 1, 1, 1, key.Name,
                        referenced.PrimaryKey != null ? referenced.PrimaryKey.Name : null, 7 });
            }
            return result;
        }

        /// <summary>
        /// Runs one SELECT statement with the given @parameters.
        /// </summary>
        public static ResultSet Select(Database database, string sql, Dictionary<string, object> parameters)
        {
            List<Token> tokens;
            try { tokens = Token.Split(sql.Trim().TrimEnd(';')); }
            catch (FormatException e) { throw new SqlError(105, 15, e.Message); }
            if (tokens.Count == 0 || !tokens[0].Is("SELECT"))
                throw SqlError.NotServed("this statement");
            int from = TopLevel(tokens, 1, "FROM");
            if (from < 0) throw SqlError.NotServed("a SELECT without FROM");
            int where = TopLevel(tokens, from, "WHERE");
            int order = TopLevel(tokens, from, "ORDER");
            int fromEnd = where >= 0 ? where : order >= 0 ? order : tokens.Count;

            List<Dictionary<string, Field>> rows = Sources(database, tokens.GetRange(from + 1, fromEnd - from - 1), parameters);
            if (where >= 0)
            {
                List<Token> condition = tokens.GetRange(where + 1, (order >= 0 ? order : tokens.Count) - where - 1);
                rows = rows.Where(row => Matches(row, condition, parameters)).ToList();
            }
            if (order >= 0)
            {
                List<Token> key = tokens.GetRange(order + 1, tokens.Count - order - 1);
                if (key.Count == 0 || !key[0].Is("BY")) throw new SqlError(102, 15, "Incorrect syntax near 'ORDER'.");
                bool descending = key[key.Count - 1].Is("DESC");
                List<Token> reference = key.GetRange(1, key.Count - 1 - (descending || key[key.Count - 1].Is("ASC") ? 1 : 0));
                IComparer<object> comparer = Comparer<object>.Create(Compare);
                rows = (descending ? rows.OrderByDescending(row => Resolve(row, reference).Value, comparer)
                    : rows.OrderBy(row => Resolve(row, reference).Value, comparer)).ToList();
            }

            ResultSet result = new ResultSet();
            List<Func<Dictionary<string, Field>, object>> values = new List<Func<Dictionary<string, Field>, object>>();
            foreach (List<Token> item in SplitTopLevel(tokens.GetRange(1, from - 1), ","))
            {
                string name;
                List<Token> expression = item;
                if (item.Count > 1 && item[item.Count - 1].IsName && (item[item.Count - 2].Is("AS") || item[item.Count - 2].Is(")")))
                {
                    name = item[item.Count - 1].Text;
                    expression = item.GetRange(0, item.Count - (item[item.Count - 2].Is("AS") ? 2 : 1));
                }
                else
                    name = item[item.Count - 1].Text;
                bool isInt;
                values.Add(Expression(expression, rows, out isInt));
                result.Add(name, isInt);
            }
            foreach (Dictionary<string, Field> row in rows)
                result.Rows.Add(values.Select(value => value(row)).ToArray());
            return result;
        }

        /// <summary>
        /// A value of a row, with the table (and column) of the schema it describes.
        /// </summary>
        private sealed class Field
        {
            public object Value;
            public bool IsInt;
            public TableDef Table;
            public ColumnDef Column;
        }

        private static int Compare(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a is int && b is int) return ((int)a).CompareTo((int)b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        private static int TopLevel(List<Token> tokens, int start, string word)
        {
            int depth = 0;
            for (int i = start; i < tokens.Count; i++)
            {
                if (tokens[i].Is("(")) depth++;
                else if (tokens[i].Is(")")) depth--;
                else if (depth == 0 && tokens[i].Is(word)) return i;
            }
            return -1;
        }

        private static List<List<Token>> SplitTopLevel(List<Token> tokens, string separator)
        {
            List<List<Token>> parts = new List<List<Token>> { new List<Token>() };
            int depth = 0;
            foreach (Token token in tokens)
            {
                if (token.Is("(")) depth++;
                else if (token.Is(")")) depth--;
                if (depth == 0 && token.Is(separator)) parts.Add(new List<Token>());
                else parts[parts.Count - 1].Add(token);
            }
            if (parts.Any(part => part.Count == 0)) throw new SqlError(102, 15, "Incorrect syntax near '" + separator + "'.");
            return parts;
        }

        /// <summary>
        /// FROM INFORMATION_SCHEMA.view [AS] alias [[INNER] JOIN INFORMATION_SCHEMA.view [AS] alias
        /// ON condition]: the rows, each a map from "alias.FIELD" to its value.
        /// </summary>
        private static List<Dictionary<string, Field>> Sources(Database database, List<Token> tokens, Dictionary<string, object> parameters)
        {
            int join = TopLevel(tokens, 0, "JOIN");
            List<Token> first = tokens.GetRange(0, join < 0 ? tokens.Count : join);
            if (first.Count > 0 && first[first.Count - 1].Is("INNER")) first.RemoveAt(first.Count - 1);
            List<Dictionary<string, Field>> rows = View(database, first);
            if (join < 0) return rows;
            int on = TopLevel(tokens, join, "ON");
            if (on < 0) throw new SqlError(102, 15, "Incorrect syntax near 'JOIN'.");
            List<Dictionary<string, Field>> right = View(database, tokens.GetRange(join + 1, on - join - 1));
            List<Token> condition = tokens.GetRange(on + 1, tokens.Count - on - 1);
            List<Dictionary<string, Field>> joined = new List<Dictionary<string, Field>>();
            foreach (Dictionary<string, Field> left in rows)
                foreach (Dictionary<string, Field> other in right)
                {
                    Dictionary<string, Field> row = new Dictionary<string, Field>(left, StringComparer.OrdinalIgnoreCase);
                    foreach (KeyValuePair<string, Field> field in other) row[field.Key] = field.Value;
                    if (Matches(row, condition, parameters)) joined.Add(row);
                }
            return joined;
        }

        private static List<Dictionary<string, Field>> View(Database database, List<Token> tokens)
        {
            if (tokens.Count < 3 || !tokens[0].Is("INFORMATION_SCHEMA") || !tokens[1].Is("."))
                throw SqlError.NotServed("rows from " + string.Join(" ", tokens.Select(t => t.Text)));
            string view = tokens[2].Text.ToUpperInvariant();
            int aliasAt = tokens.Count > 3 && tokens[3].Is("AS") ? 4 : 3;
            string alias = tokens.Count > aliasAt ? tokens[aliasAt].Text : view;
            if (tokens.Count > aliasAt + 1) throw SqlError.NotServed("the FROM clause near '" + tokens[aliasAt + 1].Text + "'");
            List<Dictionary<string, Field>> rows = new List<Dictionary<string, Field>>();
            foreach (TableDef table in database.Tables)
            {
                if (view == "TABLES")
                {
                    Dictionary<string, Field> row = new Dictionary<string, Field>(StringComparer.OrdinalIgnoreCase);
                    Put(row, alias, table, null, "TABLE_CATALOG", database.Name);
                    Put(row, alias, table, null, "TABLE_SCHEMA", "dbo");
                    Put(row, alias, table, null, "TABLE_NAME", table.Name);
                    Put(row, alias, table, null, "TABLE_TYPE", "BASE TABLE");
                    rows.Add(row);
                }
                else if (view == "COLUMNS")
                    foreach (ColumnDef column in table.Columns)
                    {
                        Dictionary<string, Field> row = new Dictionary<string, Field>(StringComparer.OrdinalIgnoreCase);
                        Put(row, alias, table, column, "TABLE_CATALOG", database.Name);
                        Put(row, alias, table, column, "TABLE_SCHEMA", "dbo");
                        Put(row, alias, table, column, "TABLE_NAME", table.Name);
                        Put(row, alias, table, column, "COLUMN_NAME", column.Name);
                        Put(row, alias, table, column, "ORDINAL_POSITION", column.Ordinal);
                        Put(row, alias, table, column, "IS_NULLABLE", column.Nullable ? "YES" : "NO");
                        Put(row, alias, table, column, "DATA_TYPE", column.Type);
                        Put(row, alias, table, column, "CHARACTER_MAXIMUM_LENGTH", Types.MaximumLength(column));
                        Put(row, alias, table, column, "NUMERIC_PRECISION", Types.Precision(column));
                        Put(row, alias, table, column, "NUMERIC_SCALE", Types.Scale(column));
                        rows.Add(row);
                    }
                else
                    throw new SqlError(208, 16, "Invalid object name 'INFORMATION_SCHEMA." + tokens[2].Text + "'.");
            }
            return rows;
        }

        private static readonly string[] IntFields = { "ORDINAL_POSITION", "CHARACTER_MAXIMUM_LENGTH", "NUMERIC_PRECISION", "NUMERIC_SCALE" };

        private static void Put(Dictionary<string, Field> row, string alias, TableDef table, ColumnDef column, string name, object value)
        {
            row[alias + "." + name] = new Field { Value = value, IsInt = IntFields.Contains(name), Table = table, Column = column };
        }

        /// <summary>
        /// The field that a reference such as c.TABLE_NAME or TABLE_NAME names in the row.
        /// </summary>
        private static Field Resolve(Dictionary<string, Field> row, List<Token> reference)
        {
            Field field;
            if (reference.Count == 3 && reference[1].Is(".") && row.TryGetValue(reference[0].Text + "." + reference[2].Text, out field))
                return field;
            if (reference.Count == 1 && reference[0].IsName)
            {
                List<string> keys = row.Keys.Where(key => key.EndsWith("." + reference[0].Text, StringComparison.OrdinalIgnoreCase)).ToList();
                if (keys.Count == 1) return row[keys[0]];
                if (keys.Count > 1) throw new SqlError(209, 16, "Ambiguous column name '" + reference[0].Text + "'.");
            }
            throw new SqlError(207, 16, "Invalid column name '" + string.Join("", reference.Select(t => t.Text)) + "'.");
        }

        /// <summary>
        /// A condition of equalities joined by AND: field = field, field = @parameter or
        /// field = 'literal' (or a number).
        /// </summary>
        private static bool Matches(Dictionary<string, Field> row, List<Token> condition, Dictionary<string, object> parameters)
        {
            foreach (List<Token> term in SplitTopLevel(condition, "AND"))
            {
                int equals = term.FindIndex(t => t.Is("="));
                if (equals <= 0 || equals == term.Count - 1) throw SqlError.NotServed("the condition " + string.Join(" ", term.Select(t => t.Text)));
                // Compare treats two nulls as equal, so here a null compared with a null keeps the
                // row. SQL Server, with ANSI_NULLS on, treats any equality involving NULL as
                // unknown and drops the row.
                if (Compare(Operand(row, term.GetRange(0, equals), parameters), Operand(row, term.GetRange(equals + 1, term.Count - equals - 1), parameters)) != 0)
                    return false;
            }
            return true;
        }

        private static object Operand(Dictionary<string, Field> row, List<Token> operand, Dictionary<string, object> parameters)
        {
            if (operand.Count == 1 && operand[0].Kind == Token.Kinds.Variable)
            {
                object value;
                if (!parameters.TryGetValue(operand[0].Text, out value))
                    throw new SqlError(137, 15, "Must declare the scalar variable \"" + operand[0].Text + "\".");
                return value;
            }
            if (operand.Count == 1 && operand[0].Kind == Token.Kinds.String) return operand[0].Text;
            if (operand.Count == 1 && operand[0].Kind == Token.Kinds.Number) return int.Parse(operand[0].Text);
            return Resolve(row, operand).Value;
        }

        /// <summary>
        /// What one item of the select list gives for a row: a field, or one of the metadata
        /// expressions GenBLLayer uses, computed from the schema of the row's column or table.
        /// </summary>
        private static Func<Dictionary<string, Field>, object> Expression(List<Token> expression, List<Dictionary<string, Field>> rows, out bool isInt)
        {
            string text = string.Join(" ", expression.Select(t => t.Text));
            Token[] strings = expression.Where(t => t.Kind == Token.Kinds.String).ToArray();
            string property = strings.Length > 0 ? strings[strings.Length - 1].Text : null;
            isInt = true;
            if (expression.All(t => t.IsName || t.Is(".")))
            {
                if (rows.Count > 0) isInt = Resolve(rows[0], expression).IsInt;
                else isInt = IntFields.Contains(expression[expression.Count - 1].Text.ToUpperInvariant());
                return row => Resolve(row, expression).Value;
            }
            Func<Dictionary<string, Field>, Field> subject = row => Subject(row, expression);
            if (expression[0].Is("COL_LENGTH"))
                return row => Types.ByteLength(Column(subject(row), text));
            if (expression[0].Is("COLUMNPROPERTY"))
            {
                switch (property)
                {
                    case "IsIdentity": return row => Column(subject(row), text).Identity ? 1 : 0;
                    case "IsRowGuidCol": return row => Column(subject(row), text).RowGuid ? 1 : 0;
                    case "IsComputed": return row => Column(subject(row), text).Computed ? 1 : 0;
                    case "ColumnId": return row => Column(subject(row), text).Ordinal;
                }
            }
            else if (expression[0].Is("(") && expression.Any(t => t.Is("extended_properties")) && property == "ProgrammaticAlias")
            {
                isInt = false;
                if (expression.Any(t => t.Is("COLUMNPROPERTY")))
                    return row => Column(subject(row), text).Alias;
                return row => subject(row).Table.Alias;
            }
            throw SqlError.NotServed("the expression " + text);
        }

        /// <summary>
        /// The field of the first alias.FIELD reference inside an expression that names a field of
        /// the row: the row whose schema the expression describes.
        /// </summary>
        private static Field Subject(Dictionary<string, Field> row, List<Token> expression)
        {
            Field field;
            for (int i = 0; i + 2 < expression.Count; i++)
                if (expression[i + 1].Is(".") && row.TryGetValue(expression[i].Text + "." + expression[i + 2].Text, out field))
                    return field;
            throw SqlError.NotServed("the expression " + string.Join(" ", expression.Select(t => t.Text)));
        }

        private static ColumnDef Column(Field field, string text)
        {
            if (field.Column == null) throw SqlError.NotServed("the expression " + text + " on a table");
            return field.Column;
        }
    }

    /// <summary>
    /// Sizes of SQL Server's types as INFORMATION_SCHEMA and COL_LENGTH give them.
    /// </summary>
    internal static class Types
    {
        public static object MaximumLength(ColumnDef column)
        {
            switch (column.Type)
            {
                case "char": case "varchar": case "nchar": case "nvarchar": case "binary": case "varbinary":
                    return column.Length ?? 1;
                case "text": case "image": return int.MaxValue;
                case "ntext": return int.MaxValue / 2;
                case "xml": return -1;
                default: return null;
            }
        }

        public static object Precision(ColumnDef column)
        {
            switch (column.Type)
            {
                case "tinyint": return 3;
                case "smallint": return 5;
                case "int": return 10;
                case "bigint": return 19;
                case "decimal": case "numeric": return column.Precision ?? 18;
                case "money": return 19;
                case "smallmoney": return 10;
                case "float": return column.Precision.HasValue && column.Precision <= 24 ? 24 : 53;
                case "real": return 24;
                default: return null;
            }
        }

        public static object Scale(ColumnDef column)
        {
            switch (column.Type)
            {
                case "tinyint": case "smallint": case "int": case "bigint": return 0;
                case "decimal": case "numeric": return column.Scale ?? 0;
                case "money": case "smallmoney": return 4;
                default: return null;
            }
        }

        public static object ByteLength(ColumnDef column)
        {
            switch (column.Type)
            {
                case "char": case "varchar": case "binary": case "varbinary": return column.Length ?? 1;
                case "nchar": case "nvarchar": return column.Length == -1 ? -1 : 2 * (column.Length ?? 1);
                case "text": case "ntext": case "image": return 16;
                case "xml": return -1;
                case "tinyint": case "bit": return 1;
                case "smallint": return 2;
                case "int": case "real": case "smallmoney": case "smalldatetime": return 4;
                // In this stub datetime2 always gives 8, time 5 and datetimeoffset 10, whatever
                // fractional precision the column declares. SQL Server gives smaller sizes for
                // lower precisions, for example 6 for datetime2(0).
                case "bigint": case "money": case "datetime": case "timestamp": case "rowversion": case "datetime2": return 8;
                case "float": return column.Precision.HasValue && column.Precision <= 24 ? 4 : 8;
                case "decimal": case "numeric":
                    int precision = column.Precision ?? 18;
                    return precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;
                case "date": return 3;
                case "time": return 5;
                case "datetimeoffset": return 10;
                case "uniqueidentifier": return 16;
                case "sql_variant": return 8016;
                default: return null;
            }
        }
    }
}
