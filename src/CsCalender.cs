/*
 * Writes a stand-alone HTML date-picker page, calendar.html, into a given folder of the generated
 * site. CreatCalendar opens the file and passes the writer to CreatCl_Calendar, which emits the
 * markup, styles and script. The writer is then flushed and closed. The page reads the selected
 * date, the month to show and a caller index from its own URL, draws a month grid, and hands a
 * clicked date back to a calendars object on the window that opened it.
 */
using System;

namespace GenBLLayer
{
	/// <summary>
	/// Summary description for CsCalender.
	/// </summary>
	internal class CsCalender
	{
		private CsCalender()
		{
		}

		/// <summary>
		/// path is joined to the file name by plain concatenation, so it must end with a directory
		/// separator: C:\site\ gives C:\site\calendar.html, but C:\site would give
		/// C:\sitecalendar.html. The StreamWriter replaces any existing file and writes UTF-8,
		/// which the page's charset meta tag relies on for the Vietnamese month titles.
		/// </summary>
		internal static void CreatCalendar(string targetNamespace,string path)
		{
			System.IO.StreamWriter streamWriter;
			streamWriter=new System.IO.StreamWriter(path+"calendar.html");
			CreatCl_Calendar(streamWriter);
			streamWriter.Flush();
			streamWriter.Close();	
		}
		/// <summary>
		/// Only writes to the stream; opening and closing it stay with CreatCalendar. C# escape
		/// sequences such as \t, \n and \" become tabs, line breaks and quotes in the page.
		/// </summary>
		private static void CreatCl_Calendar(System.IO.StreamWriter streamWriter)
		{
			#region Comment

			// The header is kept as an HTML comment at the top of the page, and its own text asks
			// that these lines stay unchanged.
			streamWriter.Write("<!--\n");
			streamWriter.Write("Title: Tigra Calendar\n");
			streamWriter.Write("URL: http://www.softcomplex.com/products/tigra_calendar/\n");
			streamWriter.Write("Version: 3.4 (all formats)\n");
			streamWriter.Write("Date: 07/12/2007\n");
			streamWriter.Write("Note: Permission given to use this script in ANY kind of applications if\n");
			streamWriter.Write("   header lines are left unchanged.\n");
			streamWriter.Write("Note: Script consists of two files: calendar?.js and calendar.html\n");
			streamWriter.Write("-->\n");
			streamWriter.Write("\n");

			#endregion

			streamWriter.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\n");
			streamWriter.Write("<html>\n");
			streamWriter.Write("<head>\n");
			streamWriter.Write("<title>Select Date, Please.</title>\n");
			streamWriter.Write("<style>\n");
			streamWriter.Write("\ttd {font-family: Tahoma, Verdana, sans-serif; font-size: 12px;}\n");
			streamWriter.Write("\ttd a {text-decoration: none;}\n");
			streamWriter.Write("</style>\n");

			streamWriter.Write("<script language=\"JavaScript\">\n");

			streamWriter.Write("\n");
			streamWriter.Write("// months as they appear in the calendar's title\n");
			streamWriter.Write("var ARR_MONTHS = [\"Tháng 1\", \"Tháng 2\", \"Tháng 3\", \"Tháng 4\", \"Tháng 5\", \"Tháng 6\",\n");
			streamWriter.Write("\t\t\"Tháng 7\", \"Tháng 8\", \"Tháng 9\", \"Tháng 10\", \"Tháng 11\", \"Tháng 12\"];\n");
			streamWriter.Write("// week day titles as they appear on the calendar\n");
			streamWriter.Write("var ARR_WEEKDAYS = [\"CN\", \"2\", \"3\", \"4\", \"5\", \"6\", \"7\"];\n");
			streamWriter.Write("// day week starts from (normally 0-Su or 1-Mo)\n");
			// A value of 1 puts Monday in the first column, and both the weekday header and the
			// first grid cell follow this value.
			streamWriter.Write("var NUM_WEEKSTART = 1;\n");
			streamWriter.Write("// path to the directory where calendar images are stored. trailing slash req.\n");
			// This path is relative to calendar.html, so the arrow images must sit in
			// Calendar/img/ below the page's folder. The trailing slash is needed because image
			// file names are appended directly.
			streamWriter.Write("var STR_ICONPATH = 'Calendar/img/';\n");

			streamWriter.Write("\n");
			streamWriter.Write("var re_urlCur = new RegExp('c=(\\\\-?\\\\d+)');\n");
			streamWriter.Write("var re_urlSel = new RegExp('s=(\\\\-?\\\\d+)');\n");
			streamWriter.Write("var re_id = new RegExp('id=(\\\\d+)');\n");
			streamWriter.Write("\n");
			// If the URL has an s= value, it becomes the selected date as a millisecond timestamp;
			// otherwise today is used. c= picks the month shown and falls back to the selected
			// date, and id= picks the caller slot, defaulting to 0.
			streamWriter.Write("var dt_selected = (re_urlSel.exec(String(window.location))\n");
			streamWriter.Write("\t? new Date(new Number(RegExp.$1)) : new Date());\n");
			streamWriter.Write("var dt_current = (re_urlCur.exec(String(window.location))\n");
			streamWriter.Write("\t? new Date(new Number(RegExp.$1)) : dt_selected);\n");
			streamWriter.Write("var num_id = (re_id.exec(String(window.location))\n");
			streamWriter.Write("\t? new Number(RegExp.$1) : 0);\n");
			streamWriter.Write("\n");
			// obj_caller is the opener's calendars entry at num_id. Without an opener it is null,
			// and then date clicks do nothing, and the year arrows and time box are not drawn.
			streamWriter.Write("var obj_caller = (window.opener ? window.opener.calendars[num_id] : null);\n");
			streamWriter.Write("\n");
			streamWriter.Write("if (obj_caller && obj_caller.year_scroll) {\n");
			streamWriter.Write("\t// get same date in the previous year\n");
			streamWriter.Write("\tvar dt_prev_year = new Date(dt_current);\n");
			streamWriter.Write("\tdt_prev_year.setFullYear(dt_prev_year.getFullYear() - 1);\n");
			streamWriter.Write("\tif (dt_prev_year.getDate() != dt_current.getDate())\n");
			streamWriter.Write("\t\tdt_prev_year.setDate(0);\n");
			streamWriter.Write("\t\n");
			streamWriter.Write("\t// get same date in the next year\n");
			streamWriter.Write("\tvar dt_next_year = new Date(dt_current);\n");
			streamWriter.Write("\tdt_next_year.setFullYear(dt_next_year.getFullYear() + 1);\n");
			streamWriter.Write("\tif (dt_next_year.getDate() != dt_current.getDate())\n");
			streamWriter.Write("\t\tdt_next_year.setDate(0);\n");
			streamWriter.Write("}\n");
			streamWriter.Write("\n");
			streamWriter.Write("// get same date in the previous month\n");
			streamWriter.Write("var dt_prev_month = new Date(dt_current);\n");
			streamWriter.Write("dt_prev_month.setMonth(dt_prev_month.getMonth() - 1);\n");
			// This guards against rollover. From 31 March, setMonth moves to 31 February, which
			// becomes 3 March (2 March in a leap year), so the day differs and setDate(0) steps
			// back to the last day of February. The same check is used for the next month and for
			// both year links.
			streamWriter.Write("if (dt_prev_month.getDate() != dt_current.getDate())\n");
			streamWriter.Write("\tdt_prev_month.setDate(0);\n");
			streamWriter.Write("\n");
			streamWriter.Write("// get same date in the next month\n");
			streamWriter.Write("var dt_next_month = new Date(dt_current);\n");
			streamWriter.Write("dt_next_month.setMonth(dt_next_month.getMonth() + 1);\n");
			streamWriter.Write("if (dt_next_month.getDate() != dt_current.getDate())\n");
			streamWriter.Write("\tdt_next_month.setDate(0);\n");
			streamWriter.Write("\n");
			streamWriter.Write("// get first day to display in the grid for current month\n");
			streamWriter.Write("var dt_firstday = new Date(dt_current);\n");
			streamWriter.Write("dt_firstday.setDate(1);\n");
			// Backs up to the week start. If the 1st is a Wednesday, getDay is 3 and (7 + 3 - 1) %
			// 7 = 2, so the grid starts two days earlier, on Monday. A Sunday 1st gives (7 + 0 -
			// 1) % 7 = 6, so the grid starts six days back.
			streamWriter.Write("dt_firstday.setDate(1 - (7 + dt_firstday.getDay() - NUM_WEEKSTART) % 7);\n");
			streamWriter.Write("\n");
			streamWriter.Write("// function passing selected date to calling window\n");
			// Uses obj_caller.prs_time to combine the time box text (empty when there is no form)
			// with the clicked date, and stops if that yields nothing. With b_close true, the
			// result is formatted into obj_caller.target and the popup closes. Otherwise the
			// timestamp goes to obj_caller.popup, which is how the navigation arrows show another
			// month.
			streamWriter.Write("function set_datetime(n_datetime, b_close) {\n");
			streamWriter.Write("\tif (!obj_caller) return;\n");
			streamWriter.Write("\n");
			streamWriter.Write("\tvar dt_datetime = obj_caller.prs_time(\n");
			streamWriter.Write("\t\t(document.cal ? document.cal.time.value : ''),\n");
			streamWriter.Write("\t\tnew Date(n_datetime)\n");
			streamWriter.Write("\t);\n");
			streamWriter.Write("\n");
			streamWriter.Write("\tif (!dt_datetime) return;\n");
			streamWriter.Write("\tif (b_close) {\n");
			streamWriter.Write("\t\t\n");
			// When the time form exists, the value is formatted with gen_tsmp; otherwise it is
			// formatted with gen_date.
			streamWriter.Write("\t\tobj_caller.target.value = (document.cal\n");
			streamWriter.Write("\t\t\t? obj_caller.gen_tsmp(dt_datetime)\n");
			streamWriter.Write("\t\t\t: obj_caller.gen_date(dt_datetime)\n");
			streamWriter.Write("\t\t);window.close();\n");
			streamWriter.Write("\t}\n");
			streamWriter.Write("\telse obj_caller.popup(dt_datetime.valueOf());\n");
			streamWriter.Write("}\n");
			streamWriter.Write("\n");
			streamWriter.Write("</script>\n");
			streamWriter.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head>\n");
			streamWriter.Write("<body bgcolor=\"#FFFFFF\" marginheight=\"5\" marginwidth=\"5\" topmargin=\"5\" leftmargin=\"5\" rightmargin=\"5\">\n");
			streamWriter.Write("<table class=\"clsOTable\" cellspacing=\"0\" border=\"0\" width=\"100%\">\n");
			streamWriter.Write("<tr><td bgcolor=\"#4682B4\">\n");
			streamWriter.Write("<table cellspacing=\"1\" cellpadding=\"3\" border=\"0\" width=\"100%\">\n");
			streamWriter.Write("<tr><td colspan=\"7\"><table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" width=\"100%\">\n");
			streamWriter.Write("<tr>\n");
			streamWriter.Write("<script language=\"JavaScript\">\n");
			streamWriter.Write("document.write(\n");
			// One document.write call is spread over three Write lines. The year arrows are
			// written only when year_scroll is set, because dt_prev_year and dt_next_year are
			// assigned only in that case.
			streamWriter.Write("'<td nowrap>'+(obj_caller&&obj_caller.year_scroll?'<a href=\"javascript:set_datetime('+dt_prev_year.valueOf()+')\"><img src=\"'+STR_ICONPATH+'prev_year.gif\" width=\"16\" height=\"16\" border=\"0\" alt=\"previous year\"></a>&nbsp;':'')+'<a href=\"javascript:set_datetime('+dt_prev_month.valueOf()+')\"><img src=\"'+STR_ICONPATH+'prev.gif\" width=\"16\" height=\"16\" border=\"0\" alt=\"previous month\"></a></td>'+\n");
			streamWriter.Write("'<td align=\"center\" width=\"100%\"><font color=\"#ffffff\">'+ARR_MONTHS[dt_current.getMonth()]+' '+dt_current.getFullYear() + '</font></td>'+\n");
			streamWriter.Write("'<td nowrap><a href=\"javascript:set_datetime('+dt_next_month.valueOf()+')\"><img src=\"'+STR_ICONPATH+'next.gif\" width=\"16\" height=\"16\" border=\"0\" alt=\"next month\"></a>'+(obj_caller && obj_caller.year_scroll?'&nbsp;<a href=\"javascript:set_datetime('+dt_next_year.valueOf()+')\"><img src=\"'+STR_ICONPATH+'next_year.gif\" width=\"16\" height=\"16\" border=\"0\" alt=\"next year\"></a>':'')+'</td>'\n");
			streamWriter.Write(");\n");
			streamWriter.Write("</script>\n");

			streamWriter.Write("</tr>\n");
			streamWriter.Write("</table></td></tr>\n");
			streamWriter.Write("<tr>\n");
			streamWriter.Write("<script language=\"JavaScript\">\n");
			streamWriter.Write("\n");
			streamWriter.Write("// print weekdays titles\n");
			streamWriter.Write("for (var n=0; n<7; n++)\n");
			// (NUM_WEEKSTART + n) % 7 rotates the titles: with 1, the columns show ARR_WEEKDAYS[1]
			// to [6] and then ARR_WEEKDAYS[0] last.
			streamWriter.Write("\tdocument.write('<td bgcolor=\"#87cefa\" align=\"center\"><font color=\"#ffffff\">'+ARR_WEEKDAYS[(NUM_WEEKSTART+n)%7]+'</font></td>');\n");
			streamWriter.Write("document.write('</tr>');\n");
			streamWriter.Write("\n");
			streamWriter.Write("// print calendar table\n");
			streamWriter.Write("var dt_current_day = new Date(dt_firstday);\n");
			// A row is started while the day is in the shown month or still in the leading days of
			// the previous month. Each row always fills seven cells, so the last row runs into the
			// next month, and the loop stops once a finished row leaves the day in the following
			// month.
			streamWriter.Write("while (dt_current_day.getMonth() == dt_current.getMonth() ||\n");
			streamWriter.Write("\tdt_current_day.getMonth() == dt_firstday.getMonth()) {\n");
			streamWriter.Write("\t// print row heder\n");
			streamWriter.Write("\tdocument.write('<tr>');\n");
			streamWriter.Write("\tfor (var n_current_wday=0; n_current_wday<7; n_current_wday++) {\n");
			// The selected date is checked first, so it keeps its highlight even on a Saturday or
			// Sunday.
			streamWriter.Write("\t\tif (dt_current_day.getDate() == dt_selected.getDate() &&\n");
			streamWriter.Write("\t\t\tdt_current_day.getMonth() == dt_selected.getMonth() &&\n");
			streamWriter.Write("\t\t\tdt_current_day.getFullYear() == dt_selected.getFullYear())\n");
			streamWriter.Write("\t\t\t// print current date\n");
			streamWriter.Write("\t\t\tdocument.write('<td bgcolor=\"#ffb6c1\" align=\"center\" width=\"14%\">');\n");
			streamWriter.Write("\t\telse if (dt_current_day.getDay() == 0 || dt_current_day.getDay() == 6)\n");
			streamWriter.Write("\t\t\t// weekend days\n");
			streamWriter.Write("\t\t\tdocument.write('<td bgcolor=\"#dbeaf5\" align=\"center\" width=\"14%\">');\n");
			streamWriter.Write("\t\telse\n");
			streamWriter.Write("\t\t\t// print working days of current month\n");
			streamWriter.Write("\t\t\tdocument.write('<td bgcolor=\"#ffffff\" align=\"center\" width=\"14%\">');\n");
			streamWriter.Write("\n");
			streamWriter.Write("\t\tdocument.write('<a href=\"javascript:set_datetime('+dt_current_day.valueOf() +', true);\">');\n");
			streamWriter.Write("\n");
			streamWriter.Write("\t\tif (dt_current_day.getMonth() == this.dt_current.getMonth())\n");
			streamWriter.Write("\t\t\t// print days of current month\n");
			streamWriter.Write("\t\t\tdocument.write('<font color=\"#000000\">');\n");
			streamWriter.Write("\t\telse \n");
			streamWriter.Write("\t\t\t// print days of other months\n");
			streamWriter.Write("\t\t\tdocument.write('<font color=\"#606060\">');\n");
			streamWriter.Write("\t\t\t\n");
			streamWriter.Write("\t\tdocument.write(dt_current_day.getDate()+'</font></a></td>');\n");
			streamWriter.Write("\t\tdt_current_day.setDate(dt_current_day.getDate()+1);\n");
			streamWriter.Write("\t}\n");
			streamWriter.Write("\t// print row footer\n");
			streamWriter.Write("\tdocument.write('</tr>');\n");
			streamWriter.Write("}\n");
			// The time box is drawn only when the caller sets time_comp. Submitting the form sends
			// the shown month's date with close set, and the box takes focus so a time can be
			// typed at once.
			streamWriter.Write("if (obj_caller && obj_caller.time_comp) {\n");
			streamWriter.Write("\tdocument.write('<form onsubmit=\"javascript:set_datetime('+dt_current.valueOf()+', true)\" name=\"cal\"><tr><td colspan=\"7\" bgcolor=\"#87CEFA\"><font color=\"White\" face=\"tahoma, verdana\" size=\"2\">Time: <input type=\"text\" name=\"time\" value=\"'+obj_caller.gen_time(this.dt_current)+'\" size=\"8\" maxlength=\"8\"></font></td></tr></form>');\n");
			streamWriter.Write("\tdocument.forms['cal'].elements['time'].focus();\n");
			streamWriter.Write("}\n");
			streamWriter.Write("</script>\n");
			streamWriter.Write("</table>\n");
			streamWriter.Write("</td></tr></table>\n");
			streamWriter.Write("</body>\n");
			streamWriter.Write("</html>\n");
			streamWriter.Write("\n");


		}
	}
}
