/*
 * Writes the C# source of an ASP.NET page class for one database table. Each entry point opens a
 * file named after the table alias, writes a header and the opening of the namespace and class,
 * then passes the same writer to CreatPro. CreatPro emits the event handlers and helpers and
 * writes the two closing braces. The static _CutPrefix carries the number of leading name
 * characters to drop from the entry point into CreatPro, so it has to be set before CreatPro runs.
 * Column types, primary keys, foreign keys and the PrVar flags decide which statements appear in
 * the emitted page.
 */
using System;
using System.Collections;
using System.IO;

namespace GenBLLayer
{
    internal class CsGenASPNET
    {
        // Cắt chuổi tiền tố.
        public static int _CutPrefix;
        /// <summary>
        /// Counts the primary key parameters already written while the lookup call for
        /// grdMain_SelectedIndexChanged is built; CreatPro resets it to 0 before that loop and
        /// nothing else in this class reads it.
        /// </summary>
        public static int pos;

        /// <summary>
        /// A private constructor keeps the class from being instantiated; every member is static
        /// and works on a writer passed in.
        /// </summary>
        private CsGenASPNET()
        {
        }

        /// <summary>
        /// Tạo file cs cho 1 bảng trong cơ sở dữ liệu dạng thô
        /// </summary>
        internal static void CreatBLCalssMyASPNET(Table table, string targetNamespace, string path, int cutPrefix)
        {
            // CreatPro reads this shared value to trim table.Name, so it has to be stored before
            // CreatPro is called below.
            _CutPrefix = cutPrefix;
            // Drops the first cutPrefix characters of the alias, e.g. alias "tblBook" with
            // cutPrefix 3 gives "Book" and the file Book.cs; a cutPrefix larger than the alias
            // length makes Substring throw ArgumentOutOfRangeException before any file is opened.
            // path is prepended as it is, so it needs its trailing directory separator.
            string className = table.ProgrammaticAlias.Substring(_CutPrefix);
            // mở và ghi file
            StreamWriter streamWriter = new StreamWriter(path + className + ".cs");
            // The header records the class name and Utility.strTenNguoiGen; the using directives
            // supply the System.Web.UI.WebControls types the emitted handlers use, such as
            // ImageClickEventArgs, CheckBox and GridViewCommandEventArgs, and System.Data for
            // DataTable.
            streamWriter.WriteLine("//----------------------------------------------------------------");
            streamWriter.WriteLine("//Tên Class: " + className);
            streamWriter.WriteLine("//Người thực hiện: " + Utility.strTenNguoiGen);
            streamWriter.WriteLine("//-----------------------------------------------------------------");
            streamWriter.Write("using System;\n");
            streamWriter.Write("using System.Data;\n");
            streamWriter.Write("using System.Configuration;\n");
            streamWriter.Write("using System.Collections;\n");
            streamWriter.Write("using System.Web;\n");
            streamWriter.Write("using System.Web.Security;\n");
            streamWriter.Write("using System.Web.UI;\n");
            streamWriter.Write("using System.Web.UI.WebControls;\n");
            streamWriter.Write("using System.Web.UI.WebControls.WebParts;\n");
            streamWriter.Write("using System.Web.UI.HtmlControls;\n");
            // The class and namespace opened here are left open: CreatPro writes their closing
            // braces at its end, so the file is complete only once CreatPro returns. The class
            // name comes from the alias, while the names inside the class come from table.Name.
            streamWriter.WriteLine("namespace " + targetNamespace + " {");
            streamWriter.WriteLine("\tpublic class " + className + "\n\t{");
            // Tạo phương thức
            try
            {
                // All members come from CreatPro for the same table, so this entry point and
                // CreatBLCalss differ only in file name, class name, header and using lines.
                CreatPro(table, streamWriter);

                // Flush pushes the buffered text out before the finally block closes the writer.
                streamWriter.Flush();
            }
            finally
            {
                // Đóng file, even when CreatPro throws.
                streamWriter.Close();
            }
        }
        /// <summary>
        /// Tạo file class cho 1 bảng trong cơ sở dữ liệu
        /// </summary>
        internal static void CreatBLCalss(Table table, string targetNamespace, string path, int cutPrefix)
        {
            // Set first for the same reason as in CreatBLCalssMyASPNET: CreatPro trims table.Name
            // with it.
            _CutPrefix = cutPrefix;
            // Here the prefix is cut after Utility.FormatPascal, so cutPrefix counts characters of
            // the formatted alias. The class and file then get a "Cls_" prefix: if the formatted
            // name is "TblBook", cutPrefix 3 leaves "Book" and the file Cls_Book.cs.
            string tblName = Utility.FormatPascal(table.ProgrammaticAlias).Substring(_CutPrefix);
            string className = "Cls_" + tblName;
            // mở và ghi file
            StreamWriter streamWriter = new StreamWriter(path + className + ".cs");
            streamWriter.WriteLine("//-----------------------------------------------------");
            streamWriter.WriteLine("//Tên Class: " + className);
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
            // These using directives name Enterprise Library namespaces, so the generated file
            // compiles only in a project that references those assemblies.
            streamWriter.WriteLine("using System.Data;\nusing Microsoft.Practices.EnterpriseLibrary.Common;\nusing Microsoft.Practices.EnterpriseLibrary.Configuration;\nusing Microsoft.Practices.EnterpriseLibrary.Data;");
            streamWriter.WriteLine();
            streamWriter.WriteLine("using " + targetNamespace + ";");
            streamWriter.WriteLine();
            // thuộc tính namespace
            streamWriter.WriteLine("namespace " + targetNamespace + " {");
            // As in the other entry point, the class and namespace braces opened here are closed
            // by CreatPro.
            streamWriter.WriteLine("\tpublic class " + className + "\n\t{");
            // Tạo phương thức
            try
            {
                CreatPro(table, streamWriter);

                streamWriter.Flush();
            }
            finally
            {
                // Đóng file, even when CreatPro throws.
                streamWriter.Close();
            }
        }
        /// <summary>
        /// Tạo các phương thức cần thiết cho 1 bảng
        /// </summary>
        /// <param name="table">Bảng cần tạo lớp</param>
        /// <param name="streamWriter">File dùng ghi </param>
        private static void CreatPro(Table table,StreamWriter streamWriter)
        {
            // Base cell offset for reading key cells from grdMain in the emitted selection
            // handler; the delete and hide handlers write the matching literal 3 or 2 instead.
            int length = 2;
            // Xóa bỏ tiền tố trong tên bảng
            string tblName = table.Name.Substring(_CutPrefix);

             // tblName comes from table.Name, not from the alias used for the file and class name.
             // It is used in the business class name Cls_<tblName>, the field cl<tblName> and the
             // session key; e.g. Name "tblBook" with prefix 3 gives Library.Business.Cls_Book
             // clBook.
             streamWriter.Write("\t\t//Variable process Entity " + tblName + ".\n");
             // Every emitted handler that uses this field first assigns a new Library.Business
             // object to it.
             streamWriter.Write("\t\tLibrary.Business.Cls_" + tblName + " cl"+tblName+";\n");
             // On the first request only, the emitted Page_Load shows the list view, sets the
             // button tooltips, fills every foreign key drop-down and reports an empty grid;
             // postbacks skip all of this. Library.FormatDate.setFormatDate runs on every request,
             // postbacks included.
             streamWriter.Write("\t\tprotected void Page_Load(object sender, EventArgs e)\n");
             streamWriter.Write("\t\t{\n");
             streamWriter.Write("\t\t\tLibrary.FormatDate.setFormatDate(); \n");
             streamWriter.Write("\t\t\tif (!IsPostBack)\n");
             streamWriter.Write("\t\t\t{\n");
             streamWriter.Write("\t\t\t\tsetStateCtr(false);\n");
             streamWriter.Write("\t\t\t    //\n");
             streamWriter.Write("\t\t\t    cmdAdd.ToolTip = Library.Common.str_ToolTip_cmdAdd;\n");
             streamWriter.Write("\t\t\t    cmdAddNew.ToolTip = Library.Common.str_ToolTip_cmdAdd;\n");
             streamWriter.Write("\t\t\t    cmdDelete.ToolTip = Library.Common.str_ToolTip_cmdDelete;\n");
             streamWriter.Write("\t\t\t    cmdHidden.ToolTip = Library.Common.str_ToolTip_cmdHidden;\n");
             streamWriter.Write("\t\t\t    cmdList.ToolTip = Library.Common.str_ToolTip_cmdList;\n");
             streamWriter.Write("\t\t\t    cmdSave.ToolTip = Library.Common.str_ToolTip_cmdSave;\n");
             // Walks table.ForeignKeys in the same order as the loop near the end of CreatPro that
             // emits the setList methods, so each call written here has a matching method in the
             // generated class.
             foreach (ArrayList arrs in table.ForeignKeys.Values)
             {
                 // lập qua từng cột
                 for (int i = 0; i < arrs.Count; i++)
                 {
                     // lấy ra tên cột
                     Column col = (Column)arrs[i];
                     // One call is written for each column in each foreign key list; e.g. a list
                     // holding CategoryID emits setListCategoryID();.
                     streamWriter.Write("\t\t\t    setList" + col.Name + "();\n");
                 }
             }
		   	// countGrd runs last, after the lists are filled, and writes a message only when
		   	// grdMain has no rows.
		   	streamWriter.Write("\t\t\t    countGrd();\n");
             streamWriter.Write("\t\t\t}\n");
             streamWriter.Write("\t\t}\n");
            // Hàm save ==================================================================================================
            streamWriter.Write("\t\t/// <summary>.\n");
            streamWriter.Write("\t\t/// Save data base.\n");
            streamWriter.Write("\t\t/// </summary>.\n");
            // The emitted save handler validates the form, copies every column from its control
            // into a new business object, then inserts or updates depending on the session flag
            // that getStateEdit reads.
            streamWriter.Write("\t\tprotected void cmdSave_Click(object sender, ImageClickEventArgs e)\n");
            streamWriter.Write("\t\t{\n");
            //Kiểm tra null
            foreach (Column column in table.Columns)
            {
                // Each key column gets a guard that stops the save with str_Err_KeyNotNull when
                // its trimmed text is empty. Guards are emitted in column order, so the first
                // empty key stops the save.
                if (table.PrimaryKeys.Contains(column))
                {
                    streamWriter.Write("\t\t\tif (txt" + column.Name + ".Text.Trim().Length==0)\n");
                    streamWriter.Write("\t\t\t{\n");
                    streamWriter.Write("\t\t\t\tlbThongBao.Text = Library.Common.str_Err_KeyNotNull;\n");
                    streamWriter.Write("\t\t\t\treturn;\n");
                    streamWriter.Write("\t\t\t}\n");
                }
                // Foreign key columns are recognised here by PrVar.IsForeignKeyName on the column
                // name, not from table.ForeignKeys. Their guard rejects a selection whose text
                // contains "---- " with str_NotInputList, and a key column that is also a foreign
                // key gets both guards.
                if (PrVar.IsForeignKeyName(column.Name))
                {
                    streamWriter.Write("\t\t\tif (txt" + column.Name + ".Text.IndexOf(\"---- \") != -1)\n");
                    streamWriter.Write("\t\t\t{\n");
                    streamWriter.Write("\t\t\t\tlbThongBao.Text = Library.Common.str_NotInputList;\n");
                    streamWriter.Write("\t\t\t\treturn;\n");
                    streamWriter.Write("\t\t\t}\n");
                }
            }

            // The business object is created only after every guard has passed, so a rejected save
            // never builds one.
            streamWriter.Write("\t\t\tcl" + tblName + " = new Library.Business.Cls_" + tblName + "();\n");
            // lặp để nhận giá trị từ điều khiển bảng
            foreach (Column column in table.Columns)
            {
                // The type checks come before the name check, so only a Hidden column whose type
                // is not datetime, ntext or int gets the constant false. For example, a bit-typed
                // Hidden column is set to false, but an int-typed one would be parsed from
                // txtHidden. ntext columns are read through .Value, so their control must expose
                // that property, and int.Parse throws on non-numeric text.
                if (column.Type == "datetime")
                    streamWriter.Write("\t\t\tcl" + tblName + "." + column.Name + " = Library.Common.getDateTime_str(txt" + column.Name + ".Text);\n");
                else if (column.Type == "ntext")
                    streamWriter.Write("\t\t\tcl" + tblName + "." + column.Name + " = txt" + column.Name + ".Value;\n");
                else if (column.Type == "int")
                    streamWriter.Write("\t\t\tcl" + tblName + "." + column.Name + " = int.Parse(txt" + column.Name + ".Text);\n");
                else if (column.Name == "Hidden")
                    streamWriter.Write("\t\t\tcl" + tblName + "." + column.Name + " = false;\n");
                else
                    streamWriter.Write("\t\t\tcl" + tblName + "." + column.Name + " = txt" + column.Name + ".Text;\n");
            }

            // kiểm tra parameters state
            streamWriter.Write("\t\t\tif (!getStateEdit())\n");
            streamWriter.Write("\t\t\t{\n");
            // Thêm bình thường
            streamWriter.Write("\t\t\t\tif (cl" + tblName + ".doInsert() == -1)\n");
            // Only -1 from doInsert counts as failure; any other return value is reported as
            // str_DB_AddSuccess.
            streamWriter.Write("\t\t\t\t{\n");
            streamWriter.Write("\t\t\t\t\tlbThongBao.Text = Library.AccessDB.DesErr;\n");
            // A failed insert keeps the page in the add state, so the next save inserts again.
            streamWriter.Write("\t\t\t\t\treturn;\n");
            streamWriter.Write("\t\t\t\t}\n");
            streamWriter.Write("\t\t\t\telse\n");
            streamWriter.Write("\t\t\t\t{\n");
            streamWriter.Write("\t\t\t\t\tlbThongBao.Text = Library.Common.str_DB_AddSuccess;\n");
            // The inserted key becomes the old key, so the next save updates this row.
            foreach (Column column in table.Columns)
                if (table.PrimaryKeys.Contains(column))
                    streamWriter.Write("\t\t\t\t\tsetOldKey(txt" + column.Name + ".Text);\n");
            streamWriter.Write("\t\t\t\t}\n");
            streamWriter.Write("\t\t\t}\n");
            // The edit branch tests getStateEdit again, which reads the same session value, so
            // exactly one of the two branches runs.
            streamWriter.Write("\t\t\telse if (getStateEdit())\n");
            streamWriter.Write("\t\t\t{\n");
            // Each key's _find property is filled from its text box's ToolTip, which holds the old
            // key that setOldKey or the search handler stored. The plain properties set above
            // carry the text now in the box; e.g. an int key with tooltip "5" and text "7" gives
            // Id_find = 5 and Id = 7.
            foreach (Column column in table.Columns)
            {
                // Kiểm tra nếu là khóa chính thì thêm điều kiện sửa
                if (table.PrimaryKeys.Contains(column))
                {
                    // Nếu là datetime phải convert sang string
                    if (column.Type == "datetime")
                        streamWriter.Write("\t\t\t\tcl" + tblName + "." + column.Name + "_find = Library.Common.getDateTime_str(txt" + column.Name + ".ToolTip);\n");
                    else if (column.Type == "int")
                        streamWriter.Write("\t\t\t\tcl" + tblName + "." + column.Name + "_find = int.Parse(txt" + column.Name + ".ToolTip);\n");
                    else
                        streamWriter.Write("\t\t\t\tcl" + tblName + "." + column.Name + "_find = txt" + column.Name + ".ToolTip;\n");
                }
            }
            // Unlike the insert branch, this branch has no return on -1, so a failed update still
            // reaches setStateEdit(true) and the page stays in edit mode.
            streamWriter.Write("\t\t\t\tif (cl" + tblName + ".doUpdate() == -1)\n");
            streamWriter.Write("\t\t\t\t\tlbThongBao.Text = Library.AccessDB.DesErr;\n");
            streamWriter.Write("\t\t\t\telse\n");
            streamWriter.Write("\t\t\t\t{\n");
            streamWriter.Write("\t\t\t\t\tlbThongBao.Text = Library.Common.str_DB_SaveSuccess;\n");
            // After a successful update the new key text becomes the tooltip, so the next update
            // finds the row by its changed key.
            foreach (Column column in table.Columns)
                if (table.PrimaryKeys.Contains(column))
                    streamWriter.Write("\t\t\t\t\tsetOldKey(txt" + column.Name + ".Text);\n");
            streamWriter.Write("\t\t\t\t}\n");
            streamWriter.Write("\t\t\t}\n");
            // This leaves the page in edit mode after a successful insert or any update, so a
            // second click of Save updates instead of inserting again.
            streamWriter.Write("\t\t\tsetStateEdit(true);\n");
            streamWriter.Write("\t\t}\n");
            // Hàm load dữ liệu cho lớp trên mỗi trường khi select index
                streamWriter.Write("\t\tprotected void grdMain_SelectedIndexChanged(object sender, EventArgs e)\n");
                // The emitted selection handler reads the key cells of the chosen grid row and
                // loads that row through getDataTable_My. It copies the row's values into the edit
                // controls, then switches the page to edit view and edit mode.
                streamWriter.Write("\t\t{\n");
                streamWriter.Write("\t\t\tcl" + tblName + " = new Library.Business.Cls_" + tblName + "();\n");
                // lấy giá trị key.
                // Incremented before each key is read: with STT the first key is in cell 3, without
                // it in cell 2, as in the delete and hide handlers.
                int _PosIndexStart = length;
                int _PosIndexBody = length - 1;
                foreach (Column column in table.Columns)
                {
                    // Only key columns advance the two counters. With two keys and no STT column,
                    // the keys come from cells 2 and 3; with an STT column they come from cells 3
                    // and 4.
                    if (table.PrimaryKeys.Contains(column))
                    {
                        _PosIndexBody++;
                        _PosIndexStart++;
                        streamWriter.Write("\t\t\tstring Key_" + column.Name + " = grdMain.Rows[grdMain.SelectedIndex].Cells["+(PrVar.r_HaveColumnSTT?_PosIndexStart.ToString():_PosIndexBody.ToString())+"].Text;\n"); 
                    }
                }
                // Tìm kiếm theo Key
                string strPara = "";
                // The position is reset so the first key gets the first-parameter form from
                // PrVar.f_SeparatorPara.
                pos = 0;
                // Builds the argument list in key column order so it lines up with the parameters
                // of getDataTable_My. For example, an int key Id gives PrVar.f_SeparatorPara(0)
                // followed by "int.Parse(Key_Id)". A second key that is a datetime then appends
                // f_SeparatorPara(1) and its getDateTime_str call.
                foreach (Column column in table.Columns)
                {
                    if (table.PrimaryKeys.Contains(column))
                    {
                        if (column.Type == "datetime")
                            strPara += PrVar.f_SeparatorPara(pos) + "Library.Common.getDateTime_str(Key_" + column.Name + ")";
                        else if (column.Type == "int")
                            strPara += PrVar.f_SeparatorPara(pos) + "int.Parse(Key_" + column.Name + ")";
                        else
                            strPara += PrVar.f_SeparatorPara(pos) + "Key_" + column.Name ;

                        pos += 1;
                    }
                }
                // The argument text is inserted as it stands, so a table with no key columns gets
                // the call getDataTable_My() with no arguments.
                streamWriter.Write("\t\t\tDataTable dt = cl" + tblName + ".getDataTable_My(" + strPara + ");\n");

                streamWriter.Write("\t\t    if (dt.Rows.Count == 0)\n");
                streamWriter.Write("\t\t    {\n");
                // The not-found message names Key_ plus PrVar.r_NameKey, so that name must be one
                // of the key columns declared above for the generated page to compile.
                streamWriter.Write("\t\t        lbThongBaoGrd.Text = Library.Common.str_Find_NotFoundKey + \": \" + Key_" + PrVar.r_NameKey + ";\n");
                streamWriter.Write("\t\t        return;\n");
                streamWriter.Write("\t\t    }   \n");
                streamWriter.Write("\t\t    DataRow row = dt.Rows[0];\n");
                // Edit view and edit mode are set only after a row is found; the not-found path
                // returns first and leaves both unchanged.
                streamWriter.Write("\t\t\tsetStateCtr(true);\n");
                streamWriter.Write("\t\t\tsetStateEdit(true);\n");
                // lấy giá trị vào các text box và combobox
                foreach (Column column in table.Columns)
                {
                    // Hidden is skipped here; the grid's chkHidden boxes and cmdHidden_Click edit
                    // it instead.
                    if (column.Name != "Hidden")
                    {
                        if (table.PrimaryKeys.Contains(column))
                        {
                            // Key dates pass false and other datetime columns pass true to
                            // getDateTime_str_dmy. Each key handled here skips the foreign key and
                            // plain branches through continue, so a key that is also a foreign key
                            // still goes into a text box rather than through setValueList.
                            if (column.Type == "datetime")
                                streamWriter.Write("\t\t\ttxt" + column.Name + ".Text = Library.Common.getDateTime_str_dmy(row[cl" + tblName + ".fn_" + column.Name + "].ToString(),false);\n");
                            else
                                streamWriter.Write("\t\t\ttxt" + column.Name + ".Text = row[cl" + tblName + ".fn_" + column.Name + "].ToString();\n");
                            continue;
                        }

                        // Non-key foreign key columns are selected in their drop-down by text
                        // through setValueList, which is emitted only under the condition at the
                        // end of CreatPro.
                        if (PrVar.IsForeignKeyName(column.Name) && !table.PrimaryKeys.Contains(column))
                        {
                            streamWriter.Write("\t\t\tsetValueList(txt" + column.Name + ",row[cl" + tblName + ".fn_" + column.Name + "].ToString());\n");
                            continue;
                        }
                        // text
                        if (column.Type == "datetime")
                            streamWriter.Write("\t\t\ttxt" + column.Name + ".Text = Library.Common.getDateTime_str_dmy(row[cl" + tblName + ".fn_" + column.Name + "].ToString(),true);\n");
                        else if (column.Type == "ntext")
                            streamWriter.Write("\t\t\ttxt" + column.Name + ".Value = row[cl" + tblName + ".fn_" + column.Name + "].ToString();\n");
                        else
                            streamWriter.Write("\t\t\ttxt" + column.Name + ".Text = row[cl" + tblName + ".fn_" + column.Name + "].ToString();\n");
                    }
                }
                // set giá trị giống như khóa chính
                foreach (Column column in table.Columns)
                {
                    // Each key's text is stored as the old key in its tooltip; cmdSave_Click later
                    // reads it back into the _find properties.
                    if (table.PrimaryKeys.Contains(column))
                    {
                        streamWriter.Write("\t\t    setOldKey(txt" + column.Name + ".Text);\n");
                    }
                }
                // show msgbox.
                streamWriter.Write("\t\t    lbThongBao.Text = Library.Common.str_DB_Show;\n"); 
                streamWriter.Write("\t\t}\n");

                // hàm chuyển dòng lên dòng xuống áp dụng cho dạng thô.
                if (PrVar.r_HaveColumnSTT)
                {
                    // Emitted only when PrVar.r_HaveColumnSTT is set. The up and down commands
                    // swap the STT values of the clicked row and its neighbour through two
                    // doUpdate calls, then rebind the grid and move the selection with the row.
                    // e.CommandArgument must hold the row index as text.
                    streamWriter.Write("\t\tprotected void grdMain_RowCommand(object sender, GridViewCommandEventArgs e)\n");
                    streamWriter.Write("\t\t{   \n");
                    streamWriter.Write("\t\t    if (e.CommandName == \"up\")\n");
                    streamWriter.Write("\t\t    {\n"); 
                    streamWriter.Write("\t\t        int posCureen = int.Parse(e.CommandArgument.ToString());\n");
                    // Row 0 has no row above it, so "up" on the first row does nothing; "down"
                    // stops in the same way at Rows.Count - 1.
                    streamWriter.Write("\t\t        if (posCureen == 0)\n");
                    streamWriter.Write("\t\t            return;\n");
                    streamWriter.Write("\t\t        int posFront = posCureen - 1;\n"); 
                    streamWriter.Write("\t\t        //\n");
                    // Cell 3 is read as the key and cell 2 as STT, the layout the delete and hide
                    // handlers also use when an STT column exists.
                    streamWriter.Write("\t\t        string str" + tblName + "Cureen = grdMain.Rows[posCureen].Cells[3].Text;\n");
                    streamWriter.Write("\t\t            string str" + tblName + "Front = grdMain.Rows[posFront].Cells[3].Text;\n");
                    streamWriter.Write("\t\t        //\n");
                    streamWriter.Write("\t\t        string strSTTCureen = grdMain.Rows[posCureen].Cells[2].Text;\n");
                    streamWriter.Write("\t\t        string strSTTFront = grdMain.Rows[posFront].Cells[2].Text;\n");
                    streamWriter.Write("\t\t        //\n"); 
                    streamWriter.Write("\t\t        cl" + tblName + " = new Library.Business.Cls_" + tblName + "();\n");
                    streamWriter.Write("\t\t        //Cureen\n");                   
                    // The key property and its _find twin are named after the table itself, so the
                    // business class must have properties called tblName and tblName_find for this
                    // handler to compile.
                    streamWriter.Write("\t\t        cl" + tblName + "." + tblName + " = str" + tblName + "Cureen;\n");
                    streamWriter.Write("\t\t        cl" + tblName + "." + tblName + "_find = str" + tblName + "Cureen;\n");
                    // The current row takes its neighbour's STT and the neighbour takes the
                    // current one. For example, with current row 4 holding STT 5 and the front row
                    // 3 holding STT 4, row 4 is written with STT 4 and then row 3 with STT 5.
                    streamWriter.Write("\t\t        cl" + tblName + ".STT = int.Parse(strSTTFront);\n");
                    streamWriter.Write("\t\t        cl" + tblName + ".doUpdate();\n");
                    streamWriter.Write("\t\t        //Front\n");
                    streamWriter.Write("\t\t        cl" + tblName + "." + tblName + " = str" + tblName + "Front;\n");
                    streamWriter.Write("\t\t        cl" + tblName + "." + tblName + "_find = str" + tblName + "Front;\n");
                    streamWriter.Write("\t\t        cl" + tblName + ".STT = int.Parse(strSTTCureen);\n");
                    streamWriter.Write("\t\t        //Update\n");
                    streamWriter.Write("\t\t        cl" + tblName + ".doUpdate();\n"); 
                    // The selection is set after DataBind, so the rebound grid keeps it at
                    // posFront.
                    streamWriter.Write("\t\t        bindataGrid();\n");
	                streamWriter.Write("\t\t        grdMain.SelectedIndex = posFront;\n");
                    streamWriter.Write("\t\t    }\n");
                    streamWriter.Write("\t\t    if (e.CommandName == \"down\")\n");
                    streamWriter.Write("\t\t    {\n");
                    streamWriter.Write("\t\t        int posCureen = int.Parse(e.CommandArgument.ToString());\n");
                    streamWriter.Write("\t\t        if (posCureen == grdMain.Rows.Count - 1)\n");
                    streamWriter.Write("\t\t            return;\n");
                    streamWriter.Write("\t\t        int posBack = posCureen + 1;\n");
                    streamWriter.Write("\t\t        //\n");
                    streamWriter.Write("\t\t        string str" + tblName + "Cureen = grdMain.Rows[posCureen].Cells[3].Text;\n");
                    streamWriter.Write("\t\t        string str" + tblName + "Back = grdMain.Rows[posBack].Cells[3].Text;\n");
                    streamWriter.Write("\t\t        //\n");
                    streamWriter.Write("\t\t        string strSTTCureen = grdMain.Rows[posCureen].Cells[2].Text;\n");
                    streamWriter.Write("\t\t        string strSTTBack = grdMain.Rows[posBack].Cells[2].Text;\n");
                    streamWriter.Write("\t\t        //\n");
                    streamWriter.Write("\t\t        cl" + tblName + " = new Library.Business.Cls_" + tblName + "();\n");
                    streamWriter.Write("\t\t        //Cureen\n");
                    streamWriter.Write("\t\t        cl" + tblName + "." + tblName + " = str" + tblName + "Cureen;\n");
                    streamWriter.Write("\t\t        cl" + tblName + "." + tblName + "_find = str" + tblName + "Cureen;\n");
                    streamWriter.Write("\t\t        cl" + tblName + ".STT = int.Parse(strSTTBack);\n");
                    streamWriter.Write("\t\t        cl" + tblName + ".doUpdate();\n");
                    streamWriter.Write("\t\t        //Back\n");
                    streamWriter.Write("\t\t        cl" + tblName + "." + tblName + " = str" + tblName + "Back;\n");
                    streamWriter.Write("\t\t        cl" + tblName + "." + tblName + "_find = str" + tblName + "Back;\n");
                    streamWriter.Write("\t\t        cl" + tblName + ".STT = int.Parse(strSTTCureen);\n");
                    streamWriter.Write("\t\t        //Update\n");
                    streamWriter.Write("\t\t        cl" + tblName + ".doUpdate();\n"); 
                    streamWriter.Write("\t\t        bindataGrid();\n");
	                streamWriter.Write("\t\t        grdMain.SelectedIndex = posBack;            \n");
                    streamWriter.Write("\t\t    }\n"); 
                    streamWriter.Write("\t\t}\n");
                }


                if (PrVar.r_HaveColumnSTT)
	            {
		            // setMaxSTT proposes the next order number as getMaxSTT() + 1, e.g. 7 when the
		            // largest STT is 6. It is emitted only with an STT column, the same flag that
		            // guards its calls in cmdAddNew_Click and cmdAdd_Click.
		            streamWriter.Write("\t\tprotected void setMaxSTT()\n");
			        streamWriter.Write("\t\t{\n");
				    streamWriter.Write("\t\t    cl" + tblName + " = new Library.Business.Cls_" + tblName + "();\n");
				    streamWriter.Write("\t\t    txtSTT.Text = ((int)(cl" + tblName + ".getMaxSTT() + 1)).ToString();\n");
				    streamWriter.Write("\t\t}\n");
	            } 

                // Hàm search
                streamWriter.Write("\t\tprotected void cmdSearch_Click(object sender, ImageClickEventArgs e)\n");
                // The emitted search handler looks up a row by the key typed into the form and
                // either loads it for editing or clears the form.
                streamWriter.Write("\t\t{\n");
                foreach (Column column in table.Columns)
                {
                    if (table.PrimaryKeys.Contains(column))
                    {
                        streamWriter.Write("\t\t    if (txt" + column.Name + ".Text.Trim().Length == 0)\n");
                        streamWriter.Write("\t\t    {\n");
                        streamWriter.Write("\t\t        lbThongBao.Text = Library.Common.str_Find_NotAccept;\n");
                        streamWriter.Write("\t\t        return;\n");
                        streamWriter.Write("\t\t    }\n");
                    }
                } 
                streamWriter.Write("\t\t\tcl" + tblName + " = new Library.Business.Cls_" + tblName + "();\n");
                // Tìm
                foreach (Column column in table.Columns)
                {
                    if (table.PrimaryKeys.Contains(column))
                    {
                        if (column.Type == "datetime")
                        {
                            streamWriter.Write("\t\t\tstring id = txt" + column.Name + ".Text;\n");
                            streamWriter.Write("\t\t\tDataTable dt = cl" + tblName + ".getDataTable_My(Library.Common.getDateTime_str(txt" + column.Name + ".Text));\n");
                        }
                        else if (column.Type == "int")
                        {
                            streamWriter.Write("\t\t\tstring id = txt" + column.Name + ".Text;\n");
                            // An int key is checked with Library.Common.IsNumeric before
                            // int.Parse, so bad input clears the form with str_NotIsNumeric
                            // instead of throwing; datetime and other keys are passed on without
                            // such a check.
                            streamWriter.Write("\t\t\tif (!Library.Common.IsNumeric(id))\n");
                            streamWriter.Write("\t\t\t{\n");
                            streamWriter.Write("\t\t\t    lbThongBao.Text = Library.Common.str_NotIsNumeric;\n");
                            streamWriter.Write("\t\t\t    setNull();\n");
                            streamWriter.Write("\t\t\t    return;\n");
                            streamWriter.Write("\t\t\t}\n");
                            streamWriter.Write("\t\t\tDataTable dt = cl" + tblName + ".getDataTable_My(int.Parse(id));\n");
                        }
                        else
                        {
                            streamWriter.Write("\t\t\tstring id = txt" + column.Name + ".Text;\n");
                            streamWriter.Write("\t\t\tDataTable dt = cl" + tblName + ".getDataTable_My(id);\n");
                        }
                    }
                }

                // lấy giá trị và tooltip
                streamWriter.Write("\t\t\tif (dt.Rows.Count > 0)\n");
                streamWriter.Write("\t\t\t{\n");
                streamWriter.Write("\t\t       DataRow row = dt.Rows[0];\n");
                // A found row switches the page to edit mode and copies each key's text into its
                // tooltip, the same old-key record that setOldKey keeps, so a following save
                // updates the found row.
                streamWriter.Write("\t\t\t\tsetStateEdit(true);\n");
                // set tooltip.
                foreach (Column column in table.Columns)
                {
                    if (table.PrimaryKeys.Contains(column))
                    {
                        streamWriter.Write("\t\t\t\ttxt" + column.Name + ".ToolTip = txt" + column.Name + ".Text;\n");
                    }
                }
                foreach (Column column in table.Columns)
                {
                    // Only non-key columns other than Hidden are copied, because the key boxes
                    // already hold the searched values. Unlike the selection handler, datetime
                    // columns here are written with ToString() and not through
                    // getDateTime_str_dmy.
                    if (column.Name != "Hidden")
                    {
                        if (!table.PrimaryKeys.Contains(column))
                        {
                            if (PrVar.IsForeignKeyName(column.Name))
                                streamWriter.Write("\t\t\tsetValueList(txt" + column.Name + ",row[cl" + tblName + ".fn_" + column.Name + "].ToString());\n");
                            else if (column.Type == "ntext")
                                streamWriter.Write("\t\t\ttxt" + column.Name + ".Value = row[cl" + tblName + ".fn_" + column.Name + "].ToString();\n");
                            else
                                streamWriter.Write("\t\t\ttxt" + column.Name + ".Text = row[cl" + tblName + ".fn_" + column.Name + "].ToString();\n");
                        }
                    }
                }
                streamWriter.Write("\t\t        //Msgbox.\n");
                foreach (Column column in table.Columns)
                {
                     if (table.PrimaryKeys.Contains(column))
                         streamWriter.Write("\t\t\t    lbThongBao.Text = Library.Common.str_Find_FoundKey + \": \" + txt" + column.Name + ".Text;\n");
                }
                streamWriter.Write("\t\t\t}\n");
                streamWriter.Write("\t\t\telse\n");
                streamWriter.Write("\t\t\t{\n");
                foreach (Column column in table.Columns)
                {
                    if (table.PrimaryKeys.Contains(column))
                    {
                        // The key text is read into key before setNull clears the form, so the
                        // not-found message still shows the searched value.
                        streamWriter.Write("\t\t\t\tstring key = txt"+column.Name+".Text;\n");
                        streamWriter.Write("\t\t\t\ttxt"+column.Name+".Text = key;\n");
                    }
                }
                streamWriter.Write("\t\t\t\tlbThongBao.Text = Library.Common.str_Find_NotFoundKey+ \": \" + key;\n");
                streamWriter.Write("\t\t\t\tsetNull();\n");
                streamWriter.Write("\t\t\t}\n");
                streamWriter.Write("\t\t}\n");
            // Button click hiển thị danh sách trong bảng.
            streamWriter.Write("\t\tprotected void cmdList_Click(object sender, ImageClickEventArgs e)\n");
            // List clears both message labels, shows the grid view, rebinds the grid and reports
            // an empty grid.
            streamWriter.Write("\t\t{\n");
            streamWriter.Write("\t\t\tsetNullMsg();\n");
            streamWriter.Write("\t\t\tsetStateCtr(false);\n");
            streamWriter.Write("\t\t\tbindataGrid();\n");
		  	streamWriter.Write("\t\t\tcountGrd();\n");
            streamWriter.Write("\t\t}\n");
            // Button add new.
            streamWriter.Write("\t\tprotected void cmdAddNew_Click(object sender, ImageClickEventArgs e)\n");
            // Add-new clears the form and sets insert mode without changing the view; cmdAdd_Click
            // below does the same and also switches to the edit view.
            streamWriter.Write("\t\t{\n");
		    streamWriter.Write("\t\t    lbThongBao.Text = Library.Common.str_DB_StartAdd;\n");
            // setNull also clears txtSTT when STT is a plain column, so setMaxSTT has to come
            // after it for the proposed number to remain.
            streamWriter.Write("\t\t\tsetNull();\n");
            streamWriter.Write("\t\t\tsetStateEdit(false);\n");
            if (PrVar.r_HaveColumnSTT)
            {
                streamWriter.Write("\t\t\tsetMaxSTT();\n");
            }
            streamWriter.Write("\t\t}\n");
            // Button add. 
            streamWriter.Write("\t\tprotected void cmdAdd_Click(object sender, ImageClickEventArgs e)\n");
            streamWriter.Write("\t\t    {\n");
            streamWriter.Write("\t\t        setStateCtr(true);\n");
            streamWriter.Write("\t\t        setStateEdit(false);\n");
            streamWriter.Write("\t\t        setNull();\n");
            if (PrVar.r_HaveColumnSTT)
            {
                streamWriter.Write("\t\t\tsetMaxSTT();\n");
            }
            streamWriter.Write("\t\t    }\n");
            // Button xóa
            streamWriter.Write("\t\tprotected void cmdDelete_Click(object sender, ImageClickEventArgs e)\n");
            // Delete walks every grid row, deletes each row whose chkDelete box in cell 0 is
            // checked, and collects a result for each row in msg.
            streamWriter.Write("\t\t{\n");
            streamWriter.Write("\t\t\tstring msg = Library.Common.str_Rec_StatusDelete;\n");
            streamWriter.Write("\t\t\tcl" + tblName + " = new Library.Business.Cls_" + tblName + "();\n");
            // iRec counts the checked rows; when it stays 0 the grid label shows
            // str_Rec_NotSelectDelete instead of msg.
            streamWriter.Write("\t\t\tbyte iRec = 0;\n");
            streamWriter.Write("\t\t\tfor (int i = 0; i < grdMain.Rows.Count; i++)\n");
            streamWriter.Write("\t\t\t{\n");
            streamWriter.Write("\t\t\t\tCheckBox ck = (CheckBox)(grdMain.Rows[i].Cells[0].FindControl(\"chkDelete\"));\n");
            streamWriter.Write("\t\t\t\tif (ck.Checked)\n");
            streamWriter.Write("\t\t\t\t{\n");
            streamWriter.Write("\t\t\t        iRec++;\n");
            // The key is read from cell 3 with an STT column and from cell 2 without one, and each
            // key column converts that same id string according to its type.
            streamWriter.Write("\t\t\t\t\tstring id = grdMain.Rows[i].Cells["+(PrVar.r_HaveColumnSTT?"3":"2")+"].Text;\n");
            foreach (Column column in table.Columns)
            {
                if (table.PrimaryKeys.Contains(column))
                {
                    if (column.Type == "datetime")
                        streamWriter.Write("\t\t\t\t\tcl" + tblName + "." + column.Name + " = Library.Common.getDateTime_str(id);\n");
                    else if (column.Type == "int")
                        streamWriter.Write("\t\t\t\t\tcl" + tblName + "." + column.Name + " = int.Parse(id);\n");
                    else
                        streamWriter.Write("\t\t\t\t\tcl" + tblName + "." + column.Name + " = id;\n");
                }
            }
            // A doDelete result of -1 marks the row as failed in msg and any other value marks it
            // as successful; the loop continues either way.
            streamWriter.Write("\t\t\t\t\tif (cl" + tblName + ".doDelete() == -1)\n");
            streamWriter.Write("\t\t\t\t\t    msg +=  \"<b>\" + id + \"(\" + Library.Common.str_SuccessNot + \")      \" + \"</b> \";\n");
            streamWriter.Write("\t\t\t\t\telse\n");
            streamWriter.Write("\t\t\t\t\t    msg += \"<b>\" + id + \"(\" + Library.Common.str_Success + \")     \" + \"</b> \";\n");
            streamWriter.Write("\t\t\t\t}\n");
            streamWriter.Write("\t\t\t}\n"); 
            streamWriter.Write("\t\t\tif(iRec==0)\n");
            streamWriter.Write("\t\t        lbThongBaoGrd.Text = Library.Common.str_Rec_NotSelectDelete;\n");
            streamWriter.Write("\t\t    else\n");
            streamWriter.Write("\t\t        lbThongBaoGrd.Text = msg;\n");
            // The grid is rebound after the messages are set, so it reloads its rows after the
            // deletes.
            streamWriter.Write("\t\t\tbindataGrid();\n");
            streamWriter.Write("\t\t}\n");
            // Button ẩn sử dụng thì Check lại.
            streamWriter.Write("\t\tprotected void cmdHidden_Click(object sender, ImageClickEventArgs e)\n");
            // Hide writes every row, not only the checked ones. Each row's Hidden is set to the
            // state of its chkHidden box in cell 1 and saved with doUpdateHidden, so an unchecked
            // box writes false for that row.
            streamWriter.Write("\t\t{\n");
            streamWriter.Write("\t\t\tcl" + tblName + " = new Library.Business.Cls_" + tblName + "();\n");
            streamWriter.Write("\t\t\tfor (int i = 0; i < grdMain.Rows.Count; i++)\n");
            streamWriter.Write("\t\t\t{\n");
            streamWriter.Write("\t\t\t\tCheckBox ck = (CheckBox)(grdMain.Rows[i].Cells[1].FindControl(\"chkHidden\"));\n");
            streamWriter.Write("\t\t\t\tstring id = grdMain.Rows[i].Cells["+(PrVar.r_HaveColumnSTT?"3":"2")+"].Text;\n");
            foreach (Column column in table.Columns)
            {
                if (table.PrimaryKeys.Contains(column))
                {
                    if (column.Type == "datetime")
                        streamWriter.Write("\t\t\t\tcl" + tblName + "." + column.Name + " =Library.Common.getDateTime_str(id);\n");
                    else if (column.Type == "int")
                        streamWriter.Write("\t\t\t\tcl" + tblName + "." + column.Name + " = int.Parse(id);\n");
                    else
                        streamWriter.Write("\t\t\t\tcl" + tblName + "." + column.Name + " = id;\n");
                }
            }
            streamWriter.Write("\t\t\t\tcl" + tblName + ".Hidden = ck.Checked;\n");
            streamWriter.Write("\t\t\t\tcl" + tblName + ".doUpdateHidden();\n");
            streamWriter.Write("\t\t\t}\n");
            streamWriter.Write("\t\t\tlbThongBaoGrd.Text = Library.Common.str_Rec_CheckHiddenSucess;\n");
            streamWriter.Write("\t\t\tbindataGrid();\n");
            streamWriter.Write("\t\t}\n");

            //-----------------------------------------------------------------------------------------------------------
            streamWriter.Write("\t\t/// <summary>\n");
            streamWriter.Write("\t\t/// Set state visible control.\n");
            streamWriter.Write("\t\t/// </summary>\n");
            streamWriter.Write("\t\t/// <param name=\"isEdit\"></param>\n");
            // true selects view 1 and false selects view 0 of MultiViewMain. Handlers pass true
            // when a record is loaded or added and false when they show the list.
            streamWriter.Write("\t\tprotected void setStateCtr(bool isEdit)\n");
            streamWriter.Write("\t\t{\n");
            streamWriter.Write("\t\t    if (isEdit)\n");
            streamWriter.Write("\t\t        MultiViewMain.ActiveViewIndex = 1;\n");
            streamWriter.Write("\t\t    else\n");
            streamWriter.Write("\t\t        MultiViewMain.ActiveViewIndex = 0;\n");
            streamWriter.Write("\t\t}\n");
            streamWriter.Write("\t\t/// <summary>\n");
            streamWriter.Write("\t\t/// Set state process with database.\n");
            streamWriter.Write("\t\t/// </summary>\n");
            streamWriter.Write("\t\t/// <param name=\"state\">true: edit, false: new</param>\n");
            // The mode flag is kept in Session under "state_" plus tblName, so it survives
            // postbacks and is shared by every page in the same session that uses the same table
            // name.
            streamWriter.Write("\t\tprotected void setStateEdit(bool state)\n");
            streamWriter.Write("\t\t{\n");
            streamWriter.Write("\t\t\tSession[\"state_" + tblName + "\"] = state;\n");
            streamWriter.Write("\t\t}\n");
            streamWriter.Write("\t\t/// <summary>\n");
            streamWriter.Write("\t\t/// Get state process with database.\n");
            streamWriter.Write("\t\t/// </summary>\n");
            // getStateEdit relies on setStateEdit having stored a value under this key earlier in
            // the session, because the unboxing cast needs a bool.
            streamWriter.Write("\t\tprotected bool getStateEdit()\n");
            streamWriter.Write("\t\t{\n");
            streamWriter.Write("\t\t\treturn (bool)Session[\"state_" + tblName + "\"];\n");
            streamWriter.Write("\t\t}\n");
            // Clear dữ liệu trong textbox
            streamWriter.Write("\t\t/// <summary>.\n");
            streamWriter.Write("\t\t/// Set null value for all control..\n");
            streamWriter.Write("\t\t/// </summary>.\n");
            // setNull resets the edit controls but leaves identity, row-guid and Hidden columns
            // alone. Non-key foreign keys go back to their first list entry, ntext controls to an
            // empty Value and all the rest to empty Text.
            streamWriter.Write("\t\tprotected void setNull()\n");
            streamWriter.Write("\t\t{\n");
            foreach (Column column in table.Columns)
            {
                if (!column.IsIdentity && !column.IsRowGuidCol && column.Name != "Hidden")
                {
                    if (PrVar.IsForeignKeyName(column.Name) && !table.PrimaryKeys.Contains(column)) //  Là bảng ngoại thì ko chỉnh
                        streamWriter.Write("\t\t\ttxt" + column.Name + ".SelectedIndex = 0;;\n");
                    else if (column.Type == "ntext")
                        streamWriter.Write("\t\t\ttxt" + column.Name + ".Value = \"\";\n");
                    else
                        streamWriter.Write("\t\t\ttxt" + column.Name + ".Text=\"\";\n");
                }
            }
            foreach (Column column in table.Columns)
                if (table.PrimaryKeys.Contains(column))
                    streamWriter.Write("\t\t\ttxt" + column.Name + ".Focus();\n");
            streamWriter.Write("\t\t}\n");
            //----------------------------------------------------------
            streamWriter.Write("\t\t    /// <summary>\n");
            streamWriter.Write("\t\t    /// Set null all mesages.\n");
            streamWriter.Write("\t\t    /// </summary>\n");
            // Clears both labels, touching each one only when it holds text.
            streamWriter.Write("\t\t    protected void setNullMsg()\n");
            streamWriter.Write("\t\t    {\n");
            streamWriter.Write("\t\t        if (lbThongBao.Text.Length != 0)\n");
            streamWriter.Write("\t\t            lbThongBao.Text = \"\";\n");
            streamWriter.Write("\t\t        if(lbThongBaoGrd.Text.Length!=0)\n");
            streamWriter.Write("\t\t            lbThongBaoGrd.Text = \"\";\n");
            streamWriter.Write("\t\t    }\n");
            // Method set key old.
            streamWriter.Write("\t\t/// <summary>.\n");
            streamWriter.Write("\t\t/// /// Set old key in tooltip.\n");
            streamWriter.Write("\t\t/// </summary>.\n");
            // Every key text box gets the same oldKey in its ToolTip. With a single key column
            // that is simply the key, which cmdSave_Click reads back as the _find value.
            streamWriter.Write("\t\tprotected void setOldKey(string oldKey)\n");
            streamWriter.Write("\t\t{\n");
            foreach (Column column in table.Columns)
                if (table.PrimaryKeys.Contains(column))
                    streamWriter.Write("\t\t\ttxt" + column.Name + ".ToolTip = oldKey;\n");
            streamWriter.Write("\t\t}\n");
            streamWriter.Write("\t\t/// <summary>;\n");
            streamWriter.Write("\t\t/// Bind data in grid.;\n");
            streamWriter.Write("\t\t/// </summary>;\n");
            // Every grid refresh in the emitted page goes through this single DataBind call on
            // grdMain.
            streamWriter.Write("\t\tprotected void bindataGrid()\n");
            streamWriter.Write("\t\t{\n");
            streamWriter.Write("\t\t\tgrdMain.DataBind();\n");
            streamWriter.Write("\t\t}\n");
            streamWriter.Write("\t\t/// <summary>\n");
            streamWriter.Write("\t\t/// Count row in Grid.\n");
            streamWriter.Write("\t\t/// </summary>\n");
            // countGrd sets a message only when the grid is empty and leaves the label alone
            // otherwise.
            streamWriter.Write("\t\tprotected void countGrd()\n");
            streamWriter.Write("\t\t{\n");
            streamWriter.Write("\t\t    if (grdMain.Rows.Count == 0)\n");
            streamWriter.Write("\t\t    lbThongBaoGrd.Text = Library.Common.str_Find_NotDB;\n");
            streamWriter.Write("\t\t}\n");
            //========== Class cần bổ sung để check khóa ngoại
            foreach (ArrayList arrs in table.ForeignKeys.Values)
            {
                // lập qua từng cột
                for (int i = 0; i < arrs.Count; i++)
                {
                    // lấy ra tên cột
                    Column col = (Column)arrs[i];
                    // Each foreign key column gets a setList method and a refresh button handler.
                    // The referenced business class and its fn_ field are both named after the
                    // column, e.g. column CategoryID uses Library.Business.Cls_CategoryID and
                    // fn_CategoryID.
                    streamWriter.Write("\t\t//set value for List.\n");
                    streamWriter.Write("\t\tprotected void setList" + col.Name + "()\n");
                    streamWriter.Write("\t\t{\n");
                    // Items are cleared first so that a refresh through the cmdRef handler
                    // replaces the list instead of appending to it; only rows returned by
                    // getDataTable_Hidden(false) are added.
                    streamWriter.Write("\t\t    if (txt" + col.Name + ".Items.Count > 0)\n");
                    streamWriter.Write("\t\t        txt" + col.Name + ".Items.Clear();\n");
                    streamWriter.Write("\t\t    Library.Business.Cls_" + col.Name + " cl" + col.Name + " = new Library.Business.Cls_" + col.Name + "();\n");
                    streamWriter.Write("\t\t    DataTable dt" + col.Name + " = cl" + col.Name + ".getDataTable_Hidden(false);\n");
                    streamWriter.Write("\t\t    foreach(DataRow row in dt" + col.Name + ".Rows)\n");
                    streamWriter.Write("\t\t        txt" + col.Name + ".Items.Add(row[cl" + col.Name + ".fn_" + col.Name + "].ToString());\n");
                    streamWriter.Write("\t\t}\n");
                    streamWriter.Write("\t\tprotected void cmdRef" + col.Name + "_Click(object sender, ImageClickEventArgs e)\n");
                    streamWriter.Write("\t\t{\n");
                    streamWriter.Write("\t\t    setList" + col.Name + "();\n");
                    streamWriter.Write("\t\t}\n");
                }
            }
            // class set giá trị 
            if (table.Columns.Count - 1 != PrVar.arrForeign.Count && PrVar.arrForeign.Count > 0)
            {
                // setValueList is emitted when arrForeign has entries and their count differs from
                // Columns.Count - 1. For example, 5 columns with 2 foreign names emit it, 3
                // columns with 2 do not, and 0 foreign names never do. It selects the item with
                // the given text, or the first item when none matches.
                streamWriter.Write("\t\tpublic static void setValueList(System.Web.UI.WebControls.DropDownList dl, string value)\n");
                streamWriter.Write("\t\t{\n");
                streamWriter.Write("\t\t    if (dl.Items.FindByText(value) != null)\n");
                streamWriter.Write("\t\t        dl.Text = value;\n");
                streamWriter.Write("\t\t    else\n");
                streamWriter.Write("\t\t        dl.SelectedIndex = 0;\n");
                streamWriter.Write("\t\t}\n");
            }

            // Đóng file
            streamWriter.WriteLine("\t}\n");
            streamWriter.WriteLine("}");
        }        
    }
}
