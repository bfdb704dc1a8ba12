/*
 * Writes one JavaScript file of client-side input checks for a table. Both entry points store
 * cutPrefix in the shared static _CutPrefix, derive a file name by dropping that many leading
 * characters, open path + name + ".js" and pass the writer to CreatPro. CreatPro refills the
 * static arrForeign list with the table's foreign-key column names, then writes the bN, bProSave
 * and bProSearch variables and two functions, testinput and testSearch, each made of per-column
 * checks. Because the state is static, concurrent generations would overwrite each other's prefix
 * and foreign-key list.
 */
using System;
using System.Collections;
using System.IO;

namespace GenBLLayer
{
    /// <summary>
    /// Generates JavaScript validation code for a table.
    /// </summary>
    class CsJAVASCRIPT
    {
        /// <summary>
        /// Overwritten by each entry point before any use, so it holds the value from the latest
        /// call.
        /// </summary>
        static public int _CutPrefix;


        /// <summary>
        /// Private so the class is never instantiated; all members are static.
        /// </summary>
        private CsJAVASCRIPT()
        {
        }

        internal static void CreatInterfaceJS(Table table,
            string targetNamespace, string path, int cutPrefix)
        {
            _CutPrefix = cutPrefix;

            // Substring throws ArgumentOutOfRangeException when cutPrefix exceeds the alias
            // length; e.g. alias "tblUser" with cutPrefix 3 gives "User", written to path +
            // "User.js".
            string fileName = table.ProgrammaticAlias.Substring(_CutPrefix);

            // path is concatenated directly, so it must already end with a directory separator; an
            // existing file of that name is overwritten.
            StreamWriter streamWriterCS = new StreamWriter(path + fileName + ".js");

            // The finally block closes the file even if CreatPro throws, leaving a partly written
            // .js file behind.
            try
            {
                CreatPro(table, streamWriterCS);

                streamWriterCS.Flush();
            }
            finally
            {
                streamWriterCS.Close();
            }
        }

        internal static void CreatBLCalss(Table table,
            string targetNamespace, string path, int cutPrefix)
        {
            _CutPrefix = cutPrefix;

            string tableName = Utility.FormatPascal(table.ProgrammaticAlias);
            // Unlike CreatInterfaceJS, the prefix is cut after Pascal formatting, so cutPrefix
            // counts characters of the formatted name.
            string fileName = tableName.Substring(_CutPrefix);

            StreamWriter streamWriterCS = new StreamWriter(path + fileName + ".js");

            try
            {
                CreatPro(table, streamWriterCS);

                streamWriterCS.Flush();
            }
            finally
            {
                streamWriterCS.Close();
            }
        }

        /// <summary>
        /// Filled by CreatPro and read by isFr; it holds only the column names from the latest
        /// table.
        /// </summary>
        public static ArrayList arrForeign = new ArrayList();

        /// <summary>
        /// Returns true when the trimmed name equals any trimmed entry, using case-sensitive
        /// comparison; the loop keeps running after a match, and an empty list yields false.
        /// </summary>
        private static bool isFr(string name)
        {
            bool _kq = false;
            for (int i = 0; i < arrForeign.Count; i++)
            {
                string n = arrForeign[i].ToString().Trim();
                if (name.Trim().Equals(n))
                {
                    _kq = true;
                }
            }
            return _kq;


        }

