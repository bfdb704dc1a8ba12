/*
 * Reads the table, column and key layout of the database named in a connection string and feeds it
 * to the file generators. Generate opens one connection, lists the tables, and calls QueryTable
 * for each to fill a Table with its columns, primary-key columns and foreign-key column groups.
 * The connection is closed before any file is written, so every generator works only from these
 * in-memory Table objects. Output folders come from the database name and are created only when at
 * least one table exists; the type code chooses which files each table gets, and system files are
 * written once at the end.
 */
using System;
using System.Collections;
using System.Data.SqlClient;

namespace GenBLLayer
{
    /// <summary>
    /// Holds only static members and is the entry point that ties the schema reading to every
    /// generator.
    /// </summary>
    public sealed class Generator
    {
        /// <summary>
        /// The private constructor keeps callers from creating instances, so Generate is always
        /// called through the type.
        /// </summary>
        private Generator()
        {

        }
        
        /// <summary>
        /// Reads all table metadata first, then writes files; cutprefix is handed to every
        /// generator, and type picks the set of outputs per table.
        /// </summary>
        public static void Generate(string connectionString, string grantLoginName, string storedProcedurePrefix, bool createMultipleFiles

, string targetNamespace, int cutprefix,int type)

        {
            // Collects one Table per database table, in the order the table query returns them,
            // for the writing loop after the connection closes.
            ArrayList tables = new ArrayList();
           // The ASP.NET generator also keeps the prefix-cut value in shared static state; it is
           // set before anything runs, so it holds for every table in this run and is overwritten
           // by the next call.
           CsGenASPNET._CutPrefix = cutprefix;
            // All output paths are relative and built only from the database name, so a database
            // named Shop gives folders such as Shop\SQL\ and Shop\Business\.
            string DataBasename, fileSQLPath, fileCSharpPath ,fileASPNETPath,fileHTMLPath,fileJAVASCRIPTPath ;
                        string SYSPath;
                        string CALPath;

                        using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Database is read from the connection settings before Open, so the folder names
                // come from the connection string itself.
                DataBasename = connection.Database;
                SYSPath = DataBasename + "\\SYSTEM\\";
                fileSQLPath = DataBasename + "\\SQL\\";
                fileCSharpPath = DataBasename + "\\Business\\";
                fileASPNETPath = DataBasename + "\\ASPNET\\";
                fileHTMLPath = DataBasename + "\\HTML\\";
                fileJAVASCRIPTPath = DataBasename + "\\JAVASCRIPT\\";
                CALPath = DataBasename + "\\CALENDER\\";

                connection.Open();
                
                System.Data.DataTable tableData = new System.Data.DataTable();
                // The same database name is passed to the table query, so only that database's
                // tables are listed.
                SqlDataAdapter tableDataAdapter = new SqlDataAdapter(Utility.GetTableQuery(connection.Database), connection);
                tableDataAdapter.SelectCommand.Parameters.AddWithValue("@DatabaseName", connection.Database);
                tableDataAdapter.Fill(tableData);
                foreach (System.Data.DataRow tableRow in tableData.Rows)
                {
                    Table table = new Table();
                    table.Name = (string)tableRow["TABLE_NAME"];
                    // When the metadata row has no alias, the table name doubles as its
                    // programmatic name, so generators can always read ProgrammaticAlias without a
                    // null check.
                    if (tableRow["ProgrammaticAlias"] == DBNull.Value)
                        table.ProgrammaticAlias = table.Name;
                    else
                        table.ProgrammaticAlias = (string)tableRow["ProgrammaticAlias"];

                    // Column and key queries run on the same open connection while the table list
                    // is read, so all metadata is gathered in one session.
                    QueryTable(connection, table);
                    tables.Add(table);
                }
            }
                
