/*
 * Static helpers that write, read and delete plain text files, naming each file by a directory and
 * a file name joined with "//". The single-string CreateFile creates the directory if needed and
 * then either truncates or appends. The list overload always truncates. LoadFile returns every
 * line in order, and DeleteFile removes the file. The writing methods swallow every exception, so
 * a failed write gives the caller no sign, while LoadFile reports a file it cannot open by
 * returning null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class MobileTextStream
{
	/// <summary>
	/// 创建文件
	/// </summary>
	/// <param name="path">文件路径</param>
	/// <param name="name">文件名称</param>
	/// <param name="info">写入的内容</param>
    public static void CreateFile(string path, string name, string info, bool createNew = true)
	{
        try
        {
            //文件流信息
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            StreamWriter sw = null;
            FileInfo t = new FileInfo(path + "//" + name);

            // When createNew is true, CreateText always truncates. When it is false, an existing
            // file is appended to, and the file is only created when it is missing.
            if (createNew)
            {
                sw = t.CreateText();
            }
            else
            {
                if (!t.Exists)
                {
                    sw = t.CreateText();
                }
                else
                {
                    sw = new StreamWriter(path + "//" + name, true);
                }
            }

            //以行的形式写入信息
            sw.WriteLine(info);
            //关闭流
            sw.Close();
            //销毁流
            sw.Dispose();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Unlike the single-string overload, this one does not create the directory. A missing
    /// directory makes CreateText throw, and the catch hides that, so nothing is written; each list
    /// item becomes its own line.
    /// </summary>
    public static void CreateFile(string path, string name, List<string> info)
    {
        try
        {
            StreamWriter sw;
            FileInfo t = new FileInfo(path + "//" + name);
            sw = t.CreateText();

            for (int i = 0; i < info.Count; i++)
            {
                sw.WriteLine(info[i]);
            }
            //关闭流
            sw.Close();
            //销毁流
            sw.Dispose();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <param name="name">文件名称</param>
    public static ArrayList LoadFile(string path, string name)
    {
        StreamReader sr = null;
        try
        {
            sr = File.OpenText(path + "//" + name);
        }
        catch (Exception)
        {
            //读取失败，返回空
            return null;
        }
        string line;
        ArrayList arrlist = new ArrayList();
        // An empty file gives an empty list, not null; null only comes back when opening fails.
        while ((line = sr.ReadLine()) != null)
        {
            //在这里我使用了ArrayList来存储文件中的每一行内容
            arrlist.Add(line);
        }
        //关闭流
        sr.Close();
        //销毁流
        sr.Dispose();
        //将数组返回
        return arrlist;
    }

    /// <summary>
    /// 删除指定文件
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <param name="name">文件名称</param>
    public static void DeleteFile(string path, string name)
	{
		File.Delete(path + "//" + name);
	}
}
