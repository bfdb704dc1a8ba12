/*
 * Gathers facts about one table for code generation. runProcess stores the table and prefix
 * length, then writes flags, foreign key names and the key column name into static fields for
 * other code to read. The order inside runProcess matters: r_HaveColumnSTT must be set before
 * isTableList reads it, and r_IsTableList before isTableListCT reads it.
 */
using System;

namespace GenBLLayer
{
  /// <summary>
  /// Static state for the table being generated; runProcess overwrites it per table, and deleteStore
  /// must run between tables or arrForeign keeps earlier tables' names.
  /// </summary>
  class PrVar
  {
    public static Table CurrentTable = new Table();
    public static int cutPrefix;
    public static System.Collections.ArrayList arrForeign = new System.Collections.ArrayList();
    public static bool r_HaveColumnSTT;
    public static bool r_HaveColumnTypeDate;
    public static bool r_HaveColumnTypeNText;
    public static bool r_IsTableList;
    public static bool r_IsTableListCT;
    public static string r_NameKey;

    /// <summary>
    /// isTableList calls Substring(cutPrefix), which throws if CutPrefix is longer than the table
    /// name.
    /// </summary>
    public static void runProcess(Table Tb, int CutPrefix)
    {
      CurrentTable = Tb;
      cutPrefix = CutPrefix;
      r_HaveColumnSTT = HaveColumnSTT();
      setValueForeignKey();
      r_HaveColumnTypeDate = HaveColumnTypeDate();
      r_HaveColumnTypeNText = HaveColumnTypeNText();
      r_NameKey = NameKey();
      r_IsTableList = isTableList();
      r_IsTableListCT = isTableListCT();
    }

    public static void deleteStore()
    {
      arrForeign.Clear();
      // Only the list and the key name are reset here; the next runProcess call recomputes the
      // flags.
      r_NameKey = "";
    }

    /// <summary>
    /// The match is exact and case-sensitive on trimmed strings, and the loop scans the whole list
    /// even after a match.
    /// </summary>
    public static bool IsForeignKeyName(string name)
    {
      bool bolResult = false;
      for (int i = 0; i < arrForeign.Count; i++)
      {
        string str = arrForeign[i].ToString().Trim();
        if (name.Trim().Equals(str))
          bolResult = true;
      }
      return bolResult;
    }

    public static bool isTableList()
    {
      bool bolResult = false;

      foreach (Column column in CurrentTable.Columns)
      {
        // For a table named "tblProduct" with cutPrefix 3, this matches a column named "Product".
        if (column.Name == CurrentTable.Name.Substring(cutPrefix))
        {
          bolResult = true;
          break;
        }
      }
      if (bolResult && r_HaveColumnSTT)
        return true;
      return false;
    }

    public static bool isTableListCT()
    {
      bool bolResult = false;
      // A table needs at least four columns to qualify.
      if (CurrentTable.Columns.Count > 3)
        bolResult = true;
      if (r_IsTableList)
        if (bolResult)
          return true;

      return false;
    }

    public static void setValueForeignKey()
    {
      // Every column of every foreign key is added, so a column that appears in two keys is listed
      // twice.
      foreach (System.Collections.ArrayList arr in CurrentTable.ForeignKeys.Values)
      {
        for (int i = 0; i < arr.Count; i++)
        {
          Column colFr = (Column)arr[i];
          arrForeign.Add(colFr.Name);
        }
      }
    }

    public static bool HaveColumnSTT()
    {
      bool bolResult = false;

      foreach (Column column in CurrentTable.Columns)
      {
        if (column.Name == "STT")
        {
          bolResult = true;
          break;
        }
      }
      return bolResult;
    }

    public static bool HaveColumnTypeNText()
    {
      bool bolResult = false;

      foreach (Column column in CurrentTable.Columns)
      {
        if (column.Type == "ntext")
        {
          bolResult = true;
          break;
        }
      }
      return bolResult;
    }

    public static bool HaveColumnTypeDate()
    {
      bool bolResult = false;

      foreach (Column column in CurrentTable.Columns)
      {
        if (column.Type == "datetime")
        {
          bolResult = true;
          break;
        }
      }
      return bolResult;
    }

    public static string NameKey()
    {
      string strResult = "";

      foreach (Column column in CurrentTable.Columns)
      {
        // This gives the first primary key column in column order, or "" if there is none, so a
        // composite key yields only one name.
        if (CurrentTable.PrimaryKeys.Contains(column))
        {
          strResult = column.Name;
          break;
        }
      }
      return strResult;
    }

    /// <summary>
    /// Positions 0, 1 and 2 give "", "," and ",", so a comma goes before each parameter except the
    /// first.
    /// </summary>
    public static string f_SeparatorPara(int Pos)
    {
      if (Pos == 0)
        return "";
      else
        return ",";
    }
  }

}
