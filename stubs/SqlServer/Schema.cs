/*
 * Stand-in for Microsoft SQL Server, serving only what GenBLLayer calls: the schema of one database,
 * read from a T-SQL script. Only the DDL a schema needs is read: CREATE TABLE (column types and
 * sizes, NULL, IDENTITY, ROWGUIDCOL, DEFAULT, computed columns, PRIMARY KEY, REFERENCES, table
 * PRIMARY KEY and FOREIGN KEY constraints), EXEC sp_addextendedproperty, SET, USE, GO and ';'.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Builds an in-memory schema from a T-SQL script: Database.Load reads the file, Token.Split
    /// turns the text into tokens that carry line numbers, and ScriptReader walks them statement by
    /// statement, filling TableDef, ColumnDef and KeyDef objects and checking foreign key targets
    /// only after the whole script is read.
    /// </summary>
    public sealed class ColumnDef
    {
        public string Name, Type, Alias;
        public int? Length, Precision, Scale;
        public bool Nullable = true, Identity, RowGuid, Computed;
        public int Ordinal;
    }

    public sealed class KeyDef
    {
        public string Name, ReferencedTable;
        public List<string> Columns = new List<string>();
        public List<string> ReferencedColumns = new List<string>();
    }

    public sealed class TableDef
    {
        public string Name, Alias;
        public List<ColumnDef> Columns = new List<ColumnDef>();
        public KeyDef PrimaryKey;
        public List<KeyDef> ForeignKeys = new List<KeyDef>();

        public ColumnDef Column(string name)
        {
            return Columns.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public sealed class Database
    {
        public string Name;
        public List<TableDef> Tables = new List<TableDef>();

        public TableDef Table(string name)
        {
            return Tables.Find(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The database named after the script's file: QuanLy.sql serves database QuanLy.
        /// </summary>
        public static Database Load(string scriptPath)
        {
            Database database = new Database();
            // A USE statement in the script is read and ignored, so it never changes this name,
            // whereas in SQL Server USE switches the current database.
            database.Name = Path.GetFileNameWithoutExtension(scriptPath);
            new ScriptReader(database, Token.Split(File.ReadAllText(scriptPath))).Read();
            return database;
        }
    }

    /// <summary>
    /// One word of T-SQL: an identifier (plain, [bracketed] or "quoted"), a number, a string
    /// literal, a @variable or a punctuation mark.
    /// </summary>
    public sealed class Token
    {
        public enum Kinds { Word, Quoted, Number, String, Variable, Symbol }
        public Kinds Kind;
        public string Text;
        public int Line;

        public bool Is(string word)
        {
            return (Kind == Kinds.Word || Kind == Kinds.Symbol) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsName { get { return Kind == Kinds.Word || Kind == Kinds.Quoted; } }

        public override string ToString() { return Text; }

        public static List<Token> Split(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0, line = 1;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\n') { line++; i++; continue; }
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? sql.Length : end + 2;
                    line += Count(sql, i, end, '\n');
                    i = end;
                    continue;
                }
                Token token = new Token { Line = line };
                int start = i;
                if ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'')
                {
                    i++;
                    c = '\'';
                }
                if (c == '\'' || c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : c;
                    StringBuilder text = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= sql.Length) throw new FormatException("Unclosed " + c + " from line " + line + ".");
                        if (sql[i] == close)
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == close) { text.Append(close); i += 2; continue; }
                            i++;
                            break;
                        }
                        text.Append(sql[i++]);
                    }
                    token.Kind = c == '\'' ? Kinds.String : Kinds.Quoted;
                    token.Text = text.ToString();
                    line += Count(sql, start, i, '\n');
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    token.Text = sql.Substring(start, i - start);
                    token.Kind = c == '@' ? Kinds.Variable : Kinds.Word;
                }
                else if (char.IsDigit(c))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    token.Text = sql.Substring(start, i - start);
                    token.Kind = Kinds.Number;
                }
                else
                {
                    i++;
                    token.Text = c.ToString();
                    token.Kind = Kinds.Symbol;
                }
                tokens.Add(token);
            }
            return tokens;
        }

        private static int Count(string text, int from, int to, char c)
        {
            int n = 0;
            for (int i = from; i < to; i++) if (text[i] == c) n++;
            return n;
        }
    }

    /// <summary>
    /// Reads the statements of a schema script into a Database.
    /// </summary>
    internal sealed class ScriptReader
    {
        private readonly Database database;
        private readonly List<Token> tokens;
        private int position;

        public ScriptReader(Database database, List<Token> tokens)
        {
            this.database = database;
            this.tokens = tokens;
        }

        private Token Peek { get { return position < tokens.Count ? tokens[position] : null; } }

        private bool PeekIs(string word) { return Peek != null && Peek.Is(word); }

        private Token Next()
        {
            if (position >= tokens.Count) throw Error("Unexpected end of script.");
            return tokens[position++];
        }

        private bool Accept(string word)
        {
            if (!PeekIs(word)) return false;
            position++;
            return true;
        }

        private void Expect(string word)
        {
            if (!Accept(word)) throw Error("Expected " + word + ".");
        }

        private FormatException Error(string message)
        {
            Token at = Peek ?? (tokens.Count > 0 ? tokens[tokens.Count - 1] : null);
            return new FormatException(database.Name + ".sql" + (at != null ? ", line " + at.Line + " near '" + at.Text + "'" : "") + ": " + message);
        }

        private string Name()
        {
            Token token = Next();
            if (!token.IsName) { position--; throw Error("Expected a name."); }
            return token.Text;
        }

        /// <summary>
        /// A name that may be qualified (dbo.tbX, [dbo].[tbX]); its last part.
        /// </summary>
        private string QualifiedName()
        {
            string name = Name();
            while (Accept(".")) name = Name();
            return name;
        }

        private List<string> NameList()
        {
            List<string> names = new List<string>();
            Expect("(");
            do
            {
                names.Add(Name());
                if (!Accept("ASC")) Accept("DESC");
            } while (Accept(","));
            Expect(")");
            return names;
        }

        /// <summary>
        /// Skips one expression: a parenthesised group, or a literal or function call.
        /// </summary>
        private void SkipExpression()
        {
            if (PeekIs("-") || PeekIs("+")) Next();
            if (!PeekIs("("))
            {
                Next();
                if (!PeekIs("(")) return;
            }
            int depth = 0;
            do
            {
                Token token = Next();
                if (token.Is("(")) depth++;
                else if (token.Is(")")) depth--;
            } while (depth > 0);
        }

        public void Read()
        {
            while (Peek != null)
            {
                if (Accept("GO") || Accept(";")) continue;
                if (Accept("CREATE"))
                {
                    Expect("TABLE");
                    CreateTable();
                }
                else if (Accept("EXEC") || Accept("EXECUTE"))
                    ExtendedProperty();
                else if (Accept("SET"))
                {
                    // The option and its value are read and dropped, so no SET changes how later
                    // statements are read, unlike SQL Server; with QUOTED_IDENTIFIER OFF it would
                    // read double-quoted text as strings, which the tokenizer here always takes as
                    // names.
                    Name();
                    Next();
                }
                else if (Accept("USE"))
                    Name();
                else
                    throw Error("The stand-in reads CREATE TABLE, EXEC sp_addextendedproperty, SET, USE and GO only.");
            }
            // Foreign keys are checked against the table list only after the whole script, so a
            // table may reference one created later; SQL Server rejects a REFERENCES to a table
            // that does not exist yet when the CREATE TABLE runs.
            foreach (TableDef table in database.Tables)
                foreach (KeyDef key in table.ForeignKeys)
                    if (database.Table(key.ReferencedTable) == null)
                        throw new FormatException(database.Name + ".sql: " + key.Name + " references the unknown table " + key.ReferencedTable + ".");
        }

        private void CreateTable()
        {
            TableDef table = new TableDef { Name = QualifiedName() };
            if (database.Table(table.Name) != null) throw Error("There is already a table named " + table.Name + ".");
            Expect("(");
            do
            {
                if (PeekIs("CONSTRAINT") || PeekIs("PRIMARY") || PeekIs("FOREIGN") || PeekIs("UNIQUE") || PeekIs("CHECK"))
                    TableConstraint(table);
                else
                    ColumnDefinition(table);
            } while (Accept(","));
            Expect(")");
            while (Accept("ON") || Accept("TEXTIMAGE_ON")) Name();
            database.Tables.Add(table);
        }

        private void ColumnDefinition(TableDef table)
        {
            ColumnDef column = new ColumnDef { Name = Name(), Ordinal = table.Columns.Count + 1 };
            if (table.Column(column.Name) != null) throw Error("Column " + column.Name + " is named twice.");
            table.Columns.Add(column);
            if (Accept("AS"))
            {
                // The type of a computed column follows from its expression, which the stand-in
                // does not evaluate.
                column.Type = "sql_variant";
                column.Computed = true;
                SkipExpression();
                Accept("PERSISTED");
                return;
            }
            column.Type = QualifiedName().ToLowerInvariant();
            if (Accept("("))
            {
                if (Accept("MAX"))
                    column.Length = -1;
                else
                {
                    int first = int.Parse(Next().Text);
                    if (Accept(","))
                    {
                        column.Precision = first;
                        column.Scale = int.Parse(Next().Text);
                    }
                    else if (column.Type == "decimal" || column.Type == "numeric" || column.Type == "float")
                        column.Precision = first;
                    else if (column.Type == "datetime2" || column.Type == "time" || column.Type == "datetimeoffset")
                        column.Scale = first;
                    else
                        column.Length = first;
                }
                Expect(")");
            }
            string constraintName = null;
            // DEFAULT, CHECK, COLLATE and UNIQUE options and the IDENTITY seed and increment are
            // read and dropped, where SQL Server keeps each of them in its catalog.
            while (Peek != null && !PeekIs(",") && !PeekIs(")"))
            {
                if (Accept("NULL")) column.Nullable = true;
                else if (Accept("NOT")) { Expect("NULL"); column.Nullable = false; }
                else if (Accept("IDENTITY"))
                {
                    column.Identity = true;
                    column.Nullable = false;
                    if (PeekIs("(")) SkipExpression();
                }
                else if (Accept("ROWGUIDCOL")) column.RowGuid = true;
                else if (Accept("DEFAULT")) SkipExpression();
                else if (Accept("COLLATE")) Name();
                else if (Accept("CHECK")) SkipExpression();
                else if (Accept("CONSTRAINT")) { constraintName = Name(); continue; }
                else if (Accept("PRIMARY"))
                {
                    Expect("KEY");
                    if (!Accept("CLUSTERED")) Accept("NONCLUSTERED");
                    SetPrimaryKey(table, constraintName, new List<string> { column.Name });
                    column.Nullable = false;
                }
                else if (Accept("UNIQUE")) { if (!Accept("CLUSTERED")) Accept("NONCLUSTERED"); }
                else if (Accept("FOREIGN")) { Expect("KEY"); continue; }
                else if (Accept("REFERENCES"))
                    References(table, constraintName, new List<string> { column.Name });
                else
                    throw Error("Unknown column option.");
                constraintName = null;
            }
        }

        private void TableConstraint(TableDef table)
        {
            string name = Accept("CONSTRAINT") ? Name() : null;
            if (Accept("PRIMARY"))
            {
                Expect("KEY");
                if (!Accept("CLUSTERED")) Accept("NONCLUSTERED");
                // Columns of a table-level PRIMARY KEY keep the nullability their definitions
                // gave, unlike SQL Server, which makes every primary key column NOT NULL.
                SetPrimaryKey(table, name, NameList());
            }
            else if (Accept("FOREIGN"))
            {
                Expect("KEY");
                List<string> columns = NameList();
                Expect("REFERENCES");
                References(table, name, columns);
            }
            else if (Accept("UNIQUE"))
            {
                if (!Accept("CLUSTERED")) Accept("NONCLUSTERED");
                NameList();
            }
            else if (Accept("CHECK"))
                SkipExpression();
            else
                throw Error("Unknown table constraint.");
            if (Accept("WITH")) SkipExpression();
            if (Accept("ON")) Name();
        }

        private void SetPrimaryKey(TableDef table, string name, List<string> columns)
        {
            if (table.PrimaryKey != null) throw Error("Table " + table.Name + " has a primary key already.");
            foreach (string column in columns)
                if (table.Column(column) == null) throw Error("The key names the unknown column " + column + ".");
            table.PrimaryKey = new KeyDef { Name = name ?? GeneratedName("PK", table.Name, null), Columns = columns };
        }

        private void References(TableDef table, string name, List<string> columns)
        {
            foreach (string column in columns)
                if (table.Column(column) == null) throw Error("The foreign key names the unknown column " + column + ".");
            KeyDef key = new KeyDef
            {
                Name = name ?? GeneratedName("FK", table.Name, columns[0]),
                Columns = columns,
                ReferencedTable = QualifiedName()
            };
            // With no column list, ReferencedColumns stays empty, where SQL Server takes the
            // referenced table's primary key; whether the referenced columns exist, match in count
            // or form a primary or unique key is not checked here, though SQL Server checks it.
            if (PeekIs("(")) key.ReferencedColumns = NameList();
            while (Accept("ON"))
            {
                Next();
                if (Accept("NO")) Expect("ACTION");
                else if (Accept("SET")) Next();
                else Expect("CASCADE");
            }
            table.ForeignKeys.Add(key);
        }

        /// <summary>
        /// The name SQL Server gives a constraint declared without one: kind, table, first column
        /// and a hexadecimal number, here a hash of the rest so that it is the same on every run.
        /// </summary>
        private static string GeneratedName(string kind, string table, string column)
        {
            string name = kind + "__" + table + "__" + (column != null ? column + "__" : "");
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            return name + hash.ToString("X8");
        }

        /// <summary>
        /// EXEC sp_addextendedproperty N'ProgrammaticAlias', N'alias', N'SCHEMA', N'dbo', N'TABLE',
        /// N'table'[, N'COLUMN', N'column']; other property names are read and not kept.
        /// </summary>
        private void ExtendedProperty()
        {
            if (!string.Equals(QualifiedName(), "sp_addextendedproperty", StringComparison.OrdinalIgnoreCase))
                throw Error("The stand-in runs sp_addextendedproperty only.");
            List<string> values = new List<string>();
            do
            {
                if (Peek != null && Peek.Kind == Token.Kinds.Variable && position + 1 < tokens.Count && tokens[position + 1].Is("="))
                    position += 2;
                Token value = Next();
                values.Add(value.Is("NULL") ? null : value.Text);
            } while (Accept(","));
            if (values.Count != 6 && values.Count != 8) throw Error("sp_addextendedproperty takes 6 or 8 arguments here.");
            if (!string.Equals(values[4], "TABLE", StringComparison.OrdinalIgnoreCase)) throw Error("Only table and column properties are read.");
            TableDef table = database.Table(values[5]);
            if (table == null) throw Error("Unknown table " + values[5] + ".");
            if (values[0] != "ProgrammaticAlias") return;
            if (values.Count == 6)
                table.Alias = values[1];
            else
            {
                ColumnDef column = table.Column(values[7]);
                if (column == null) throw Error("Unknown column " + values[7] + ".");
                column.Alias = values[1];
            }
        }
    }
}
