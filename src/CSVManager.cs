/*
 * Turns CSV text into a list of rows, each a dictionary from column name to field text, and writes
 * such a list back to a file. The three load methods differ only in where the text comes from:
 * TextAssetCommon.ReadText, a file under Application.dataPath, or a TextAsset. All three hand the
 * text to ConvertCSV, which takes the first line as column names and each later line as one row.
 * PathSaveCSV quotes fields the way ConvertCSV reads them back. The instance keeps no state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

/// <summary>
/// CSVのデータを読み込むクラス
/// </summary>
public class CSVManager
{

    public CSVManager()
    {
        Initialize();
    }

    public void Initialize()
    {
    }

    public void Execution()
    {
    }

    public List<Dictionary<string, string>> ResourcesLoadCSV(string t_csv_path)
    {
        string csv_string = TextAssetCommon.ReadText(t_csv_path);

        return ConvertCSV(csv_string);
    }


    /// <summary>
	/// CSVファイルからテキストデータを読み込む
	/// </summary>
	/// <param name="directoryPath">フォルダのパス</param>
	/// <param name="fileName">ファイル名(拡張子付き)</param>
    public List<Dictionary<string, string>> PathLoadCSV(string directoryPath,string fileName)
    {
        // ファイル内容用の文字列を初期化
        string stringData = string.Empty;

        // ファイル情報を取得
        FileInfo fileInfo = new FileInfo(Application.dataPath + "/" + directoryPath + "/" + fileName);

        // The file must exist, since FileInfo.OpenRead throws when it does not; the whole file is
        // read as UTF-8 at once.
        using (StreamReader stream = new StreamReader(fileInfo.OpenRead(), Encoding.UTF8))
        {
            // 文字列を読み込む
            stringData = stream.ReadToEnd();
        }

        return ConvertCSV(stringData);
    }


    // textAssetをcsvのtextに変えて、リスト型に変換する
    public List<Dictionary<string, string>> LoadCSVFromTextAsset(TextAsset textAsset)
    {
        Debug.Log(textAsset.text);
        return ConvertCSV(textAsset.text);
    }

    /*
     * CSV形式から辞書型配列に変換する
     */
    private List<Dictionary<string, string>> ConvertCSV(string csv)
    {
        // テキストからリストを作る
        List<Dictionary<string, string>> dicList = new List<Dictionary<string, string>>();

        List<string> keyList = new List<string>(TextAssetCommon.GetTextLines(csv));

        // 項目名配列を作る
        Debug.Log(keyList[0]);

        // The header is split on plain commas with no quote handling, so column names cannot
        // contain commas. At least one line is needed, since with none keyList[0] throws
        // ArgumentOutOfRangeException.
        string[] keys = keyList[0].Split(',');
        keyList.RemoveAt(0);

        // 次の行から要素を読み込んでいく
        foreach (string s in keyList)
        {
            // Each match is one field followed by a comma. A field is either a quoted run, in
            // which a doubled quote stands for one quote, or any text up to the next comma. For
            // the line a,"b,c","""" the three matches become a, then b,c, then a single quote once
            // the unquoting below runs.
            Regex rx = new Regex(@"\s*(""(?:[^""]|"""")*""|[^,]*)\s*,");
            string valueData = s.TrimEnd('\r', '\n');
            // The appended comma lets the last field match the pattern too; an empty line still
            // yields one empty field.
            valueData = valueData + ",";

            List<string> items = new List<string>();

            for (Match m = rx.Match(valueData); m.Success; m = m.NextMatch())
            {
                // Groups[1]でキャプチャした文字列を取得できる
                string v = m.Groups[1].Value;
                v = v.Trim();

                // "～"に囲まれているかチェック。
                // 囲まれている場合は、外側の"を取り除く。
                // また、verbatim in csv, "" => " にする
                if (v.StartsWith("\"") && v.EndsWith("\""))
                {
                    v = v.Substring(1, v.Length - 2);
                    v = v.Replace("\"\"", "\"");
                }
                items.Add(v);
            }

            Debug.Log("Name Count : " + keys.Length + " Value Count : " + items.Count);
            // CreateDictionary pairs values with column names by position, so a row needs at least
            // as many fields as there are names. Any fields beyond that are dropped.
            dicList.Add(CreateDictionary(keys, items.ToArray()));
        }
        return dicList;
    }

    /// <summary>
	/// リストデータをCSVファイルに保存する
	/// </summary>
	/// <param name="rows">保存する行のリスト</param>
	/// <remarks>
	/// 保存先は Application.dataPath 以下の directoryPath/fileName
	/// </remarks>
    public void PathSaveCSV(List<Dictionary<string, string>> rows,List<string> keys,string directoryPath,string fileName)
    {
        string itemNames = string.Empty;

        foreach (string s in keys)
        {
            itemNames = itemNames + s + ",";
        }

        string str = string.Empty;

        // 項目名の行
        str += itemNames.TrimEnd(',') + "\n";

        // すべてのデータ
        foreach (Dictionary<string, string> dic in rows)
        {
            // Each row follows the order of keys, not of the dictionary, so it lines up with the
            // header. A key absent from the row leaves an empty field. keys must not be empty, or
            // the Remove below gets -1 and throws.
            string itemValues = string.Empty;

            foreach (string s in keys)
            {
                if (dic.ContainsKey(s))
                {
                    // A value with a comma or a quote is quoted, each quote doubled, as ConvertCSV
                    // reads it.
                    string value = dic[s];
                    if (value.Contains(",") || value.Contains("\""))
                    {
                        value = "\"" + value.Replace("\"", "\"\"") + "\"";
                    }
                    itemValues = itemValues + value + ",";
                }
                else
                {
                    // 空
                    itemValues = itemValues + ",";
                }
            }

            // 最後の符号を取り除いて、改行を加える
            str += itemValues.Remove(itemValues.Length - 1) + "\n";
        }

        // 保存先のフォルダのパス
        string directory = Application.dataPath + "/" + directoryPath;

        // なかった時は、新しく作る
        if (!File.Exists(directory))
        {
            // CreateDirectory also creates any missing parent folders and leaves an existing
            // folder as it is.
            System.IO.Directory.CreateDirectory(directory);
        }
        Debug.Log(str);

        // With append set to false, an existing file is overwritten.
        using (StreamWriter sw = new StreamWriter(directory + "/" + fileName, false, Encoding.UTF8))
        {
            sw.Write(str);
        }
    }

    /// <summary>
    /// 辞書形式のリストを作る
    /// </summary>
    private Dictionary<string, string> CreateDictionary(string[] t_item_names, string[] r_item_values)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();

        for (int i = 0; i < t_item_names.Length; i++)
        {
            // Dictionary.Add throws on a repeated column name, so header names must be unique.
            dic.Add(t_item_names[i], r_item_values[i]);
        }

        return dic;
    }

    /*
     * デバック用
     */
    public void viewCsvDicList(List<Dictionary<string, string>> dicList,List<string> keys)
    {
        // 表示用のdebugのメッセージ
        string message = string.Empty;

        int i = 0;

        // すべてのデータ
        foreach(Dictionary<string, string> dic in dicList)
        {
            foreach (string s in keys)
            {
                // Entries are joined with no separator, and dic[s] throws when a row lacks one of
                // the keys.
                message = message + i.ToString() + " " + s + " : " + dic[s] ;
            }

            // ナンバーカウントを増やす
            i++;
        }


        Debug.Log(message);
    }
}
