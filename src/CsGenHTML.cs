/*
 * Writes the markup of one admin page for a database table into a text file. Each entry point
 * stores the prefix length in the shared static _CutPrefix, opens a writer on the output file and
 * passes it to CreatPro. CreatPro reads _CutPrefix to trim the table name, so the assignment must
 * come first. CreatPro then writes, in order: optional page notes and script includes, a title
 * bar, and a MultiView. The MultiView holds a grid view that lists rows through a stored-procedure
 * data source, and an edit view with one input row per column. Flags from PrVar and Utility decide
 * which optional blocks appear.
 */
#region Using

using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Common;
using System.Data.SqlTypes;

#endregion

namespace GenBLLayer
{
    internal class CsGenHTML
    {
        /// <summary>
        /// Number of leading characters cut from table names. Both entry points and CreatPro share
        /// it, so it holds the value from the latest call. Substring throws
        /// ArgumentOutOfRangeException when the value is greater than the name's length.
        /// </summary>
        public static int _CutPrefix;
        /// <summary>
        /// No instances are made; every member is static.
        /// </summary>
        private CsGenHTML()
        {
        }
        // Creat interface html edit1
        internal static void CreatInterfaceHTML(Table table, string targetNamespace, string path, int cutPrefix)
        {
            // Must be set before CreatPro runs, because CreatPro trims table.Name by this same
            // count.
            _CutPrefix = cutPrefix;
            // The file name is ProgrammaticAlias with the prefix cut; for example, alias tbl_News
            // with cutPrefix 4 gives News, so the file is News.html.
            string fileName = table.ProgrammaticAlias.Substring(_CutPrefix);
            // path is joined by plain concatenation, so it must end in a separator itself.
            // StreamWriter with only a path overwrites any existing file of that name.
            StreamWriter streamWriter = new StreamWriter(path + fileName + ".html");
            try
            {
                CreatPro(table, streamWriter);
                // The output is complete on disk only once the flush and close here have run.
                streamWriter.Flush();
            }
            finally
            {
                // Releases the file even when CreatPro throws.
                streamWriter.Close();
            }
        }

        /// <summary>
        /// Writes the same markup as CreatInterfaceHTML, through the same CreatPro call. The file
        /// is named Cls_ plus the alias, with a .cs extension. The prefix is cut after
        /// Utility.FormatPascal, so cutPrefix counts characters of the formatted name.
        /// </summary>
        internal static void CreatBLCalss(Table table, string targetNamespace, string path, int cutPrefix)
        {
            _CutPrefix = cutPrefix;
            string tableName = Utility.FormatPascal(table.ProgrammaticAlias).Substring(_CutPrefix);
            string fileName = "Cls_" + tableName;
            StreamWriter streamWriter = new StreamWriter(path + fileName + ".cs");
            try
            {
                CreatPro(table, streamWriter);
                streamWriter.Flush();
            }
            finally
            {
                streamWriter.Close();
            }
        }


