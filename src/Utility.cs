/*
 * Shared settings and helpers for Generator and the file generators: the options the main window
 * sets, the metadata queries Generator runs against SQL Server, output folder creation, and the
 * mapping of a column's SQL Server type to C#, SqlDbType and OleDbType names and to the member
 * names of the generated data class.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace GenBLLayer
{
    /// <summary>
    /// Holds only static members; the private constructor keeps it from being instantiated.
    /// </summary>
    public sealed class Utility
    {
        private Utility()
        {

        }

        /// <summary>
        /// True writes data classes that call stored procedures through SqlClient; false writes
        /// classes that hold their own query text for OleDb.
        /// </summary>
        public static bool MSsql = true;
        /// <summary>
        /// True wraps the generated page markup in the AJAX Atlas script manager and update panel.
        /// </summary>
        public static bool ajaxAtlas = false;
        /// <summary>
        /// Database name, set by the main window before Generate; the system files and page
        /// markup build connection-string names from it.
        /// </summary>
        public static string strNameDB = "";
        /// <summary>
        /// Author name written into the header of the generated classes.
        /// </summary>
        public static string strTenNguoiGen = "";
        /// <summary>
        /// Folder of the page images; file names are appended to it, so it ends with '/'.
        /// </summary>
        public static string strPathImage = "~/admin/Images/";
        /// <summary>
        /// Prefix ASP.NET puts before a control's id inside the master page's content placeholder.
        /// </summary>
        public static string strTienToControl = "ctl00_ContentPlaceHolder1_";

        // The object id of the table that a row of INFORMATION_SCHEMA.COLUMNS or .TABLES belongs to.
        private const string ObjectIdOfRow = "OBJECT_ID(QUOTENAME({0}.TABLE_SCHEMA) + '.' + QUOTENAME({0}.TABLE_NAME))";

        /// <summary>
        /// Lists the base tables of the database with their ProgrammaticAlias extended property
        /// (NULL where there is none). The caller binds the database name as @DatabaseName.
        /// </summary>
        public static string GetTableQuery(string databaseName)
        {
            string table = string.Format(ObjectIdOfRow, "t");
            return "SELECT t.TABLE_NAME, " +
                "(SELECT CAST(p.value AS nvarchar(4000)) FROM sys.extended_properties p WHERE p.class = 1 AND p.major_id = " + table +
                " AND p.minor_id = 0 AND p.name = 'ProgrammaticAlias') AS ProgrammaticAlias " +
                "FROM INFORMATION_SCHEMA.TABLES t " +
                "WHERE t.TABLE_CATALOG = @DatabaseName AND t.TABLE_TYPE = 'BASE TABLE' " +
                "ORDER BY t.TABLE_NAME";
        }

        /// <summary>
        /// Lists the columns of one base table in ordinal order with their type, sizes, flags (1 or
        /// 0) and ProgrammaticAlias. The caller binds the table name as @TableName.
        /// </summary>
        public static string GetColumnQuery(string tableName)
        {
            string table = string.Format(ObjectIdOfRow, "c");
            return "SELECT c.COLUMN_NAME, c.DATA_TYPE, c.NUMERIC_PRECISION, c.NUMERIC_SCALE, c.CHARACTER_MAXIMUM_LENGTH, " +
                "COL_LENGTH(QUOTENAME(c.TABLE_SCHEMA) + '.' + QUOTENAME(c.TABLE_NAME), c.COLUMN_NAME) AS COLUMN_LENGTH, " +
                "COLUMNPROPERTY(" + table + ", c.COLUMN_NAME, 'IsRowGuidCol') AS IsRowGuidCol, " +
                "COLUMNPROPERTY(" + table + ", c.COLUMN_NAME, 'IsIdentity') AS IsIdentity, " +
                "COLUMNPROPERTY(" + table + ", c.COLUMN_NAME, 'IsComputed') AS IsComputed, " +
                "(SELECT CAST(p.value AS nvarchar(4000)) FROM sys.extended_properties p WHERE p.class = 1 AND p.major_id = " + table +
                " AND p.minor_id = COLUMNPROPERTY(" + table + ", c.COLUMN_NAME, 'ColumnId') AND p.name = 'ProgrammaticAlias') AS ProgrammaticAlias " +
                "FROM INFORMATION_SCHEMA.COLUMNS c " +
                "INNER JOIN INFORMATION_SCHEMA.TABLES t ON t.TABLE_SCHEMA = c.TABLE_SCHEMA AND t.TABLE_NAME = c.TABLE_NAME " +
                "WHERE c.TABLE_NAME = @TableName AND t.TABLE_TYPE = 'BASE TABLE' " +
                "ORDER BY c.ORDINAL_POSITION";
        }

        /// <summary>
        /// The primary-key columns of the table in key order (sp_pkeys: COLUMN_NAME, KEY_SEQ, ...).
        /// </summary>
        public static DataTable GetPrimaryKeyList(SqlConnection connection, string tableName)
        {
            return RunProcedure(connection, "sp_pkeys", "@table_name", tableName);
        }

        /// <summary>
        /// One row per referencing column of the table's foreign keys (sp_fkeys @fktable_name:
        /// FK_NAME, FKCOLUMN_NAME, PKTABLE_NAME, ...).
        /// </summary>
        public static DataTable GetForeignKeyList(SqlConnection connection, string tableName)
        {
            return RunProcedure(connection, "sp_fkeys", "@fktable_name", tableName);
        }

        private static DataTable RunProcedure(SqlConnection connection, string procedure, string parameter, string tableName)
        {
            SqlCommand command = new SqlCommand(procedure, connection);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.AddWithValue(parameter, tableName);
            DataTable result = new DataTable();
            new SqlDataAdapter(command).Fill(result);
            return result;
        }

        /// <summary>
        /// Creates the folder; the given path uses '\', which is turned into this platform's
        /// separator. With emptyFirst an existing folder loses its files and subfolders first, so
        /// a second run does not append to the files of the last one.
        /// </summary>
        public static void CreateSubDirectory(string path, bool emptyFirst)
        {
            string folder = path.Replace('\\', Path.DirectorySeparatorChar);
            if (emptyFirst && Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// "order_item" gives "OrderItem": the name is split on '_' and spaces and each part starts
        /// with a capital.
        /// </summary>
        public static string FormatPascal(string name)
        {
            string result = "";
            foreach (string part in name.Split(new char[] { '_', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                result += char.ToUpper(part[0]) + part.Substring(1);
            return result;
        }

        /// <summary>
        /// C# type of the column's value. The generated constructor lower-cases every type but
        /// DateTime, so only keywords are returned besides it; unusual types give object.
        /// </summary>
        public static string GetDataTypeCol(Column column)
        {
            switch (column.Type)
            {
                case "bigint": return "long";
                case "int": return "int";
                case "smallint": return "short";
                case "tinyint": return "byte";
                case "bit": return "bool";
                case "decimal":
                case "numeric":
                case "money":
                case "smallmoney": return "decimal";
                case "float": return "double";
                case "real": return "float";
                case "date":
                case "datetime":
                case "datetime2":
                case "smalldatetime": return "DateTime";
                case "char":
                case "varchar":
                case "text":
                case "nchar":
                case "nvarchar":
                case "ntext":
                case "xml":
                case "uniqueidentifier": return "string";
                case "binary":
                case "varbinary":
                case "image":
                case "timestamp":
                case "rowversion": return "byte[]";
                default: return "object";
            }
        }

        /// <summary>
        /// Name of the System.Data.SqlDbType member for the column's type.
        /// </summary>
        public static string GetDBTypeCol(Column column)
        {
            switch (column.Type)
            {
                case "bigint": return "BigInt";
                case "int": return "Int";
                case "smallint": return "SmallInt";
                case "tinyint": return "TinyInt";
                case "bit": return "Bit";
                case "decimal":
                case "numeric": return "Decimal";
                case "money": return "Money";
                case "smallmoney": return "SmallMoney";
                case "float": return "Float";
                case "real": return "Real";
                case "date": return "Date";
                case "datetime": return "DateTime";
                case "datetime2": return "DateTime2";
                case "smalldatetime": return "SmallDateTime";
                case "datetimeoffset": return "DateTimeOffset";
                case "time": return "Time";
                case "char": return "Char";
                case "varchar": return "VarChar";
                case "text": return "Text";
                case "nchar": return "NChar";
                case "nvarchar": return "NVarChar";
                case "ntext": return "NText";
                case "xml": return "Xml";
                case "uniqueidentifier": return "UniqueIdentifier";
                case "binary": return "Binary";
                case "varbinary": return "VarBinary";
                case "image": return "Image";
                case "timestamp":
                case "rowversion": return "Timestamp";
                default: return "Variant";
            }
        }

        /// <summary>
        /// Name of the System.Data.OleDb.OleDbType member for the column's type.
        /// </summary>
        public static string GetDBTypeCol_Ole(Column column)
        {
            switch (column.Type)
            {
                case "bigint": return "BigInt";
                case "int": return "Integer";
                case "smallint": return "SmallInt";
                case "tinyint": return "UnsignedTinyInt";
                case "bit": return "Boolean";
                case "decimal":
                case "numeric": return "Decimal";
                case "money":
                case "smallmoney": return "Currency";
                case "float": return "Double";
                case "real": return "Single";
                case "date": return "DBDate";
                case "time": return "DBTime";
                case "datetime":
                case "datetime2":
                case "smalldatetime": return "DBTimeStamp";
                case "char": return "Char";
                case "varchar": return "VarChar";
                case "text": return "LongVarChar";
                case "nchar": return "WChar";
                case "nvarchar":
                case "xml": return "VarWChar";
                case "ntext": return "LongVarWChar";
                case "uniqueidentifier": return "Guid";
                case "binary":
                case "timestamp":
                case "rowversion": return "Binary";
                case "varbinary": return "VarBinary";
                case "image": return "LongVarBinary";
                default: return "Variant";
            }
        }

        /// <summary>
        /// Private field of the generated class that backs the column's property.
        /// </summary>
        public static string CreateParameterByColumn(Column column)
        {
            return "m_" + column.Name;
        }

        /// <summary>
        /// Declaration of that field: its type and name.
        /// </summary>
        public static string CreateMethodParameter(Column column)
        {
            return GetDataTypeCol(column) + " " + CreateParameterByColumn(column);
        }

        /// <summary>
        /// Argument of the generated constructor that fills the column's field.
        /// </summary>
        public static string GetParameter(Column column)
        {
            return "p_" + column.Name;
        }
    }
}
