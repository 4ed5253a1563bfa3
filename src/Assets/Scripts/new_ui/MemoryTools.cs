/*
 * Static helpers for the data path, UTF-8 decoding, the clipboard and reading and writing text
 * files.
 */
using UnityEngine;
using System.Text;
using System.IO;

public class MemoryTools : MonoBehaviour {
	/// <summary>
	/// Byte sizes of ushort, Int32 and byte.
	/// </summary>
	public static ushort UShort_Scale = 2;
	public static ushort Int32_Scale = 4;
	public static ushort Byte_Scale = 1;
	public static string Path {
		get{
			// Android uses persistentDataPath and every other platform uses dataPath; the setter
			// discards its value.
			if(Application.platform == RuntimePlatform.Android)
			{
				return Application.persistentDataPath;
			}
			return Application.dataPath;
		}
		set{
		}
	}

	public static string ToString(byte[] bytes, int index, int length)
	{
		string theString = string.Empty;
		theString = System.Text.Encoding.UTF8.GetString(bytes, index, length);
		
		return theString;
	}
    #region 文字处理
    //添加文本到剪贴板
    public static void CopyText(string str)
    {
        // Unity's TextEditor copies the string to the system clipboard.
        TextEditor textEditor = new TextEditor();
        textEditor.text = str;
        textEditor.OnFocus();
        textEditor.Copy();
    }
    #endregion
    #region 文件处理
    public static string ReadFile(string path)
    {
        string data = string.Empty;
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        StreamReader sr = new StreamReader(path, Encoding.UTF8);
        sr.BaseStream.Seek(0, SeekOrigin.Begin);
        data = string.Empty;
        // Rebuilds the text line by line, so each line ends with \n: CRLF endings become \n and a
        // last line without a newline gains one. A missing file and an empty file both give an
        // empty string.
        string line = sr.ReadLine();
        while (line != null)
        {
            data += line + "\n";
            line = sr.ReadLine();
        }
        sr.Dispose();
        sr.Close();
        return data;
    }
    public static void WriteFile(string path, string code, bool deletExistFile = true)
    {
        if (deletExistFile && File.Exists(path))
        {
            File.Delete(path);
        }
        // Opening with append false replaces any existing content, whether or not the file was
        // deleted above.
        StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8);
        sw.Write(code);
        sw.Close();
    }
    #endregion
}
