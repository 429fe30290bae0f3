/*
 * Static helpers that turn objects into XML, BinaryFormatter bytes, Base64 text or Unity JSON and
 * back, through file paths or in memory. Most methods catch exceptions, log them, and return
 * false, "" or default(T) instead of throwing. SerializerObject and DeSerializerObject have no
 * catch, so their exceptions reach the caller. Data must be read back with the matching method:
 * XmlSerialize with XmlDeserialize, BinarySerilize with BinaryDeSerilalize, and
 * BinarySerilizeToString with BinaryDeSerilalizeByString.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SerializeHelper
{
    /// <summary>
    /// 序列化为Xml
    /// </summary>
    /// <typeparam name="T">想要序列化的类型</typeparam>
    /// <param name="path">目标文件路径</param>
    /// <param name="obj">将要序列化的实例</param>
    public static bool XmlSerialize<T>(string path, T obj)
    {
        try
        {
            // FileMode.Create truncates an existing file. The serializer is built from obj's
            // runtime type, so a derived instance writes its own fields.
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (var sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    new XmlSerializer(obj.GetType()).Serialize(sw, obj);
                }
            }
            return true;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("此类无法转换成xml " + obj.GetType() + "," + e);
        }

        return false;
    }

    public static string SerializeToXmlString<T>(T obj)
    {
        try
        {
            // Built from typeof(T), unlike XmlSerialize, so a derived instance passed as its base
            // type is not written with its own type. The bytes are decoded as UTF-8.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            var stream = new MemoryStream();
            serializer.Serialize(stream, obj);
            string xmlString = Encoding.UTF8.GetString(stream.ToArray());
            stream.Close();
            return xmlString;
        }
        catch (Exception e)
        {
            Debug.LogError("此类无法转换成xml " + obj.GetType() + "," + e);
        }
        return "";
    }

    /// <summary>
    /// Xml序列化为obj
    /// </summary>
    /// <typeparam name="T">目标类型</typeparam>
    /// <param name="path">文件路径</param>
    public static T XmlDeserialize<T>(string path)
    {
        var result = default(T);
        // A missing file only logs a warning and returns default(T).
        if (!File.Exists(path))
        {
            Debug.LogWarning("Xml文件不存在:" + path);
            return result;
        }

        try
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                result = (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
        }
        catch (Exception e)
        {
            // On a parse failure the file text is logged. When it is longer than 5*1024 characters
            // it is also sent through UnityHelper.SendEmail using settings from Config.
            string content = File.ReadAllText(path);
            UnityEngine.Debug.LogError("此xml无法转成对象: " + path + ", " + e + "\n content:" + content);
            if (content.Length > 5 * 1024)
            {
                UnityHelper.SendEmail(Config.SMTP_SERVER, Config.DEV_EMAIL_PORT, "Bug report", Config.DEV_EMAIL, Config.DEV_EMAIL, Config.DEV_EMAIL_PASSWORD,
                    content);
            }
        }
        return result;
    }

    public static T XmlDeserializeFromXmlString<T>(string xmlString)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // The string is encoded to UTF-8 bytes and read through an XmlReader. Failures are
            // logged and give default(T).
            using (Stream stream = new MemoryStream(Encoding.GetEncoding("utf-8").GetBytes(xmlString)))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("此xmlString无法转成对象:" + e);
            return default(T);
        }
    }

    /// <summary>
    /// 序列化为二进制
    /// </summary>
    /// <param name="path">目标文件路径</param>
    /// <param name="obj">将要序列化的实例</param>
    public static bool BinarySerilize(string path, object obj)
    {
        try
        {
            // FileMode.Create overwrites any existing file, and a failure returns false after
            // logging.
            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fileStream, obj);
            }
            return true;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("此类无法转换成二进制 " + obj.GetType() + "," + e);
        }
        return false;
    }

    /// <summary>
    /// 从二进制反序列化
    /// </summary>
    /// <param name="path">目标文件路径</param>
    public static T BinaryDeSerilalize<T>(string path)
    {
        try
        {
            // Opens an existing file. A missing file or an incompatible type is caught and gives
            // default(T).
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                BinaryFormatter bf = new BinaryFormatter();
                return (T)bf.Deserialize(fileStream);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("无法反序列化:" + path + "," + e);
            return default(T);
        }
    }

    /// <summary>
    /// In-memory counterpart of the file version that takes the bytes directly.
    /// </summary>
    public static T BinaryDeSerilalize<T>(byte[] bytes)
    {
        try
        {
            Stream fileStream = new MemoryStream(bytes);
            BinaryFormatter bf = new BinaryFormatter();
            return (T)bf.Deserialize(fileStream);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("无法反序列化" + e);
            return default(T);
        }
    }

    public static string BinarySerilizeToString<T>(T obj)
    {
        try
        {
            System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
            string result = string.Empty;

            using (var stream = new MemoryStream())
            {
                // The serialized bytes are Base64 encoded so the result can be kept as plain text,
                // and "" is returned on failure.
                formatter.Serialize(stream, obj);
                //得到二进制流
                result = Convert.ToBase64String(stream.ToArray());
                stream.Flush();
            }

            return result;
        }
        catch (Exception e)
        {
            Debug.LogError("无法序列化成二级制字符串：" + e);
            return "";
        }
    }

    public static T BinaryDeSerilalizeByString<T>(string str)
    {
        try
        {
            System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
            // Invalid Base64 throws FormatException, which is caught, logged and turned into
            // default(T).
            byte[] data = Convert.FromBase64String(str);
            T result;
            using (System.IO.Stream stream = new MemoryStream(data, 0, data.Length))
            {
                result = (T)formatter.Deserialize(stream);
            }
            return result;
        }
        catch (Exception e)
        {
            Debug.LogError("无法反序列化二级制字符串：" + e);
        }
        return default(T);
    }


    /// <summary>
    /// 序列化为json
    /// </summary>
    /// <param name="path">目标路径</param>
    /// <param name="obj">将要序列化的实例</param>
    public static bool JsonSerilize<T>(string path, T obj)
    {
        try
        {
            // Uses JsonUtility.ToJson, and WriteAllText replaces any existing file.
            File.WriteAllText(path, UnityEngine.JsonUtility.ToJson(obj));
            return true;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning("此类无法转换成json " + obj.GetType() + "," + e);
        }
        return false;
    }

    /// <summary>
    /// 反序列化为类实例
    /// </summary>
    /// <typeparam name="T">目标类</typeparam>
    /// <param name="path">目标路径</param>
    public static T JsonDeSerilize<T>(string path)
    {
        try
        {
            // Reads the whole file into memory. A missing file is caught and gives default(T).
            StreamReader file = new StreamReader(path);
            string content = file.ReadToEnd();
            file.Dispose();
            return UnityEngine.JsonUtility.FromJson<T>(content);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning("json解析失败，" + e);
        }
        return default(T);
    }

    /// <summary>
    /// 序列化参数为xml格式
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="filePath"></param>
    /// <param name="mapData"></param>
    public static void SerializerObject<T>(string filePath, T mapData)
    {
        // Same output as XmlSerialize, but with no catch. The using declarations dispose the
        // streams at method end in any case.
        using var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
        using var sw = new StreamWriter(fs, Encoding.UTF8);
        new XmlSerializer(mapData.GetType()).Serialize(sw, mapData);
        sw.Close();
        fs.Close();
    }

    /// <summary>
    /// 反序列化获取数据结构
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static T DeSerializerObject<T>(string filePath)
    {
        // FileMode.Open throws if the file is missing, and this error, like a parse error, reaches
        // the caller.
        using var fs = new FileStream(filePath, FileMode.Open);
        T cfg = (T)new XmlSerializer(typeof(T)).Deserialize(fs);
        fs.Close();
        return cfg;
    }
}
