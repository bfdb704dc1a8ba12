/*
 * Generates the source of a C# data-access class for one database table and writes it to path +
 * Cls_<name>.cs. Each entry point builds the class name from the table alias, writes a header that
 * opens the namespace and the class, then hands the same writer to CreatPro. CreatPro writes the
 * body and the closing braces. CreatPro reads the static _CutPrefix instead of taking a parameter,
 * so the entry point must set it first; it also reuses the static ColumnIndex while writing the
 * constructor. Utility.MSsql chooses between stored-procedure calls through SqlClient and inline
 * SQL text through OleDb, and PrVar flags add optional methods.
 */
using System;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

namespace GenBLLayer
{
    /// <summary>
    /// Holds only static members. CreatBLCalss and CreatBLCalssMy are the two entry points, and
    /// both hand the real work to CreatPro with an open writer.
    /// </summary>
    class CsGenerator
    {
        /// <summary>
        /// Private, so no instance can be created; callers use the static methods directly.
        /// </summary>
        private CsGenerator()
        {

        }

        /// <summary>
        /// Number of leading characters cut from both the table alias and the table name. Each
        /// entry point sets it, and CreatPro then reads it because it has no parameter for it. With
        /// a value of 2, an alias tbOrder becomes Order.
        /// </summary>
        public static int _CutPrefix = 0;
        /// <summary>
        /// Position counter for the parameterised constructor; it counts only the columns that
        /// become arguments, so it can be compared with their number.
        /// </summary>
        public static int ColumnIndex;
        /// <summary>
        /// Writes path + Cls_&lt;cut alias&gt;.cs, with a header whose using lines follow the
        /// provider flag, and then the body. The alias is cut exactly as it stands, without the
        /// Pascal formatting that CreatBLCalss applies. path is joined by plain concatenation, so
        /// it must already end with a directory separator.
        /// </summary>
        internal static void CreatBLCalssMy(Table table, string targetNamespace, string path, int cutPrefix)
        {
            // Must be stored before CreatPro runs, because CreatPro cuts table.Name with this same
            // value.
            _CutPrefix = cutPrefix;
            // Example: alias tbCustomer with cutPrefix 2 gives Customer, so the file is
            // Cls_Customer.cs and the class is Cls_Customer. A cutPrefix longer than the alias
            // makes Substring throw ArgumentOutOfRangeException before any file is opened.
            string TableName = table.ProgrammaticAlias.Substring(_CutPrefix);  //  Tên Class
            string FileName = "Cls_" + TableName;  //  Tên File
            #region Tạo phần header file
            // StreamWriter(string) creates the file, or overwrites an existing file with the same
            // name, so generating again replaces earlier output.
            StreamWriter streamWriter = new StreamWriter(path + FileName + ".cs");
            streamWriter.WriteLine("//----------------------------------------------------------------");
            streamWriter.WriteLine("//Tên Class: " + FileName);
            // The header records the generated class name and whatever text Utility.strTenNguoiGen
            // holds at the time of the call.
            streamWriter.WriteLine("//Người thực hiện: " + Utility.strTenNguoiGen);
            streamWriter.WriteLine("//-----------------------------------------------------------------");
            streamWriter.WriteLine("using System;");
            streamWriter.WriteLine("using System.Data;");
            // The using lines have to match the provider, because the generated body uses
            // SqlCommand or OleDbCommand depending on the same flag. Query mode imports both, as its
            // Hidden, STT, list and foreign-key methods still use SqlCommand.
            if (Utility.MSsql)
                streamWriter.WriteLine("using System.Data.SqlClient;");
            else
                streamWriter.WriteLine("using System.Data.OleDb;\nusing System.Data.SqlClient;");
            streamWriter.WriteLine("using System.Collections.Generic;");
            streamWriter.WriteLine("using System.Text;");
            // Opens the namespace and class braces here. CreatPro writes the matching closing
            // braces at its end, so the header and the body must stay paired.
            streamWriter.WriteLine("namespace " + targetNamespace + " {");
            streamWriter.WriteLine("	public class " + FileName + "\n	{");
            #endregion

            try
            {
                // CreatPro writes everything between the class opening and the final namespace
                // brace, using this same writer.
                CreatPro(table, FileName, streamWriter);
                // Flush pushes any buffered text to the file before the writer is closed.
                streamWriter.Flush();
            }
            finally
            {
                // Close also releases the file handle, even when CreatPro throws.
                streamWriter.Close();
            }

        }