        private static void CreatPro(Table table, StreamWriter streamWriter)
        {
            arrForeign.Clear();
            // Each ForeignKeys value is an ArrayList of Column objects; a column in several keys
            // is added more than once, which isFr tolerates.
            foreach (ArrayList columns in table.ForeignKeys.Values)
            {

                for (int i = 0; i < columns.Count; i++)
                {
                    Column cl = (Column)columns[i];

                    arrForeign.Add(cl.Name);


                }
            }

            // bN is prepended to every control id in the generated calls, which are built as 'txt'
            // + column name, e.g. bN+'txtEmail'.
            if (PrVar.r_IsTableList)
                streamWriter.Write("var bN = '';\n");
            else
                streamWriter.Write("var bN = 'ctl00_ContentPlaceHolder1_';\n");
            

            // The last argument of the save checks is bProSave and of the search checks
            // bProSearch.
            streamWriter.Write("var bProSave = 'lưu';\n");
            streamWriter.Write("var bProSearch = 'tìm kiếm';\n");



            //Kiem tra du lieu
            streamWriter.Write("function testinput()\n");
            streamWriter.Write("{\n");

            // Checks run in table.Columns order; a column whose type matches none of the listed
            // strings gets no check, and the type test is exact and case-sensitive.
            foreach (Column col in table.Columns)
            {
                //Truong khoa
                if (table.PrimaryKeys.Contains(col))
                {
                    //Text
                    if (col.Type == "nvarchar" || col.Type == "varchar")
                    {
                        // Matches "Email" anywhere in the name, case-sensitively, so "WorkEmail"
                        // also gets testEmail.
                        if (col.Name.IndexOf("Email") != -1)
                        { 
                            streamWriter.Write("    if(!testEmail(false,bN+'txt" + col.Name + "'," + col.Length.ToString() + ",bProSave))\n");
                            streamWriter.Write("         return false;\n");
                        }
                        else
                        {
                            // For a key column Code of type nvarchar and length 10 this emits
                            // testText(false,bN+'txtCode','<label> (mã khoá chính)!',10,bProSave),
                            // with the label from VietnameseLabels.getVN.
                            streamWriter.Write("    if(!testText(false,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + " (mã khoá chính)!'" + "," + col.Length.ToString() + ",bProSave))\n");
                            streamWriter.Write("       return false;\n");
                        }
                    }
                    //Ngay thang
                    if (col.Type == "datetime")
                    {
                        streamWriter.Write("     if(!testDate(false,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + " (mã khoá chính)!'" + ",bProSave))\n");
                        streamWriter.Write("          return false;\n");
                    }

                    //So
                    if (col.Type == "int" || col.Type == "numeric")
                    {
                        // The length is emitted as a quoted string here.
                        streamWriter.Write("    if(!testNumber(false,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + "'," + "'" + col.Length + "'" + ",bProSave))\n");
                        streamWriter.Write("         return false;\n");
                    }

                }
                else if (col.Name != "Hidden")
                {
                    // Foreign-key membership is checked before type, so a foreign-key column
                    // always gets testInCbo whatever its type.
                    if (isFr(col.Name))
                    {
                        streamWriter.Write("    if(!testInCbo(bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + "'))\n");
                        streamWriter.Write("         return false;\n");
                      
                    }
                    else
                    {

                        //Text
                        if (col.Type == "nvarchar" || col.Type == "varchar")
                        {
                            if (col.Name.IndexOf("Email") != -1)
                            {
                                streamWriter.Write("    if(!testEmail(true,bN+'txt" + col.Name + "'," + col.Length.ToString() + ",bProSave))\n");
                                streamWriter.Write("         return false;\n");
                            }
                            else if (col.Name.IndexOf("GioiTinh") != -1)
                            {


                                // Columns whose name contains "GioiTinh" are checked against the
                                // fixed semicolon-separated list 'Nam;Nữ' and pass false as the
                                // first argument, unlike other non-key text columns.
                                streamWriter.Write("    if(!testInList(false,bN+'txt" + col.Name + "'," + "'Nam;Nữ','" + VietnameseLabels.getVN(col.Name) + "'," + col.Length + "))\n");
                                streamWriter.Write("        return false;\n");
                            }
                            else
                            {

                                // Non-key checks pass true as the first argument, while key-column
                                // checks pass false.
                                streamWriter.Write("    if(!testText(true,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + "'," + col.Length + ",bProSave))\n");
                                streamWriter.Write("        return false;\n");
                            }
                        }
                        //Ngay thang
                        if (col.Type == "datetime")
                        {


                            streamWriter.Write("     if(!testDate(true,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + "'" + ",bProSave))\n");
                            streamWriter.Write("          return false;\n");
                        }

                        //So
                        if (col.Type == "int" || col.Type == "numeric")
                        {
                            streamWriter.Write("    if(!testNumber(true,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + "'," + "'" + col.Length + "'" + ",bProSave))\n");
                            streamWriter.Write("         return false;\n");
                        }
                    }
                    
                }



            }
            // Each emitted check returns false on failure, so the generated function stops at the
            // first failing column and reaches this line only when all pass.
            streamWriter.Write("    return true;\n");
            streamWriter.Write("}\n");

            //Kiem ta search
            streamWriter.Write("function testSearch()\n");
            streamWriter.Write("{\n");
            // testSearch emits checks only for primary-key columns; other columns and arrForeign
            // are not consulted.
            foreach (Column col in table.Columns)
            {
                //Truong khoa
                if (table.PrimaryKeys.Contains(col))
                {
                    //Text
                    if (col.Type == "nvarchar" || col.Type == "varchar")
                    {
                        if (col.Name.IndexOf("Email") != -1)
                        {
                            streamWriter.Write("    if(!testEmail(false,bN+'txt" + col.Name + "'," + col.Length.ToString() + ",bProSearch))\n");
                            streamWriter.Write("         return false;\n");
                        }
                        else
                        {
                            streamWriter.Write("    if(!testText(false,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + " (mã khoá chính)!'" + "," + col.Length.ToString() + ",bProSearch))\n");
                            streamWriter.Write("       return false;\n");
                        }
                    }
                    //Ngay thang
                    if (col.Type == "datetime")
                    {
                        streamWriter.Write("     if(!testDate(false,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + " (mã khoá chính)!'" + ",bProSearch))\n");
                        streamWriter.Write("          return false;\n");
                    }

                    //So
                    if (col.Type == "int" || col.Type == "numeric")
                    {
                        // Here the length is emitted as a bare number, unlike the quoted length in
                        // testinput.
                        streamWriter.Write("    if(!testNumber(false,bN+'txt" + col.Name + "'," + "'" + VietnameseLabels.getVN(col.Name) + "'," + col.Length + ",bProSearch))\n");
                        streamWriter.Write("         return false;\n");
                    }

                }
            }
            streamWriter.Write("    return true;\n");
            streamWriter.Write("}\n");
        }

    }
}