                // With no tables, nothing at all is written: no folders, no user queries, no
                // system files, and deleteStore is not called.
                if (tables.Count > 0)
                {
                   Utility.CreateSubDirectory(fileCSharpPath,true);
                    Utility.CreateSubDirectory(fileSQLPath, true);
                    Utility.CreateSubDirectory(fileASPNETPath, true);
                    Utility.CreateSubDirectory(fileHTMLPath, true);
                    Utility.CreateSubDirectory(fileJAVASCRIPTPath, true);
                    Utility.CreateSubDirectory(SYSPath, true);
                    Utility.CreateSubDirectory(CALPath, true);
                    // User queries are written once per database, into the SQL folder, before any
                    // per-table stored procedure.
                    SqlGenerator.CreateUserQueries(DataBasename, grantLoginName, fileSQLPath, createMultipleFiles);
                    foreach (Table table in tables)
                    {
                        // Runs for every table before that table's generators are called, whatever
                        // the type value is.
                        PrVar.runProcess(table,cutprefix);
                      
                                // Only the values 1, 2 and 3 write per-table files; any other
                                // value still creates the folders, user queries and system files.
                                switch (type)
                                {
                                    // Type 1 writes SQL stored procedure scripts only, into the
                                    // SQL folder.
                                    case 1:
                                        //生成语句  SQL 

                                                     SqlGenerator.CreateInsertStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                                        SqlGenerator.CreateUpdateStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                                        SqlGenerator.CreateUpdateHiddenStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                                        SqlGenerator.CreateDeleteStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                      

                                                        SqlGenerator.CreateDeleteByStoredProcedures(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                        SqlGenerator.CreateSelectStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                       
                                            SqlGenerator.CreateSelectAllStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath,createMultipleFiles,cutprefix);
                                        
                                        SqlGenerator.CreateSelectAll_ID_StoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                        SqlGenerator.CreateSelectByStoredProcedures(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                        break;
                                    // Type 2 writes only the business class into Business and the
                                    // page code into ASPNET, with no SQL scripts.
                                    case 2:
                                        //C#
                                        CsGenerator.CreatBLCalssMy(table, targetNamespace, fileCSharpPath, cutprefix);//直接编译形式
                                        CsGenASPNET.CreatBLCalssMyASPNET(table, targetNamespace, fileASPNETPath, cutprefix);
                                        break;
                                    // Type 3 writes everything type 1 does plus the UpdateList and
                                    // SelectAllHidden procedures, then the type 2 classes and the
                                    // HTML and JavaScript files.
                                    case 3:
                                       // ASPNET
                                            //生成语句  SQL 

                                                        SqlGenerator.CreateInsertStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                                        SqlGenerator.CreateUpdateStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                                        SqlGenerator.CreateUpdateHiddenStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                                        SqlGenerator.CreateUpdateListStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                                        SqlGenerator.CreateDeleteStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                                  
                                       

                                        SqlGenerator.CreateDeleteByStoredProcedures(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                            SqlGenerator.CreateSelectStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                            SqlGenerator.CreateSelectAllStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                        SqlGenerator.CreateSelectAllHiddenStoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles, cutprefix);
                                        SqlGenerator.CreateSelectAll_ID_StoredProcedure(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                        SqlGenerator.CreateSelectByStoredProcedures(table, grantLoginName, storedProcedurePrefix, fileSQLPath, createMultipleFiles,cutprefix);
                                        //C#
                                        CsGenerator.CreatBLCalssMy(table, targetNamespace, fileCSharpPath, cutprefix);//直接编译形式
                                        CsGenASPNET.CreatBLCalssMyASPNET(table, targetNamespace, fileASPNETPath, cutprefix);
                                        CsGenHTML.CreatInterfaceHTML(table, targetNamespace, fileHTMLPath, cutprefix);
                                        CsJAVASCRIPT.CreatInterfaceJS(table, targetNamespace, fileJAVASCRIPTPath, cutprefix);
                                        break;
                                }
                        // Clears this table's foreign-key names before the next table is written.
                        PrVar.deleteStore();
                    }
                    //生成基础树形结构
                    CsGenTreeSYS.CreatPathSYS(targetNamespace, SYSPath);
                    CsCalender.CreatCalendar(targetNamespace, CALPath);
                    
                }
        }

        /// <summary>
        /// Fills table.Columns, table.PrimaryKeys and table.ForeignKeys from three metadata
        /// queries; the key lists hold the same Column objects as Columns, so they must be read
        /// after the columns are loaded.
        /// </summary>
        private static void QueryTable(SqlConnection connection, Table table)
        {
            System.Data.DataTable columnData = new System.Data.DataTable();
            SqlDataAdapter queryDataAdapter = new SqlDataAdapter(Utility.GetColumnQuery(table.Name), connection);
            queryDataAdapter.SelectCommand.Parameters.AddWithValue("@TableName", table.Name);
            queryDataAdapter.Fill(columnData);
            foreach (System.Data.DataRow dataRow in columnData.Rows)
            {
                Column column = new Column();
                column.Name = dataRow["COLUMN_NAME"].ToString();
                column.Type = dataRow["DATA_TYPE"].ToString();
                // Precision and Scale are kept as strings; a DBNull value becomes an empty string
                // through ToString.
                column.Precision = dataRow["NUMERIC_PRECISION"].ToString();
                column.Scale = dataRow["NUMERIC_SCALE"].ToString();
                // As with tables, a missing column alias falls back to the column name.
                if (dataRow["ProgrammaticAlias"] == DBNull.Value)
                    column.ProgrammaticAlias = column.Name;
                else
                    column.ProgrammaticAlias = dataRow["ProgrammaticAlias"].ToString();

                // When the row has no character length, COLUMN_LENGTH is used instead, so Length
                // is filled for every column.
                if (dataRow["CHARACTER_MAXIMUM_LENGTH"] != DBNull.Value)
                {
                    column.Length = dataRow["CHARACTER_MAXIMUM_LENGTH"].ToString();
                }
                else
                {
                    column.Length = dataRow["COLUMN_LENGTH"].ToString();
                }
                // Each flag is set only when the value reads exactly "1"; any other value, DBNull
                // included, leaves the flag as it was.
                if (dataRow["IsRowGuidCol"].ToString() == "1")
                    column.IsRowGuidCol = true;
                if (dataRow["IsIdentity"].ToString() == "1")
                    column.IsIdentity = true;
                if (dataRow["IsComputed"].ToString() == "1")
                    column.IsComputed = true;

                table.Columns.Add(column);
             }

            // Primary-key columns are added in the order the key list returns them, which keeps
            // the order of a composite key.
            System.Data.DataTable primaryKeys = Utility.GetPrimaryKeyList(connection, table.Name);
            //主键表 
              foreach (System.Data.DataRow pRow in primaryKeys.Rows)
                    {
                       string primaryKeyName = pRow["COLUMN_NAME"].ToString();//PrimaryKey 列 字段信息

                        foreach (Column column in table.Columns)
                        {
                            // Names are compared exactly and case-sensitively; a key row with no
                            // matching column adds nothing, and the break stops after the first
                            // match.
                            if (column.Name == primaryKeyName)
                            {
                                table.PrimaryKeys.Add(column);
                                break;
                            }
                }

            

            }

            // Foreign keys are grouped by constraint name, one row per column: two rows for FK_A
            // with columns CustId and Region give one FK_A entry holding both columns in row
            // order.
            System.Data.DataTable foreignKeys = Utility.GetForeignKeyList(connection, table.Name);
           foreach (System.Data.DataRow foreignKeyRow in foreignKeys.Rows)
            {
                string foreignKeyName = foreignKeyRow["FK_NAME"].ToString();
                string columnName = foreignKeyRow["FKCOLUMN_NAME"].ToString();
                // The group is created on its first row, so it exists even when none of its
                // columns matches a table column, leaving an empty list.
                if (!table.ForeignKeys.ContainsKey(foreignKeyName))
                {
                    table.ForeignKeys.Add(foreignKeyName, new ArrayList());
                }
                // The stored list is taken back out and changed in place, so each later row for
                // the same constraint adds to that same group.
                ArrayList columns = (ArrayList)table.ForeignKeys[foreignKeyName];
                foreach (Column column in table.Columns)
                {
                    if (column.Name == columnName)
                    {
                        columns.Add(column);
                        break;
                    }
                }

            }
        
        }

    }
}