        /// <summary>
        /// Uses the same output path and the same CreatPro body as CreatBLCalssMy. The header
        /// differs: it lists the intended methods as comment text and imports the Enterprise
        /// Library namespaces and the target namespace instead of a provider namespace.
        /// </summary>
        internal static void CreatBLCalss(Table table, string targetNamespace, string path, int cutPrefix)
        {
            _CutPrefix = cutPrefix;
            // FormatPascal runs on the full alias before Substring, so cutPrefix counts characters
            // of the formatted name. CreatPro still cuts the unformatted table.Name with the same
            // count.
            string TableName = Utility.FormatPascal(table.ProgrammaticAlias).Substring(_CutPrefix);  //  Tên Class
            string FileName = "Cls_" + TableName;  //  Tên File
            #region Tạo phần header file
            StreamWriter streamWriter = new StreamWriter(path + FileName + ".cs");
            streamWriter.WriteLine("//-----------------------------------------------------");
            streamWriter.WriteLine("//Tên Class: " + FileName);
            streamWriter.WriteLine("//Người thực hiện: Generate");
            streamWriter.WriteLine("//Mô tả: ");
            streamWriter.WriteLine("//Các phương thức trong Class:");
            streamWriter.WriteLine("// - DoUpdate() : Cập nhật kết quả từ DataSet");
            streamWriter.WriteLine("// - ListByAll() : List toàn bộ thông tin từ " + table.Name);
            streamWriter.WriteLine("// - ListByID() : List thông tin theo ID từ " + table.Name);
            streamWriter.WriteLine("// - Insert([Đối số]) : Insert một bảng ghi vào Database");
            streamWriter.WriteLine("// - Update([Đối số]) : Update một bảng ghi vào Database");
            streamWriter.WriteLine("// - Delete([Đối số]) : Xóa một bảng ghi từ Database");
            streamWriter.WriteLine("//-----------------------------------------------------------------");

            streamWriter.WriteLine("using System;");
            // The verbatim string carries the line breaks of this source file. Replacing CRLF with
            // LF keeps them the same as the \n breaks used everywhere else in the output.
            streamWriter.WriteLine(@"using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Common;
using Microsoft.Practices.EnterpriseLibrary.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;".Replace("\r\n", "\n"));
            streamWriter.WriteLine();
            // Imports the target namespace into a file that also declares it, which C# allows.
            streamWriter.WriteLine("using " + targetNamespace + ";");
            streamWriter.WriteLine();
            streamWriter.WriteLine("namespace " + targetNamespace + " {");
            // The class declaration uses FileName, the same Cls_ name that CreatPro receives as
            // className for its constructors.
            streamWriter.WriteLine("	public class " + FileName + "\n	{");
            #endregion

            try
            {
                // The body comes from the same CreatPro as in CreatBLCalssMy; Utility.MSsql still
                // decides which provider types it writes.
                CreatPro(table, FileName, streamWriter);
                streamWriter.Flush();
            }
            finally
            {
                streamWriter.Close();
            }
        }


        #region Creat Pro
        /// <summary>
        /// Writes the body of the generated class: query or procedure-name constants, field-name
        /// constants, backing fields, properties, constructors and the data methods, then closes
        /// the class and namespace. The names used inside come from table.Name, while the file and
        /// class name, which the constructors take, comes from ProgrammaticAlias.
        /// </summary>
        private static void CreatPro(Table table, string className, StreamWriter streamWriter)
        {
            // Procedure names, query constants and the STT query all come from this cut name.
            // Example: table.Name tbProduct with _CutPrefix 2 gives Product, so the insert
            // constant is st_Product_Insert, and TABLE_NAME is tb_Product in stored-procedure
            // mode.
            string TableName = table.Name.Substring(_CutPrefix);
            // Identity and row-guid columns take no constructor argument and no INSERT or SET
            // value, so those lists end at the last of the other columns.
            int included = 0;
            // Example: columns Id (identity), Name and Price give included = 2.
            foreach (Column column in table.Columns)
                if (!column.IsIdentity && !column.IsRowGuidCol)
                    included += 1;

            // Utility.MSsql decides how each data command is expressed. True writes constants that
            // hold stored-procedure names. False writes constants that hold the SQL text itself,
            // with @-prefixed parameter markers.
            if (Utility.MSsql)
            {
                #region ADO.NET
                //---------------------------------------------		
                streamWriter.Write("\t\t//Tham số cho Procudure\n");
                // Each constant's value repeats its own name, so the generated class calls stored
                // procedures named exactly st_<name>_Insert, st_<name>_Update and so on. Those
                // procedures must exist in the database for the calls to succeed.
                streamWriter.Write("\t\tprotected const string st_" + TableName + "_Insert = \"st_" + TableName + "_Insert" + "\";\n");
                streamWriter.Write("\t\tprotected const string st_" + TableName + "_Update = \"st_" + TableName + "_Update" + "\";\n");
                streamWriter.Write("\t\tprotected const string st_" + TableName + "_Update_Hidden = \"st_" + TableName + "_Update_Hidden" + "\";\n");
                streamWriter.Write("\t\tprotected const string st_" + TableName + "_Delete = \"st_" + TableName + "_Delete" + "\";\n");
                streamWriter.Write("\t\tprotected const string st_" + TableName + "_SelectAll = \"st_" + TableName + "_SelectAll" + "\";\n");
                streamWriter.Write("\t\tprotected const string st_" + TableName + "_SelectAll_Key = \"st_" + TableName + "_SelectAll_Key" + "\";\n");
                streamWriter.Write("\t\tprotected const string st_" + TableName + "_SelectByID = \"st_" + TableName + "_SelectByID" + "\";\n");
                //--------------------------------------------- 
                streamWriter.Write("\t\tprotected const string TABLE_NAME = " + "\"tb_" + TableName + "\";\n");
                #endregion
            }
            else
            {
                #region ADO
                //---------------------------------------------		
                int count = 0;
                streamWriter.Write("\t\t//Tham số cho Procudure\n");

                // Worked example with Id (identity), Name and Price: included is 2. Name reaches
                // count 1 and gets a trailing comma; Price reaches count 2 and gets none. The
                // result is INSERT INTO <table> VALUES(@Name,@Price).
                string stQuery = "protected const string st_" + TableName + "_Insert =\"INSERT INTO " + table.Name + " VALUES(";
                foreach (Column column in table.Columns)
                {
                    if (!column.IsIdentity && !column.IsRowGuidCol)
                    {
                        count += 1;
                        // A comma is added unless this column is the last included one; count
                        // only increases for included columns.
                        if (included != count)
                            stQuery = stQuery + '@' + column.Name + ",";
                        else
                            stQuery = stQuery + '@' + column.Name;
                    }
                }
                // Closes the VALUES list and the string literal, and ends the generated
                // declaration with a semicolon and a line break.
                stQuery = stQuery + ")\";\n";
                streamWriter.Write("\t\t" + stQuery);
                //---------------------------------------------
                count = 0;
                // The SET list uses the same included columns and the same comma rule as the
                // INSERT text. For Name and Price it reads SET Name=@Name,Price=@Price before the
                // WHERE part is added.
                string stQuery_Update = "protected const string st_" + TableName + "_Update =\"UPDATE " + table.Name + " SET ";
                foreach (Column column in table.Columns)
                {
                    if (!column.IsIdentity && !column.IsRowGuidCol)
                    {
                        count += 1;
                        if (included != count)
                            stQuery_Update = stQuery_Update + column.Name + "=@" + column.Name + ",";
                        else
                            stQuery_Update = stQuery_Update + column.Name + "=@" + column.Name;
                    }
                }
                stQuery_Update = stQuery_Update + " WHERE ";
                // The key columns are joined with AND.
                foreach (Column column in table.PrimaryKeys)
                {
                    // IndexOf gives each key its position in PrimaryKeys, and only position 0 gets
                    // no separator. With keys Id and Code the text ends WHERE Id=@Id AND
                    // Code=@Code.
                    stQuery_Update = stQuery_Update + (table.PrimaryKeys.IndexOf(column) == 0 ? "" : " AND ") + column.Name + "=@" + column.Name;
                }
                stQuery_Update = stQuery_Update + "\";\n";
                streamWriter.Write("\t\t" + stQuery_Update);
                //---------------------------------------------
                count = 0;
                // Uses the DELETE * FROM form with the same key clause as the update text, so a
                // row matches only when every key column is equal.
                string stQuery_Delete = "protected const string st_" + TableName + "_Delete =\"DELETE * FROM " + table.Name + " WHERE ";
                foreach (Column column in table.PrimaryKeys)
                {
                    stQuery_Delete = stQuery_Delete + (table.PrimaryKeys.IndexOf(column) == 0 ? "" : " AND ") + column.Name + "=@" + column.Name;
                }
                stQuery_Delete = stQuery_Delete + "\";\n";
                streamWriter.Write("\t\t" + stQuery_Delete);
                //---------------------------------------------
                streamWriter.Write("\t\tprotected const string st_" + TableName +
                    "_SelectAll = \"SELECT * FROM " + table.Name + "\";\n");
                //---------------------------------------------
                count = 0;
                // The select-by-key text has the same WHERE clause as the update and delete texts.
                // Its markers appear in PrimaryKeys order, which is also the order the generated
                // getDataTable_My binds them.
                string stQuery_SelectByID = "protected const string st_" + TableName + "_SelectByID =\"SELECT * FROM " + table.Name + " WHERE ";
                foreach (Column column in table.PrimaryKeys)
                {
                    stQuery_SelectByID = stQuery_SelectByID + (table.PrimaryKeys.IndexOf(column) == 0 ? "" : " AND ") + column.Name + "=@" + column.Name;
                }
                stQuery_SelectByID = stQuery_SelectByID + "\";\n";
                streamWriter.Write("\t\t" + stQuery_SelectByID);
                // In query mode TABLE_NAME holds the cut name alone, whereas stored-procedure mode
                // adds the tb_ prefix.
                streamWriter.Write("\t\tprotected const string TABLE_NAME = " + "\"" + TableName + "\";\n");
                #endregion
            }

            #region All Code Other (for ADO.NET and ADO)
            //---------------------------------------------
            streamWriter.Write("\t\t//Các tên filed của table.\n");
            // Public fields holding each column name, so callers can refer to columns without
            // literal strings; identity and row-guid columns get them too, as the page reads them.
            foreach (Column column in table.Columns)
            {
                // Example: a column Price yields public string fn_Price = "Price". These are
                // instance fields, not constants, so each object carries its own copy.
                streamWriter.Write("\t\tpublic string fn_" + column.Name + " = " + "\"" + column.Name + "\";\n");
            }
            //---------------------------------------------
            streamWriter.Write("\t\t//Các filed của table.\n");
            // Key columns get a second field with a _find suffix that holds the key value used to
            // locate the row, so the key field itself can receive a new value. Identity and
            // row-guid columns get fields and properties too, since the update, delete and page
            // code use them.
            foreach (Column column in table.Columns)
            {
                // Writes the _find declaration before the plain one. Both use the text from
                // CreateMethodParameter, with _find appended to the declared name.
                if (table.PrimaryKeys.Contains(column))
                    streamWriter.Write("\t\tprivate " + Utility.CreateMethodParameter(column) + "_find;\n");
                streamWriter.Write("\t\tprivate " + Utility.CreateMethodParameter(column) + ";\n");
            }
            //---------------------------------------------
            foreach (Column column in table.Columns)
            {
                // Properties follow the same order as the fields. A key column gets its _find
                // property first; then every column gets a property named exactly like the column.
                if (table.PrimaryKeys.Contains(column))
                {
                    streamWriter.WriteLine("\t\t//Thuộc tính " + column.Name + "_find");
                    // GetDataTypeCol supplies the property type unchanged here, while the
                    // parameterized constructor lowercases it for non-DateTime columns.
                    streamWriter.Write("\t\tpublic " + Utility.GetDataTypeCol(column) + " ");
                    streamWriter.Write(column.Name + "_find\n\t\t{\n");
                    // The property reads and writes the field named by
                    // Utility.CreateParameterByColumn, which must match the name produced by
                    // CreateMethodParameter for the declaration above.
                    streamWriter.WriteLine("\t\t\tget{return this." + Utility.CreateParameterByColumn(column) + "_find;}");
                    streamWriter.WriteLine("\t\t\tset{this." + Utility.CreateParameterByColumn(column) + "_find = value;}");
                    streamWriter.Write("\t\t}\n");
                }
                streamWriter.WriteLine("\t\t//Thuộc tính " + column.Name);
                streamWriter.Write("\t\tpublic " + Utility.GetDataTypeCol(column) + " ");
                streamWriter.Write(column.Name + "\n\t\t{\n");
                streamWriter.WriteLine("\t\t\tget{return this." + Utility.CreateParameterByColumn(column) + ";}");
                streamWriter.WriteLine("\t\t\tset{this." + Utility.CreateParameterByColumn(column) + " = value;}");
                streamWriter.Write("\t\t}\n");
            }
            //---------------------------------------------		
            streamWriter.Write("\t\t/// <summary>\n");
            streamWriter.Write("\t\t/// Hàm khởi tạo không có tham số.\n");
            streamWriter.Write("\t\t/// </summary>\n");
            // The constructors take the class name that the header declared from the alias.
            streamWriter.Write("\t\tpublic " + className + "()\n\t\t{\n");
            //--------------------------- 
            streamWriter.WriteLine("\t\t\ttry");
            // The parameterless constructor leaves every backing field at its default value. Its
            // body is an empty try block whose catch passes the exception on.
            streamWriter.WriteLine("\t\t\t{");
            streamWriter.WriteLine("\t\t\t}");
            streamWriter.WriteLine("\t\t\tcatch(Exception ex)");
            streamWriter.WriteLine("\t\t\t{");
            streamWriter.WriteLine("\t\t\t\tthrow ex;");
            streamWriter.WriteLine("\t\t\t}");
            streamWriter.WriteLine("\t\t}\n");
            //---------------------------------------------
            streamWriter.Write("\t\t/// <summary>\n");
            streamWriter.Write("\t\t/// Hàm khởi tạo có  tham số.\n");
            streamWriter.Write("\t\t/// </summary>\n");
            // Worked example: Id (identity), Name, Price and Created give included 3. Name and
            // Price are each followed by ", ", and Created reaches ColumnIndex 3 and is written
            // without one. The result is three comma-separated parameters, with none trailing.
            streamWriter.Write("\t\tpublic " + className + "(");
            // Reset before the loop because ColumnIndex is static and survives between calls; the
            // branch for the last column also sets it back to 0.
            ColumnIndex = 0;
            foreach (Column column in table.Columns)
            {
                if (!column.IsIdentity && !column.IsRowGuidCol)
                {
                    // Counted after the skip test, so the last-column check refers to the last
                    // included column.
                    ColumnIndex = ColumnIndex + 1;
                    if (ColumnIndex == included)
                    {
                        // DateTime is written unchanged, while other type names are lowercased, so
                        // a type returned as String becomes the keyword string. DateTime has no
                        // lowercase keyword.
                        if (Utility.GetDataTypeCol(column) == "DateTime")
                        {
                            streamWriter.Write(Utility.GetDataTypeCol(column) + " " + Utility.GetParameter(column));
                            ColumnIndex = 0;
                        }
                        else
                        {
                            streamWriter.Write(Utility.GetDataTypeCol(column).ToLower() + " " + Utility.GetParameter(column));
                            ColumnIndex = 0;
                        }
                    }
                    else
                        if (Utility.GetDataTypeCol(column) == "DateTime")
                        streamWriter.Write(Utility.GetDataTypeCol(column) + " " + Utility.GetParameter(column) + ", ");
                    else
                        streamWriter.Write(Utility.GetDataTypeCol(column).ToLower() + " " + Utility.GetParameter(column) + ", ");
                }
            }
            streamWriter.Write(")\n\t\t{\n");
            // Assigns each constructor argument to its backing field, over the same included
            // columns in the same order as the parameter list. Identity, row-guid and _find fields
            // keep their defaults.
            foreach (Column column in table.Columns)
            {
                if (!column.IsIdentity && !column.IsRowGuidCol)
                    streamWriter.WriteLine("\t\t\tthis." + Utility.CreateParameterByColumn(column) + " = " + Utility.GetParameter(column) + ";");
            }
            streamWriter.WriteLine("\t\t}");
            #region getDataTable
            // getDataTable_My_Key calls the _SelectAll_Key procedure in stored-procedure mode and
            // runs the SELECT * constant in query mode.
            if (Utility.MSsql)
            {
                streamWriter.WriteLine("\t\t/// <summary>");
                streamWriter.WriteLine("\t\t/// Get DataTable với table class.");
                streamWriter.WriteLine("\t\t/// </summary>");
                streamWriter.WriteLine("\t\t/// <param name=\"ID\">ID</param>");
                streamWriter.WriteLine("\t\t/// <returns></returns>");
                streamWriter.WriteLine("\t\tpublic DataTable getDataTable_My_Key()");
                streamWriter.WriteLine("\t\t{");
                streamWriter.WriteLine("\t\t\ttry");
                streamWriter.WriteLine("\t\t\t{");
                // Stored-procedure mode runs st_<name>_SelectAll_Key on Library.AccessDB.kn.conn.
                // SqlDataAdapter.Fill opens that connection itself if it is closed and returns it
                // to its earlier state afterwards.
                streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(st_" + TableName + "_SelectAll_Key, Library.AccessDB.kn.conn);");
                streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
                streamWriter.WriteLine("\t\t\t\t//");
                streamWriter.WriteLine("\t\t\t\tSqlDataAdapter sqlDTA = new SqlDataAdapter(sqlComm);");
                streamWriter.WriteLine("\t\t\t\tDataTable dt = new DataTable();");
                streamWriter.WriteLine("\t\t\t\tsqlDTA.Fill(dt);");
                streamWriter.WriteLine("\t\t\t\treturn dt;");
                streamWriter.WriteLine("\t\t\t}");
                streamWriter.WriteLine("\t\t\tcatch (SqlException ex)");
                streamWriter.WriteLine("\t\t\t{");
                // On a provider exception the generated read method passes it to AccessDB.setError
                // and returns null, so callers must test for null. Exceptions of any other type
                // are not caught there.
                streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                streamWriter.WriteLine("\t\t\t\treturn null;");
                streamWriter.WriteLine("\t\t\t}");
                streamWriter.WriteLine("\t\t}\n");
            }
            else
            {
                streamWriter.WriteLine("\t\t/// <summary>");
                streamWriter.WriteLine("\t\t/// Get DataTable với table class.");
                streamWriter.WriteLine("\t\t/// </summary>");
                streamWriter.WriteLine("\t\t/// <param name=\"ID\">ID</param>");
                streamWriter.WriteLine("\t\t/// <returns></returns>");
                streamWriter.WriteLine("\t\tpublic DataTable getDataTable_My_Key()");
                streamWriter.WriteLine("\t\t{");
                streamWriter.WriteLine("\t\t\ttry");
                streamWriter.WriteLine("\t\t\t{");
                // Query mode builds an OleDbCommand with CommandType.Text, so the constant it
                // names must hold complete SQL rather than a procedure name.
                streamWriter.WriteLine("\t\t\t\tOleDbCommand sqlComm = new OleDbCommand(st_" + TableName + "_SelectAll, Library.AccessDB.kn.conn);");
                streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.Text;");
                streamWriter.WriteLine("\t\t\t\t//");
                streamWriter.WriteLine("\t\t\t\tOleDbDataAdapter sqlDTA = new OleDbDataAdapter(sqlComm);");
                streamWriter.WriteLine("\t\t\t\tDataTable dt = new DataTable();");
                streamWriter.WriteLine("\t\t\t\tsqlDTA.Fill(dt);");
                streamWriter.WriteLine("\t\t\t\treturn dt;");
                streamWriter.WriteLine("\t\t\t}");
                streamWriter.WriteLine("\t\t\tcatch (OleDbException ex)");
                streamWriter.WriteLine("\t\t\t{");
                streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                streamWriter.WriteLine("\t\t\t\treturn null;");
                streamWriter.WriteLine("\t\t\t}");
                streamWriter.WriteLine("\t\t}\n");
            }
            #endregion
            #region listBy ALL
            if (Utility.MSsql)
            {
                streamWriter.WriteLine("\t\t/// <summary>");
                streamWriter.WriteLine("\t\t/// Get DataTable với table class.");
                streamWriter.WriteLine("\t\t/// </summary>");
                streamWriter.WriteLine("\t\t/// <param name=\"ID\">ID</param>");
                streamWriter.WriteLine("\t\t/// <returns></returns>");
                // The parameterless getDataTable_My returns every row, from the SelectAll
                // procedure in one mode or the SELECT * text in the other.
                streamWriter.WriteLine("\t\tpublic DataTable getDataTable_My()");
                streamWriter.WriteLine("\t\t{");
                streamWriter.WriteLine("\t\t\ttry");
                streamWriter.WriteLine("\t\t\t{");
                streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(st_" + TableName + "_SelectAll, Library.AccessDB.kn.conn);");
                streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
                streamWriter.WriteLine("\t\t\t\t//");
                streamWriter.WriteLine("\t\t\t\tSqlDataAdapter sqlDTA = new SqlDataAdapter(sqlComm);");
                streamWriter.WriteLine("\t\t\t\tDataTable dt = new DataTable();");
                streamWriter.WriteLine("\t\t\t\tsqlDTA.Fill(dt);");
                streamWriter.WriteLine("\t\t\t\treturn dt;");
                streamWriter.WriteLine("\t\t\t}");
                streamWriter.WriteLine("\t\t\tcatch (SqlException ex)");
                streamWriter.WriteLine("\t\t\t{");
                streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                streamWriter.WriteLine("\t\t\t\treturn null;");
                streamWriter.WriteLine("\t\t\t}");
                streamWriter.WriteLine("\t\t}\n");
            }
            else
            {
                streamWriter.WriteLine("\t\t/// <summary>");
                streamWriter.WriteLine("\t\t/// Get DataTable với table class.");
                streamWriter.WriteLine("\t\t/// </summary>");
                streamWriter.WriteLine("\t\t/// <param name=\"ID\">ID</param>");
                streamWriter.WriteLine("\t\t/// <returns></returns>");
                streamWriter.WriteLine("\t\tpublic DataTable getDataTable_My()");
                streamWriter.WriteLine("\t\t{");
                streamWriter.WriteLine("\t\t\ttry");
                streamWriter.WriteLine("\t\t\t{");
                streamWriter.WriteLine("\t\t\t\tOleDbCommand sqlComm = new OleDbCommand(st_" + TableName + "_SelectAll, Library.AccessDB.kn.conn);");
                streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.Text;");
                streamWriter.WriteLine("\t\t\t\t//");
                streamWriter.WriteLine("\t\t\t\tOleDbDataAdapter sqlDTA = new OleDbDataAdapter(sqlComm);");
                streamWriter.WriteLine("\t\t\t\tDataTable dt = new DataTable();");
                streamWriter.WriteLine("\t\t\t\tsqlDTA.Fill(dt);");
                streamWriter.WriteLine("\t\t\t\treturn dt;");
                streamWriter.WriteLine("\t\t\t}");
                streamWriter.WriteLine("\t\t\tcatch (OleDbException ex)");
                streamWriter.WriteLine("\t\t\t{");
                streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                streamWriter.WriteLine("\t\t\t\treturn null;");
                streamWriter.WriteLine("\t\t\t}");
                streamWriter.WriteLine("\t\t}\n");
            }
            #endregion
            #region List By Hidden
            // getDataTable_Hidden is written for every table, in both modes and whether or not the
            // table has keys. It calls a procedure named st_<name>_SelectAll_Hidden with the one
            // parameter below.
            streamWriter.WriteLine("\t\tpublic DataTable getDataTable_Hidden(bool Hidden)");
            streamWriter.WriteLine("\t\t{");
            streamWriter.WriteLine("\t\t\ttry");
            streamWriter.WriteLine("\t\t\t{");
            streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(\"st_" + TableName + "_SelectAll_Hidden\", Library.AccessDB.kn.conn);");
            streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
            streamWriter.WriteLine("\t\t\t\t//");
            // Hidden is sent as SqlDbType.Bit, so true reaches the procedure as 1 and false as 0.
            streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@Hidden\", SqlDbType.Bit).Value = Hidden;\n");
            streamWriter.WriteLine("\t\t\t\t//");
            streamWriter.WriteLine("\t\t\t\tSqlDataAdapter sqlDTA = new SqlDataAdapter(sqlComm);");
            streamWriter.WriteLine("\t\t\t\tDataTable dt = new DataTable();");
            streamWriter.WriteLine("\t\t\t\tsqlDTA.Fill(dt);");
            streamWriter.WriteLine("\t\t\t\treturn dt;");
            streamWriter.WriteLine("\t\t\t}");
            streamWriter.WriteLine("\t\t\tcatch (SqlException ex)");
            streamWriter.WriteLine("\t\t\t{");
            streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
            streamWriter.WriteLine("\t\t\t\treturn null;");
            streamWriter.WriteLine("\t\t\t}");
            streamWriter.WriteLine("\t\t}\n");
            #endregion
            #region listBy
            //---------------------------------------------
            if (table.PrimaryKeys.Count > 0)
            {
                // Everything from here to the end of this block is written only for a table with
                // at least one primary key: the key lookup, STT, foreign-key, insert, update and
                // delete methods. A table without keys gets only the members written above.
                if (Utility.MSsql)
                {
                    streamWriter.WriteLine("\t\t/// <summary>");
                    streamWriter.WriteLine("\t\t/// Get DataTable với table class.");
                    streamWriter.WriteLine("\t\t/// </summary>");
                    streamWriter.WriteLine("\t\t/// <param name=\"ID\">ID</param>");
                    streamWriter.WriteLine("\t\t/// <returns></returns>");
                    // Builds an overload of getDataTable_My with one key_<column> parameter per
                    // key, typed by GetDataTypeCol; count only decides whether a comma comes
                    // first. With keys Id and Code the header reads getDataTable_My(<type>
                    // key_Id,<type> key_Code).
                    string strQuery_ByID = "\t\tpublic DataTable getDataTable_My(";
                    int count = 0;
                    foreach (Column column in table.PrimaryKeys)
                    {
                        if (count == 0)
                            strQuery_ByID = strQuery_ByID + Utility.GetDataTypeCol(column) + " key_" + column.Name;
                        else
                            strQuery_ByID = strQuery_ByID + "," + Utility.GetDataTypeCol(column) + " key_" + column.Name;
                        count += 1;
                    }
                    strQuery_ByID = strQuery_ByID + ")";
                    streamWriter.WriteLine(strQuery_ByID);
                    streamWriter.WriteLine("\t\t{");
                    streamWriter.WriteLine("\t\t\ttry");
                    streamWriter.WriteLine("\t\t\t{");
                    // Uses the constant st_<name>_SelectByID, which holds a procedure name in this
                    // mode and SQL text in query mode, so the same method name exists in both.
                    streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(st_" + TableName + "_SelectByID, Library.AccessDB.kn.conn);");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
                    streamWriter.WriteLine("\t\t\t\t//");
                    // Each key is bound as @<column>, typed by the SqlDbType member whose name
                    // GetDBTypeCol returns. The generated code compiles only if that string names
                    // a real SqlDbType member.
                    foreach (Column column in table.PrimaryKeys)
                        streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = key_" + column.Name + ";");
                    streamWriter.WriteLine("\t\t\t\t//");
                    streamWriter.WriteLine("\t\t\t\tSqlDataAdapter sqlDTA = new SqlDataAdapter(sqlComm);");
                    streamWriter.WriteLine("\t\t\t\tDataTable dt = new DataTable();");
                    streamWriter.WriteLine("\t\t\t\tsqlDTA.Fill(dt);");
                    streamWriter.WriteLine("\t\t\t\treturn dt;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t\tcatch (SqlException ex)");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                    streamWriter.WriteLine("\t\t\t\treturn null;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t}\n");
                }
                else
                {
                    streamWriter.WriteLine("\t\t/// <summary>");
                    streamWriter.WriteLine("\t\t/// Get DataTable với table class.");
                    streamWriter.WriteLine("\t\t/// </summary>");
                    streamWriter.WriteLine("\t\t/// <param name=\"ID\">ID</param>");
                    streamWriter.WriteLine("\t\t/// <returns></returns>");
                    string strQuery_ByID = "\t\tpublic DataTable getDataTable_My(";
                    // As in stored-procedure mode, a comma goes before every key but the first.
                    foreach (Column column in table.PrimaryKeys)
                        strQuery_ByID = strQuery_ByID + PrVar.f_SeparatorPara(table.PrimaryKeys.IndexOf(column)) + Utility.GetDataTypeCol(column) + " key_" + column.Name;
                    strQuery_ByID = strQuery_ByID + ")";
                    streamWriter.WriteLine(strQuery_ByID);
                    streamWriter.WriteLine("\t\t{");
                    streamWriter.WriteLine("\t\t\ttry");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tOleDbCommand sqlComm = new OleDbCommand(st_" + TableName + "_SelectByID, Library.AccessDB.kn.conn);");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.Text;");
                    streamWriter.WriteLine("\t\t\t\t//");
                    // OleDb binds parameters by position. These Add calls walk PrimaryKeys in the
                    // same order as the WHERE text of st_<name>_SelectByID, so each value lands on
                    // its own marker.
                    foreach (Column column in table.PrimaryKeys)
                        streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", OleDbType." + Utility.GetDBTypeCol_Ole(column) + ").Value = key_" + column.Name + ";");
                    streamWriter.WriteLine("\t\t\t\t//");
                    streamWriter.WriteLine("\t\t\t\tOleDbDataAdapter sqlDTA = new OleDbDataAdapter(sqlComm);");
                    streamWriter.WriteLine("\t\t\t\tDataTable dt = new DataTable();");
                    streamWriter.WriteLine("\t\t\t\tsqlDTA.Fill(dt);");
                    streamWriter.WriteLine("\t\t\t\treturn dt;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t\tcatch (OleDbException ex)");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                    streamWriter.WriteLine("\t\t\t\treturn null;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t}\n");
                }
                #endregion
                #region STT
                // getMaxSTT is written only when PrVar.r_HaveColumnSTT is set. Its query names the
                // table as tb followed directly by the cut name, for example tbProduct.
                if (PrVar.r_HaveColumnSTT)
                {
                    streamWriter.Write("\t\tpublic int getMaxSTT()\n");
                    streamWriter.Write("\t\t{\n");
                    streamWriter.Write("\t\t    try\n");
                    streamWriter.Write("\t\t    {\n");
                    streamWriter.Write("\t\t        SqlCommand sqlComm = new SqlCommand(\"SELECT Max(STT) as STT FROM tb" + TableName + "\", Library.AccessDB.kn.conn);\n");
                    streamWriter.Write("\t\t        sqlComm.CommandType = CommandType.Text;\n");
                    // The generated code runs the scalar query twice: once to test for empty text,
                    // and once to parse the number. When MAX finds no rows it returns NULL, whose
                    // text is empty, so the method returns 0. A SqlException gives -1, which a
                    // caller can tell apart from both results.
                    streamWriter.Write("\t\t        if (sqlComm.ExecuteScalar().ToString() == \"\")\n");
                    streamWriter.Write("\t\t            return 0;\n");
                    streamWriter.Write("\t\t        else\n");
                    streamWriter.Write("\t\t            return int.Parse(sqlComm.ExecuteScalar().ToString());\n");
                    streamWriter.Write("\t\t    }\n");
                    streamWriter.Write("\t\t    catch (SqlException ex)\n");
                    streamWriter.Write("\t\t    {\n");
                    streamWriter.Write("\t\t        AccessDB.setError(ex);\n");
                    streamWriter.Write("\t\t        return -1;\n");
                    streamWriter.Write("\t\t    } \n");
                    streamWriter.Write("\t\t}\n");
                }
                #endregion
                //---------------------------------------------
                #region ?CSDL
                foreach (System.Collections.ArrayList array in table.ForeignKeys.Values)
                {
                    // Each value in ForeignKeys is an ArrayList of Column objects. Every column in
                    // every list gets a getDataTable_With_<column> method, and these methods use
                    // SqlCommand in both modes.
                    if (array.Count >= 1)
                    {
                        for (int j = 0; j < array.Count; j++)
                        {
                            Column column = (Column)array[j];
                            #region Table
                            string str = "\t\tpublic DataTable getDataTable_With_" + column.Name + "(";
                            // The parameter takes the column's own name, so inside the method that
                            // name refers to the parameter, which hides the property with the same
                            // name.
                            str = str + Utility.GetDataTypeCol(column) + " " + column.Name;
                            str = str + ")";
                            streamWriter.WriteLine(str);
                            streamWriter.WriteLine("\t\t{");
                            streamWriter.WriteLine("\t\t\ttry");
                            streamWriter.WriteLine("\t\t\t{");
                            // The procedure name st_<name>_SelectBy<column> is built inline, so no
                            // constant for it appears in the generated class.
                            streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(\"st_" + TableName + "_SelectBy" + column.Name + "\", Library.AccessDB.kn.conn);");
                            streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
                            streamWriter.WriteLine("\t\t\t\t//");
                            streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + ";");
                            streamWriter.WriteLine("\t\t\t\t//");
                            streamWriter.WriteLine("\t\t\t\tSqlDataAdapter sqlDTA = new SqlDataAdapter(sqlComm);");
                            streamWriter.WriteLine("\t\t\t\tDataTable dt = new DataTable();");
                            streamWriter.WriteLine("\t\t\t\tsqlDTA.Fill(dt);");
                            streamWriter.WriteLine("\t\t\t\treturn dt;");
                            streamWriter.WriteLine("\t\t\t}");
                            streamWriter.WriteLine("\t\t\tcatch (SqlException ex)");
                            streamWriter.WriteLine("\t\t\t{");
                            streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                            streamWriter.WriteLine("\t\t\t\treturn null;");
                            streamWriter.WriteLine("\t\t\t}");
                            streamWriter.WriteLine("\t\t}\n");
                            #endregion
                        }
                    }
                }
                #endregion
                //---------------------------------------------	
                #region insert
                if (Utility.MSsql)
                {
                    streamWriter.WriteLine("\t\t/// <summary>");
                    streamWriter.WriteLine("\t\t/// Thực hiện Insert dữ liệu.");
                    streamWriter.WriteLine("\t\t/// </summary>");
                    streamWriter.WriteLine("\t\t/// <returns></returns>");
                    streamWriter.WriteLine("\t\tpublic int doInsert()");
                    streamWriter.WriteLine("\t\t{");
                    streamWriter.WriteLine("\t\t\ttry");
                    streamWriter.WriteLine("\t\t\t{");
                    // Stored-procedure parameters are matched by name, so in this mode the order
                    // of the Add calls below does not decide which value goes where.
                    streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(st_" + TableName + "_Insert, Library.AccessDB.kn.conn);");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
                    streamWriter.WriteLine("\t\t\t\t//");
                    // Every column of the table is bound here but identity and row-guid columns,
                    // which the database fills.
                    foreach (Column column in table.Columns)
                    {
                        if (column.IsIdentity || column.IsRowGuidCol)
                            continue;
                        // A DateTime whose Year is 1 is the default DateTime value, so an unset
                        // date is sent as DBNull.Value and stored as NULL rather than as a year-1
                        // date. The test compares the database type name from GetDBTypeCol, not
                        // the C# type name.
                        if (Utility.GetDBTypeCol(column) == "DateTime")
                        {
                            streamWriter.WriteLine("\t\t\t\t//" + column.Name);
                            streamWriter.WriteLine("\t\t\t\tif (" + column.Name + ".Year == 1)");
                            streamWriter.WriteLine("\t\t\t\t{");
                            streamWriter.WriteLine("\t\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = DBNull.Value;");
                            streamWriter.WriteLine("\t\t\t\t}");
                            streamWriter.WriteLine("\t\t\t\telse");
                            streamWriter.WriteLine("\t\t\t\t{");
                            streamWriter.WriteLine("\t\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + ";");
                            streamWriter.WriteLine("\t\t\t\t}");
                        }
                        else
                        {
                            streamWriter.WriteLine("\t\t\t\t//" + column.Name);
                            streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + ";");
                        }
                    }
                    streamWriter.WriteLine("\t\t\t\t//Thực thi câu SQL.");
                    // The generated method returns 1 after ExecuteNonQuery whatever row count that
                    // call reports, and -1 after a caught provider exception.
                    streamWriter.WriteLine("\t\t\t\tsqlComm.ExecuteNonQuery() ;");
                    streamWriter.WriteLine("\t\t\t\treturn 1;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t\tcatch (SqlException  ex)");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                    streamWriter.WriteLine("\t\t\t\treturn -1;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t}");
                }
                else
                {
                    streamWriter.WriteLine("\t\t/// <summary>");
                    streamWriter.WriteLine("\t\t/// Thực hiện Insert dữ liệu.");
                    streamWriter.WriteLine("\t\t/// </summary>");
                    streamWriter.WriteLine("\t\t/// <returns></returns>");
                    streamWriter.WriteLine("\t\tpublic int doInsert()");
                    streamWriter.WriteLine("\t\t{");
                    streamWriter.WriteLine("\t\t\ttry");
                    streamWriter.WriteLine("\t\t\t{");
                    // Query-mode insert and delete open their command on AccessDB.conn(), while
                    // the query-mode reads use Library.AccessDB.kn.conn.
                    streamWriter.WriteLine("\t\t\t\tOleDbCommand sqlComm = new OleDbCommand(st_" + TableName + "_Insert, AccessDB.conn());");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.Text;");
                    streamWriter.WriteLine("\t\t\t\t//");
                    // Binding by position: the order of these Add calls is what the provider
                    // matches to the markers in the INSERT text, which leaves out identity and
                    // row-guid columns.
                    foreach (Column column in table.Columns)
                    {
                        if (column.IsIdentity || column.IsRowGuidCol)
                            continue;
                        if (Utility.GetDBTypeCol(column) == "DateTime")
                        {
                            streamWriter.WriteLine("\t\t\t\t//" + column.Name);
                            streamWriter.WriteLine("\t\t\t\tif (" + column.Name + ".Year == 1)");
                            streamWriter.WriteLine("\t\t\t\t{");
                            streamWriter.WriteLine("\t\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", OleDbType." + Utility.GetDBTypeCol_Ole(column) + ").Value = DBNull.Value;");
                            streamWriter.WriteLine("\t\t\t\t}");
                            streamWriter.WriteLine("\t\t\t\telse");
                            streamWriter.WriteLine("\t\t\t\t{");
                            streamWriter.WriteLine("\t\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", OleDbType." + Utility.GetDBTypeCol_Ole(column) + ").Value = " + column.Name + ";");
                            streamWriter.WriteLine("\t\t\t\t}");
                        }
                        else
                        {
                            streamWriter.WriteLine("\t\t\t\t//" + column.Name);
                            streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", OleDbType." + Utility.GetDBTypeCol_Ole(column) + ").Value = " + column.Name + ";");
                        }
                    }
                    streamWriter.WriteLine("\t\t\t\t//Thực thi câu SQL.");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.ExecuteNonQuery() ;");
                    streamWriter.WriteLine("\t\t\t\treturn 1;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t\tcatch (OleDbException  ex)");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                    streamWriter.WriteLine("\t\t\t\treturn -1;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t}");
                }
                #endregion
                #region update
                // doUpdate and doUpdateHidden are written only in stored-procedure mode.
                if (Utility.MSsql)
                {
                    streamWriter.WriteLine("\t\t/// <summary>");
                    streamWriter.WriteLine("\t\t/// Thực hiện update dữ liệu.");
                    streamWriter.WriteLine("\t\t/// </summary>");
                    streamWriter.WriteLine("\t\t/// <returns></returns>");
                    streamWriter.WriteLine("\t\tpublic int doUpdate()");
                    streamWriter.WriteLine("\t\t{");
                    streamWriter.WriteLine("\t\t\ttry");
                    streamWriter.WriteLine("\t\t\t{");
                    // doUpdate calls the procedure named by the st_<name>_Update constant.
                    streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(st_" + TableName + "_Update, Library.AccessDB.kn.conn);");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
                    streamWriter.WriteLine("\t\t\t\t//");
                    // Binds every column except one named exactly Hidden, including identity and
                    // row-guid columns, which the insert leaves out. Each key column sends
                    // @<column>_find from its _find property before @<column> from its current
                    // value.
                    foreach (Column column in table.Columns)
                    {
                        if (column.Name != "Hidden")
                        {
                            if (Utility.GetDBTypeCol(column) == "DateTime")
                            {
                                if (table.PrimaryKeys.Contains(column))
                                {
                                    streamWriter.WriteLine("\t\t\t\t//" + column.Name + "_find");
                                    // A key DateTime column sends its _find value without the Year
                                    // == 1 test, so only the new value can be turned into NULL.
                                    streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "_find\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + "_find;");
                                }
                                streamWriter.WriteLine("\t\t\t\t//" + column.Name);
                                streamWriter.WriteLine("\t\t\t\tif (" + column.Name + ".Year == 1)");
                                streamWriter.WriteLine("\t\t\t\t{");
                                streamWriter.WriteLine("\t\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = DBNull.Value;");
                                streamWriter.WriteLine("\t\t\t\t}");
                                streamWriter.WriteLine("\t\t\t\telse");
                                streamWriter.WriteLine("\t\t\t\t{");
                                streamWriter.WriteLine("\t\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + ";");
                                streamWriter.WriteLine("\t\t\t\t}");
                            }
                            else
                            {
                                if (table.PrimaryKeys.Contains(column))
                                {
                                    streamWriter.WriteLine("\t\t\t\t//" + column.Name + "_find");
                                    streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "_find\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + "_find;");
                                }
                                streamWriter.WriteLine("\t\t\t\t//" + column.Name);
                                streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + ";");
                            }
                        }
                    }
                    streamWriter.WriteLine("\t\t\t\tsqlComm.ExecuteNonQuery() ;");
                    streamWriter.WriteLine("\t\t\t\treturn 1 ;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t\tcatch (SqlException  ex)");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                    streamWriter.WriteLine("\t\t\t\treturn -1;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t}");

                    #region doUpdateHidden
                    streamWriter.WriteLine("\t\t/// <summary>");
                    streamWriter.WriteLine("\t\t/// Thực hiện update dữ liệu.");
                    streamWriter.WriteLine("\t\t/// </summary>");
                    streamWriter.WriteLine("\t\t/// <returns></returns>");
                    streamWriter.WriteLine("\t\tpublic int doUpdateHidden()");
                    streamWriter.WriteLine("\t\t{");
                    streamWriter.WriteLine("\t\t\ttry");
                    streamWriter.WriteLine("\t\t\t{");
                    // doUpdateHidden calls st_<name>_Update_Hidden and sends only the values
                    // picked by the loop below.
                    streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(st_" + TableName + "_Update_Hidden, Library.AccessDB.kn.conn);");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
                    streamWriter.WriteLine("\t\t\t\t//");
                    // index counts every column, so index == Count - 1 picks the last column in
                    // table.Columns, whatever its name. Example: Id (key), Name and Hidden bind
                    // @Id and @Hidden only. If the last column is itself a key it is bound once,
                    // since both tests share one branch.
                    int index = 0;
                    foreach (Column column in table.Columns)
                    {
                        if (table.PrimaryKeys.Contains(column) || index == table.Columns.Count - 1)
                        {
                            if (Utility.GetDBTypeCol(column) == "DateTime")
                            {
                                streamWriter.WriteLine("\t\t\t\t//" + column.Name);
                                streamWriter.WriteLine("\t\t\t\tif (" + column.Name + ".Year == 1)");
                                streamWriter.WriteLine("\t\t\t\t{");
                                streamWriter.WriteLine("\t\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = DBNull.Value;");
                                streamWriter.WriteLine("\t\t\t\t}");
                                streamWriter.WriteLine("\t\t\t\telse");
                                streamWriter.WriteLine("\t\t\t\t{");
                                streamWriter.WriteLine("\t\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + ";");
                                streamWriter.WriteLine("\t\t\t\t}");
                            }
                            else
                            {
                                streamWriter.WriteLine("\t\t\t\t//" + column.Name);
                                streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + ";");
                            }
                        }
                        index += 1;
                    }
                    streamWriter.WriteLine("\t\t\t\tsqlComm.ExecuteNonQuery() ;");
                    streamWriter.WriteLine("\t\t\t\treturn 1 ;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t\tcatch (SqlException  ex)");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                    streamWriter.WriteLine("\t\t\t\treturn -1;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t}");

                    #endregion
                }

                // doUpdateList depends only on PrVar.r_IsTableListCT, not on the provider flag. It
                // always uses SqlCommand and the procedure st_<name>_Update_List.
                if (PrVar.r_IsTableListCT)
                {
                    streamWriter.Write("\t\t/// <summary>\n");
                    streamWriter.Write("\t\t///  Thực hiện update dữ liệu với table là kiểu List.\n");
                    streamWriter.Write("\t\t/// </summary>\n");
                    streamWriter.Write("\t\t/// <returns></returns>\n");
                    streamWriter.Write("\t\tpublic int doUpdateList()\n");
                    streamWriter.Write("\t\t{\n");
                    streamWriter.Write("\t\t    try\n");
                    streamWriter.Write("\t\t    {\n");
                    streamWriter.Write("\t\t        SqlCommand sqlComm = new SqlCommand(\"st_" + TableName + "_Update_List\", Library.AccessDB.kn.conn);\n");
                    streamWriter.Write("\t\t        sqlComm.CommandType = CommandType.StoredProcedure;\n");
                    streamWriter.Write("\t\t        //\n");
                    streamWriter.Write("\t\t        //STT\n");
                    // @STT is bound first as an Int from a member named STT. Each key column then
                    // adds its _find value and its current value; non-key columns are not sent.
                    streamWriter.Write("\t\t        sqlComm.Parameters.Add(\"@STT\", SqlDbType.Int).Value = STT;\n");
                    foreach (Column column in table.Columns)
                    {
                        if (table.PrimaryKeys.Contains(column))
                        {
                            streamWriter.Write("\t\t        //" + column.Name + "_find\n");
                            streamWriter.Write("\t\t        sqlComm.Parameters.Add(\"@" + column.Name + "_find\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + "_find;\n");
                            streamWriter.Write("\t\t        //" + column.Name + "\n");
                            streamWriter.Write("\t\t        sqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + ";\n");
                        }
                    }
                    streamWriter.Write("\t\t        sqlComm.ExecuteNonQuery();\n");
                    streamWriter.Write("\t\t        return 1;\n");
                    streamWriter.Write("\t\t    }\n");
                    streamWriter.Write("\t\t    catch (SqlException ex)\n");
                    streamWriter.Write("\t\t    {\n");
                    streamWriter.Write("\t\t        AccessDB.setError(ex);\n");
                    streamWriter.Write("\t\t        return -1;\n");
                    streamWriter.Write("\t\t    }\n");
                    streamWriter.Write("\t\t}\n");
                }
                #endregion
                //---------------------------------------------
                #region delete
                if (Utility.MSsql)
                {
                    streamWriter.WriteLine("\t\t/// <summary>");
                    streamWriter.WriteLine("\t\t/// Thực hiện xóa dữ liệu.");
                    streamWriter.WriteLine("\t\t/// </summary>");
                    streamWriter.WriteLine("\t\t/// <returns></returns>");
                    streamWriter.WriteLine("\t\tpublic int doDelete()");
                    streamWriter.WriteLine("\t\t{");
                    streamWriter.WriteLine("\t\t\ttry");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tSqlCommand sqlComm = new SqlCommand(st_" + TableName + "_Delete, Library.AccessDB.kn.conn);");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.StoredProcedure;");
                    streamWriter.WriteLine("\t\t\t\t//;\n");
                    // Delete binds the current key properties, not the _find ones, so it removes
                    // the row whose key the object holds now.
                    foreach (Column column in table.PrimaryKeys)
                        streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", SqlDbType." + Utility.GetDBTypeCol(column) + ").Value = " + column.Name + " ;");
                    streamWriter.WriteLine("\t\t\t\t//");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.ExecuteNonQuery() ;");
                    streamWriter.WriteLine("\t\t\t\treturn 1 ;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t\tcatch (SqlException ex)");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                    streamWriter.WriteLine("\t\t\t\treturn -1;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t}\n");
                }
                else
                {
                    streamWriter.WriteLine("\t\t/// <summary>");
                    streamWriter.WriteLine("\t\t/// Thực hiện xóa dữ liệu.");
                    streamWriter.WriteLine("\t\t/// </summary>");
                    streamWriter.WriteLine("\t\t/// <returns></returns>");
                    streamWriter.WriteLine("\t\tpublic int doDelete()");
                    streamWriter.WriteLine("\t\t{");
                    streamWriter.WriteLine("\t\t\ttry");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tOleDbCommand sqlComm = new OleDbCommand(st_" + TableName + "_Delete, AccessDB.conn());");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.CommandType = CommandType.Text;");
                    streamWriter.WriteLine("\t\t\t\t//;\n");
                    // Positional binding again: PrimaryKeys is walked in the same order as the key
                    // markers in the DELETE text.
                    foreach (Column column in table.PrimaryKeys)
                        streamWriter.WriteLine("\t\t\t\tsqlComm.Parameters.Add(\"@" + column.Name + "\", OleDbType." + Utility.GetDBTypeCol_Ole(column) + ").Value = " + column.Name + " ;");
                    streamWriter.WriteLine("\t\t\t\t//");
                    streamWriter.WriteLine("\t\t\t\tsqlComm.ExecuteNonQuery() ;");
                    streamWriter.WriteLine("\t\t\t\treturn 1 ;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t\tcatch (OleDbException ex)");
                    streamWriter.WriteLine("\t\t\t{");
                    streamWriter.WriteLine("\t\t\t\tAccessDB.setError(ex);");
                    streamWriter.WriteLine("\t\t\t\treturn -1;");
                    streamWriter.WriteLine("\t\t\t}");
                    streamWriter.WriteLine("\t\t}\n");
                }
                #endregion
            }
            //---------------------------------------------	
            streamWriter.WriteLine("\t}\n");
            streamWriter.WriteLine("}");
            #endregion
        }
        #endregion
    }
}
