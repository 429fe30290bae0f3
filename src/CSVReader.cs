/*
 * Parses comma-separated text held in memory into rows that map column names to values.
 * LoadCSVFile takes the first line's fields as column names. It passes each later line to
 * ParseRowData, which keys that line's fields by those names and appends the dictionary to
 * mDataArr. Callers then read the rows through GetRowCount and GetRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class CSVReader
{
    public CSVReader()
    {
        mDataArr = new ArrayList();
        mCloumn = 0;
    }

    ///<summary>打开文件</summary> 
    ///<returns>空字符串</returns> 
    public static string LoadDataFormFile(string szFile, FileAccess mode, ref long size)
    {
        using FileStream fs = new FileStream(szFile, FileMode.Open);
        return "";
    }

    ///<summary>按分隔符拆分字符串、压入传入数组中</summary> 
    ///<param name="szString">传入数据字符串</param>
    ///<param name="arr">引用类型的数组列表</param>
    ///<param name="split">字符串分割符(列)</param>
    public static void ParseStrings(string szString, ref ArrayList arr, char split)
    {
        // Split keeps empty fields and does not treat quotes specially, so "1,,3" adds three
        // entries and a quoted value that contains a comma becomes two entries. Entries are
        // appended to arr without clearing it first.
        string[] szTempArr = szString.Split(split);
        foreach (string temp in szTempArr)
        {
            arr.Add(temp);
        }
    }

    ///<summary>按行解析csv文本，取得列名和行数据</summary> 
    ///<param name="text">csv文本内容</param>
    public bool LoadCSVFile(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        // For CRLF text, each piece after the first starts with '\n'. For example,
        // "id,name\r\nint,str\r\n1,a" gives ["id,name", "\nint,str", "\n1,a"]. The loop starts at
        // index 2, so piece 1 is skipped. "\n1,a" splits into ["", "1,a"], and index 1 yields the
        // row {id:"1", name:"a"}.
        string[] allLines = text.Split('\r');
        ParseColumnName(allLines[0]);
        for (int i = 2; i < allLines.Length; i++)
        {
            // A trailing line break leaves a last piece "\n", which gives an empty row with one
            // field; the column check drops it unless the table has one column. A piece with no
            // '\n' has no index 1 and throws.
            var lines = allLines[i].Split('\n');
            ParseRowData(lines[1]);
        }
        return true;
    }

    public int GetRowCount()
    {
        return mDataArr.Count;
    }

    public Dictionary<string, string> GetRow(int iIndex)
    {
        return (Dictionary<string, string>)mDataArr[iIndex];
    }


    ///<summary>解析首行，取得列名</summary> 
    ///<param name="line">字符串行数据</param>
    private void ParseColumnName(string line)
    {
        ArrayList arr = new ArrayList();
        ParseStrings(line, ref arr, ',');

        mCloumn = arr.Count;
        mNameStr = new string[mCloumn];
        for (int i = 0; i < mCloumn; i++)
        {
            mNameStr[i] = arr[i].ToString();
        }
    }

    private void ParseRowData(string line)
    {
        ArrayList arr = new ArrayList();
        ParseStrings(line, ref arr, ',');
        // A row whose field count differs from the header is written to the console and not
        // loaded.
        if (arr.Count != mCloumn)
        {
            System.Console.WriteLine("load csv file error");
            return;
        }

        Dictionary<string, string> temp = new Dictionary<string, string>();
        for (int i = 0; i < mCloumn; i++)
        {
            // Duplicate column names make Add throw ArgumentException.
            temp.Add(mNameStr[i], (string)arr[i]);
        }
        mDataArr.Add(temp);
    }

    /// <summary>
    /// Each entry is one row's Dictionary&lt;string, string&gt;, which GetRow casts back.
    /// </summary>
    private ArrayList mDataArr;
    private int mCloumn;
    private string[] mNameStr;
}