        /// <summary>
        /// Writes the whole page to the writer it is given, in document order. It never flushes or
        /// closes the writer; the caller does that.
        /// </summary>
        private static void CreatPro(Table table, StreamWriter streamWriter)
        {
            // This uses table.Name, not ProgrammaticAlias. The title, per-table script, grid view
            // ID, data source ID and stored procedure name all come from it, so they can differ
            // from the output file name.
            string tableName = table.Name.Substring(_CutPrefix);
            // When the table has an ntext column, writes a short note framed by -- lines that
            // carries ValidateRequest="false" for the Page directive. Request validation would
            // otherwise reject the markup posted by the rich-text editor written for ntext
            // columns.
            if (PrVar.r_HaveColumnTypeNText)
            {
                streamWriter.Write("-- Chèn vào sau cùng của: '<%@ Page Language=\"C#\"'\n");
                streamWriter.Write("ValidateRequest=\"false\"\n");
                streamWriter.Write("--\n");
            }
            // List tables get the stylesheet link, an extra line break in the title bar and the
            // divMainList wrapper; other tables get divMain.
            if (PrVar.r_IsTableList)
            {
                streamWriter.Write("<link href=\"Default.css\" rel=\"stylesheet\" type=\"text/css\" />\n");
            }
            streamWriter.Write("<script type=\"text/javascript\" src=\"Scripts/Common.js\"></script>\n");
            // The markup below calls the client functions alertDelete, alertHidden, testinput and
            // OpenBrWindow, so the page needs them from its script includes.
            streamWriter.Write("<script type=\"text/javascript\" src=\"Scripts/JAVASCRIPT/" + tableName + ".js\"></script>\n");
            // The calendar script is added only when a date column exists. This matches the
            // calendar1 popups the edit form writes for datetime columns.
            if (PrVar.r_HaveColumnTypeDate)
            {
                streamWriter.Write("<script type=\"text/javascript\" src=\"Calendar/calendar1.js\"></script>\n");
            }
            // With Utility.ajaxAtlas set, registers the cc1 tag prefix and places the script
            // manager. The UpdateProgress and updatepanel tags written below depend on both. The
            // // lines are written into the page as plain text.
            if (Utility.ajaxAtlas)
            {
                streamWriter.Write("//For include for AJAX.\n");
                streamWriter.Write("<%@ Register Assembly=\"Microsoft.Web.Atlas\" Namespace=\"Microsoft.Web.UI\" TagPrefix=\"cc1\" %>\n");
                streamWriter.Write("///////////////\n\n");
                streamWriter.Write("<cc1:scriptmanager id=\"ScriptManagerMain\" runat=\"server\" enablepartialrendering=\"True\"></cc1:scriptmanager>\n");
            }
            


            streamWriter.Write("<div class=\"divTitle\">\n");
            if (PrVar.r_IsTableList)
            {
                streamWriter.Write("        <br />\n");
            }
            // The title text comes from VietnameseLabels.getTVN on the trimmed table name; column
            // labels elsewhere use getVN.
            streamWriter.Write("    <asp:Label ID=\"LabelTitle\" runat=\"server\" CssClass=\"textTitle\" Text=\"" + VietnameseLabels.getTVN(tableName) + "\"></asp:Label>\n");
            if (Utility.ajaxAtlas)
            {
                streamWriter.Write("                    <cc1:UpdateProgress ID=\"UpdateProgressMain\" runat=\"server\">\n");
                streamWriter.Write("                        <ProgressTemplate>\n");
                streamWriter.Write("                            <img src=\"Images/imagesCtr/process.gif\" alt=\"\" />\n");
                streamWriter.Write("                            Đang xử lý ...\n");
                streamWriter.Write("                        </ProgressTemplate>\n");
                streamWriter.Write("                    </cc1:UpdateProgress>\n");
            }

            streamWriter.Write("</div>\n");
            // Opens the update panel around the MultiView. The closing tags are written at the
            // very end under the same flag, so the two checks must stay alike.
            if (Utility.ajaxAtlas)
            {
                streamWriter.Write("<cc1:updatepanel id=\"UpdatePanelMain\" runat=\"server\">\n");
                streamWriter.Write("<ContentTemplate>\n");
            }

            if (PrVar.r_IsTableList)
            {
                streamWriter.Write("<div class=\"divMainList\">\n");
            }
            else
            {
                streamWriter.Write("<div class=\"divMain\">\n");
            }
            // Holds two views, the grid and the edit form. No ActiveViewIndex is written, so no
            // view shows until the page selects one.
            streamWriter.Write("<asp:MultiView ID=\"MultiViewMain\" runat=\"server\">\n");

            #region Grid
            //Grid
            streamWriter.Write("                <asp:View ID=\"ViewGrid_" + tableName + "\" runat=\"server\">\n");
            // List toolbar. Delete and hide run a client confirm first and post back only when it
            // returns true. AccessKey values give the keyboard shortcuts.
            streamWriter.Write("                <div class=\"StyleButton1\">\n");
            streamWriter.Write("                    <asp:ImageButton ID=\"cmdDelete\" runat=\"server\" Height=\"35px\" ImageUrl=\"" + Utility.strPathImage + "delete.png\"\n");
            streamWriter.Write("                        Width=\"34px\" OnClick=\"cmdDelete_Click\" OnClientClick=\"return alertDelete();\" AccessKey=\"x\" />&nbsp;&nbsp;\n");
            streamWriter.Write("                    <asp:ImageButton ID=\"cmdHidden\" runat=\"server\" Height=\"35px\"\n");
            streamWriter.Write("                            ImageUrl=\"" + Utility.strPathImage + "lock.png\" Width=\"36px\" OnClick=\"cmdHidden_Click\" OnClientClick=\"return alertHidden();\" AccessKey=\"a\" />&nbsp;&nbsp;\n");
            streamWriter.Write("                    <asp:ImageButton\n");
            streamWriter.Write("                                ID=\"cmdAdd\" runat=\"server\" ImageUrl=\"" + Utility.strPathImage + "add.gif\" OnClick=\"cmdAdd_Click\" AccessKey=\"t\" />\n");
            streamWriter.Write("                </div>\n");
            streamWriter.Write("                <div style=\"text-align: center\">   \n");
            streamWriter.Write("                    <asp:Label ID=\"lbThongBaoGrd\" runat=\"server\" CssClass=\"textMsb\"></asp:Label><br />\n");
            streamWriter.Write("                </div> \n");
            // DataSourceID must equal the ID of the SqlDataSource written after the grid; both are
            // SqlDataSource plus the trimmed table name.
            streamWriter.Write("                <asp:GridView ID=\"grdMain\" runat=\"server\" AutoGenerateColumns=\"False\" DataSourceID=\"SqlDataSource" + tableName + "\"\n");
            // DataKeyNames takes PrVar.r_NameKey as the only key. OnRowCommand is written only
            // when an STT column exists, which pairs it with the up and down buttons added after
            // the data columns.
            streamWriter.Write("                    OnSelectedIndexChanged=\"grdMain_SelectedIndexChanged\" " + (PrVar.r_HaveColumnSTT ? "OnRowCommand=\"grdMain_RowCommand\"" : "") + " CellPadding=\"4\" ForeColor=\"#333333\" DataKeyNames=\"" + PrVar.r_NameKey + "\" AllowPaging=\"True\" AllowSorting=\"True\" CssClass=\"GridStyle\">\n");
            streamWriter.Write("                    <Columns>\n");
            // First column: a checkbox on each row for marking it for deletion.
            streamWriter.Write("                        <asp:TemplateField HeaderImageUrl=\"" + Utility.strPathImage + "deletel.gif\">\n");
            streamWriter.Write("                        <ItemTemplate>\n");
            streamWriter.Write("                            <asp:CheckBox ID=\"chkDelete\" runat=\"server\" />\n");
            streamWriter.Write("                        </ItemTemplate>\n");
            streamWriter.Write("                        <ItemStyle Width=\"10px\" />\n");
            streamWriter.Write("                    </asp:TemplateField>\n");
            // The select image button raises SelectedIndexChanged, which is wired to
            // grdMain_SelectedIndexChanged on the grid.
            streamWriter.Write("                    <asp:CommandField ButtonType=\"Image\" FooterText=\"Edit\" HeaderImageUrl=\"" + Utility.strPathImage + "edit.gif\"\n");
            streamWriter.Write("                        SelectImageUrl=\"" + Utility.strPathImage + "select.gif\" SelectText=\"\" " + "ShowSelectButton=\"True\" " + ">\n");
            streamWriter.Write("                        <ItemStyle Width=\"10px\" />\n");
            streamWriter.Write("                        </asp:CommandField>\n");

            // Adds one bound field per column, in table order. It skips the Hidden column, ntext
            // columns and names that start with Link; those appear only in the edit form.
            foreach (Column column in table.Columns)
            {
                if ((column.Name != "Hidden") && (column.Type != "ntext") && (column.Name.IndexOf("Link") != 0))
                {
                    if (!table.PrimaryKeys.Contains(column))
                    {
                        // STT is read-only and narrow. For example, columns Id (key), STT and
                        // Title in that order give the fields key, STT and Title.
                        if (column.Name == "STT")
                        {
                            streamWriter.Write("           <asp:BoundField DataField=\"STT\" HeaderText=\"" + VietnameseLabels.getVN(column.Name) + "\" ReadOnly=\"True\" SortExpression=\"STT\" >\n");
                            streamWriter.Write("                <ItemStyle Width=\"10px\" />\n");
                            streamWriter.Write("           </asp:BoundField>\n");
                        }
                        else if(column.Type=="datetime")
                        {
                            // Dates show as day/month/year. HtmlEncode is off because the format
                            // string is not applied to encoded bound fields. When the table has
                            // STT, SortExpression is empty, so date columns cannot be sorted while
                            // the other columns still can.
                            streamWriter.Write("           <asp:BoundField DataField=\"" + column.Name + "\" HeaderText=\"" + VietnameseLabels.getVN(column.Name) + "\" SortExpression=\"" + (PrVar.r_HaveColumnSTT ? "" : column.Name) + "\" DataFormatString=\"{0:dd/MM/yyyy}\" HtmlEncode=\"False\" />\n");
                        }
                        else
                        {
                            // Every other non-key column is read-only and sorts by its own name.
                            streamWriter.Write("           <asp:BoundField DataField=\"" + column.Name + "\" HeaderText=\"" + VietnameseLabels.getVN(column.Name) + "\" ReadOnly=\"True\" SortExpression=\"" + column.Name + "\" />\n");
                        }
                    }
                    // A key column is bound to PrVar.r_NameKey instead of column.Name, and its
                    // header label also comes from that name.
                    if (table.PrimaryKeys.Contains(column))
                    {
                        streamWriter.Write("           <asp:BoundField DataField=\"" + PrVar.r_NameKey + "\" HeaderText=\"" + VietnameseLabels.getVN(PrVar.r_NameKey) + "\" ReadOnly=\"True\" SortExpression=\"" + PrVar.r_NameKey + "\"  HtmlEncode=\"False\" />\n");
                    }
                }               
            }// foreach
            // The up and down image buttons send CommandName up or down to grdMain_RowCommand,
            // which is attached to the grid only in this same STT case.
            if (PrVar.r_HaveColumnSTT)
            {
                streamWriter.Write("                     <asp:ButtonField ButtonType=\"Image\" ImageUrl=\"~/admin/Images/imagesCtr/up.gif\" CommandName=\"up\">\n");
                streamWriter.Write("                        <ItemStyle Width=\"10px\" />\n");
                streamWriter.Write("                     </asp:ButtonField>\n");
                streamWriter.Write("                     <asp:ButtonField ButtonType=\"Image\" ImageUrl=\"~/admin/Images/imagesCtr/down.gif\" CommandName=\"down\">\n");
                streamWriter.Write("                        <ItemStyle Width=\"10px\" />\n");
                streamWriter.Write("                     </asp:ButtonField>\n");
            }
            // The hide column binds Eval("Hidden"). The rows returned by the select must therefore
            // contain a Hidden field, even though Hidden is skipped as a bound field; otherwise
            // data binding fails.
            streamWriter.Write("                    <asp:TemplateField HeaderImageUrl=\"" + Utility.strPathImage + "lock_small.gif\">\n");
            streamWriter.Write("                        <ItemTemplate>\n");
            streamWriter.Write("                            <asp:CheckBox ID=\"chkHidden\" runat=\"server\" Checked='<%# Eval(\"Hidden\")%>' />\n");
            streamWriter.Write("                        </ItemTemplate>\n");
            streamWriter.Write("                        <ItemStyle Width=\"10px\" />\n");
            streamWriter.Write("                    </asp:TemplateField>\n");
            streamWriter.Write("                    </Columns>\n");
            streamWriter.Write("                    <FooterStyle BackColor=\"#507CD1\" Font-Bold=\"True\" ForeColor=\"White\" />\n");
            streamWriter.Write("                    <RowStyle BackColor=\"#EFF3FB\" />\n");
            streamWriter.Write("                    <EditRowStyle BackColor=\"#2461BF\" />\n");
            streamWriter.Write("                    <SelectedRowStyle BackColor=\"#D1DDF1\" Font-Bold=\"True\" ForeColor=\"#333333\" />\n");
            streamWriter.Write("                    <PagerStyle BackColor=\"#2461BF\" ForeColor=\"White\" HorizontalAlign=\"Center\" />\n");
            streamWriter.Write("                    <HeaderStyle BackColor=\"#507CD1\" Font-Bold=\"True\" ForeColor=\"White\" />\n");
            streamWriter.Write("                    <AlternatingRowStyle BackColor=\"White\" />\n");
            streamWriter.Write("                </asp:GridView>\n");
            streamWriter.Write("                    <br />\n");
            // The connection string is looked up by the name Utility.strNameDB followed by
            // ConnectionString. Rows come from the stored procedure st_ plus the trimmed table
            // name plus _SelectAll. The data source's default DataSet mode lets the grid page and
            // sort those rows.
            streamWriter.Write("                <asp:SqlDataSource ID=\"SqlDataSource" + tableName + "\"" + " runat=\"server\" ConnectionString=\"<%$ ConnectionStrings:" + Utility.strNameDB + "ConnectionString %>\"\n");
            streamWriter.Write("                    SelectCommand=\"st_" + tableName + "_SelectAll\" SelectCommandType=\"StoredProcedure\"></asp:SqlDataSource>\n");
            streamWriter.Write("                </asp:View>\n");
            #endregion

            #region View Edit

            //View Edit
            streamWriter.Write("                <asp:View ID=\"ViewEdit\" runat=\"server\">\n");
            // Edit toolbar: back to the list, new record, and save. Save posts back only when
            // testinput returns true.
            streamWriter.Write("                <div class=\"StyleButton1\">\n");
            streamWriter.Write("                    <asp:ImageButton ID=\"cmdList\" runat=\"server\" Height=\"32px\" ImageUrl=\"" + Utility.strPathImage + "list.gif\" OnClick=\"cmdList_Click\" AccessKey=\"e\" />\n");
            streamWriter.Write("                    &nbsp;\n");
            streamWriter.Write("                    <asp:ImageButton ID=\"cmdAddNew\" runat=\"server\" ImageUrl=\"" + Utility.strPathImage + "add.gif\" OnClick=\"cmdAddNew_Click\" AccessKey=\"t\" />&nbsp;\n");
            streamWriter.Write("                    &nbsp;<asp:ImageButton ID=\"cmdSave\" runat=\"server\" ImageUrl=\"" + Utility.strPathImage + "save.png\"\n");
            streamWriter.Write("                                OnClick=\"cmdSave_Click\" OnClientClick=\"return testinput();\" AccessKey=\"s\" /></div>\n");
            streamWriter.Write("                    <br />\n");
            // A four-cell input table: label, action button, input, trailing cell. This first row
            // holds only the lbThongBao message label in the input cell.
            streamWriter.Write("                <table class=\"TableInput\">\n");
            streamWriter.Write("                    <tr>\n");
            streamWriter.Write("                        <td class=\"TableInput_W1\">\n");
            streamWriter.Write("                        </td>\n");
            streamWriter.Write("                        <td class=\"TableInput_W2\">\n");          
            streamWriter.Write("                        </td>\n");
            streamWriter.Write("                        <td style=\"height: 21px; width: 439px;\" class=\"TableInput_W3\">\n");
            streamWriter.Write("                            <asp:Label ID=\"lbThongBao\" runat=\"server\" CssClass=\"textMsb\"></asp:Label></td>\n");
            streamWriter.Write("                        <td class=\"TableInput_W4\">\n");
            streamWriter.Write("                        </td>\n");
            streamWriter.Write("                    </tr>\n");
            // One row per column, in table order. The first matching case picks the input: key,
            // date, Link prefix, ntext, foreign key, long text, plain text. The Hidden column gets
            // no row.
            foreach (Column column in table.Columns)
            {
                // A key row puts a cmdSearch button beside its text box. A datetime key gets a
                // calendar with time_comp true in the last cell; any other key gets a * marker
                // there.
                if (table.PrimaryKeys.Contains(column))
                {
                    streamWriter.Write("                    <tr>\n");
                    streamWriter.Write("                        <td class=\"TableInput_W1\">\n");
                    streamWriter.Write("                            " + VietnameseLabels.getVN(column.Name) + ":</td>\n");
                    streamWriter.Write("                        <td class=\"TableInput_W2\">\n");
                    streamWriter.Write("                            <asp:ImageButton ID=\"cmdSearch\" runat=\"server\" ImageUrl=\"" + Utility.strPathImage + "search.gif\" OnClick=\"cmdSearch_Click\" /></td>\n");
                    streamWriter.Write("                        <td class=\"TableInput_W3\">\n");
                    streamWriter.Write("                            <asp:TextBox ID=\"txt" + column.Name + "\" runat=\"server\" CssClass=\"InputText\"></asp:TextBox></td>\n");                    
                    streamWriter.Write("                        <td class=\"TableInput_W4\">\n");
                    if (column.Type == "datetime")
                    {
                        // getElementById needs the rendered client ID, so the ID is built as
                        // Utility.strTienToControl, then txt, then the column name. The button's
                        // own ID also takes the column name, as a page may have several dates.
                        streamWriter.Write("                            <asp:ImageButton ID=\"cmdCalendar" + column.Name + "\" runat=\"server\" ImageUrl=\"~/admin/Calendar/img/cal.gif\" OnClientClick=\"var cal1 = new calendar1(document.getElementById('" + Utility.strTienToControl + "txt" + column.Name + "')); cal1.year_scroll = true;cal1.time_comp = true; cal1.popup(); return false;\" /></td>\n");
                    }
                    else
                    {
                        streamWriter.Write("                            *</td>\n");
                    }
                    streamWriter.Write("                    </tr>\n");
                }
                else if (column.Name != "Hidden")
                {
                    // A non-key date puts its calendar button in the second cell, with time_comp
                    // false, ahead of the text box.
                    if (column.Type == "datetime")
                    {
                        streamWriter.Write("                    <tr>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W1\">\n");
                        streamWriter.Write("                            " + VietnameseLabels.getVN(column.Name) + ":</td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W2\">\n");
                        streamWriter.Write("                            <asp:ImageButton ID=\"cmdCalendar" + column.Name + "\" runat=\"server\" ImageUrl=\"~/admin/Calendar/img/cal.gif\" OnClientClick=\"var cal1 = new calendar1(document.getElementById('" + Utility.strTienToControl + "txt" + column.Name + "')); cal1.year_scroll = true;cal1.time_comp = false; cal1.popup(); return false;\" /></td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W3\">\n");
                        streamWriter.Write("                            <asp:TextBox ID=\"txt" + column.Name + "\" runat=\"server\" CssClass=\"InputText\"></asp:TextBox></td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W4\">\n");
                        streamWriter.Write("                        </td>\n");
                        streamWriter.Write("                    </tr>\n");
                    }
                    else if (column.Name.IndexOf("Link") == 0)
                    {
                        streamWriter.Write("                     <tr>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W1\">\n");
                        streamWriter.Write("                            " + VietnameseLabels.getVN(column.Name) + ":</td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W2\">\n");
                        streamWriter.Write("                        <asp:ImageButton ID=\"cmd" + column.Name + "\" runat=\"server\" ImageUrl=\"~/admin/Images/imagesCtr/sendserver.gif\" OnClientClick=\"OpenBrWindow('../ManagerFile/Default.aspx?obj=" + Utility.strTienToControl + "txt" + column.Name + "&type=1','Uploadfile',650,450) ; return false;\" /></td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W3\">\n");
                        streamWriter.Write("                            <asp:TextBox ID=\"txt" + column.Name + "\" runat=\"server\" CssClass=\"InputText\"></asp:TextBox></td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W4\"></td>\n");
                        streamWriter.Write("                    </tr>\n");
                    }
                    else if (column.Type == "ntext") 
                    {
                        streamWriter.Write("                       <tr>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W1\">\n");
                        streamWriter.Write("                            " + VietnameseLabels.getVN(column.Name) + "</td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W2\">\n");
                        streamWriter.Write("                        </td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W3\">\n");
                        streamWriter.Write("                            </td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W4\"></td>\n");
                        streamWriter.Write("                    </tr>\n");
                        streamWriter.Write("                    <tr>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W1\" colspan=\"3\">\n");
                        streamWriter.Write("    <FCKeditorV2:FCKeditor ID=\"txt" + column.Name + "\" runat=\"server\" Height=\"600px\" BasePath=\"../fckeditor/\">\n");
                        streamWriter.Write("    </FCKeditorV2:FCKeditor>\n");
                        streamWriter.Write("                        </td>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W4\">\n");
                        streamWriter.Write("                        </td>\n");
                        streamWriter.Write("                    </tr>\n");
                    }
                    else
                    {
                        streamWriter.Write("                    <tr>\n");
                        streamWriter.Write("                        <td class=\"TableInput_W1\">\n");
                        streamWriter.Write("                            " + VietnameseLabels.getVN(column.Name) + ":</td>\n");
                        // PrVar.IsForeignKeyName selects a drop-down list holding only a
                        // placeholder item. The add button opens a page named after the column.
                        // The refresh button names the handler cmdRef plus the column plus _Click,
                        // which the page's code must define for it to compile.
                        if (PrVar.IsForeignKeyName(column.Name))
                        {
                            streamWriter.Write("                        <td class=\"TableInput_W2\">\n");
                            streamWriter.Write("                        <asp:ImageButton ID=\"cmdAdd" + column.Name + "\" runat=\"server\" ImageUrl=\"~/admin/Images/imagesCtr/addlist.gif\"\n");
                            streamWriter.Write("                        OnClientClick=\"OpenBrWindow('" + column.Name + ".aspx','" + column.Name + "',560,450);return false;\" />\n");    
                            streamWriter.Write("                        </td>\n");
                            streamWriter.Write("                        <td class=\"TableInput_W3\">\n");
                            streamWriter.Write("                            <asp:DropDownList ID=\"txt" + column.Name + "\" runat=\"server\" CssClass=\"InputTextList\">\n");
                            streamWriter.Write("                            <asp:ListItem>---- Chọn " + VietnameseLabels.getVN(column.Name) + " ----</asp:ListItem>\n");
                            streamWriter.Write("                            </asp:DropDownList></td>\n");
                            streamWriter.Write("                        <td class=\"TableInput_W4\">\n");
                            streamWriter.Write("                        <asp:ImageButton ID=\"cmdRef" + column.Name + "\" runat=\"server\" ImageUrl=\"~/admin/Images/imagesCtr/refresh.gif\" OnClick=\"cmdRef" + column.Name + "_Click\" />\n");
                            streamWriter.Write("                        </td>\n");
                        }
                        else if (Int32.Parse(column.Length) >= 200)
                        {
                            streamWriter.Write("                        <td class=\"TableInput_W2\">\n");
                            streamWriter.Write("                        </td>\n");
                            streamWriter.Write("                        <td class=\"TableInput_W3\">\n");
                            streamWriter.Write("                            <asp:TextBox ID=\"txt" + column.Name + "\" runat=\"server\" CssClass=\"InputText\" Height=\"150px\" TextMode=\"MultiLine\"></asp:TextBox></td>\n");
                            streamWriter.Write("                        <td class=\"TableInput_W4\"></td>\n");
                        }
                        else
                        {
                            streamWriter.Write("                        <td class=\"TableInput_W2\">\n");
                            streamWriter.Write("                        </td>\n");
                            streamWriter.Write("                        <td class=\"TableInput_W3\">\n");
                            streamWriter.Write("                            <asp:TextBox ID=\"txt" + column.Name + "\" runat=\"server\" CssClass=\"InputText\"></asp:TextBox></td>\n");
                            streamWriter.Write("                        <td class=\"TableInput_W4\"></td>\n");
                        }
                        streamWriter.Write("                    </tr>\n");
                    }
                }
            } // foreach
            // An empty trailing row, after which the input table and the edit view close.
            streamWriter.Write("                    <tr>\n");
            streamWriter.Write("                        <td class=\"TableInput_W1\">\n");
            streamWriter.Write("                        </td>\n");
            streamWriter.Write("                        <td class=\"TableInput_W2\">\n");
            streamWriter.Write("                        </td>\n");
            streamWriter.Write("                        <td class=\"TableInput_W3\" style=\"width: 439px\">\n");     
            streamWriter.Write("                        </td>\n");
            streamWriter.Write("                        <td class=\"TableInput_W4\">\n");
            streamWriter.Write("                        </td>\n");
            streamWriter.Write("                    </tr>\n");
            streamWriter.Write("                </table>\n");
            streamWriter.Write("                </asp:View>\n");
            #endregion

            // End--------------------
            streamWriter.Write("</asp:MultiView>&nbsp;<br />\n");
            streamWriter.Write("</div>\n");
            // Closes the update panel under the same flag that opened it, keeping the tags paired.
            if (Utility.ajaxAtlas)
            {
                streamWriter.Write("</ContentTemplate>\n");
                streamWriter.Write("</cc1:updatepanel>\n");
            }
        }
    }
}
