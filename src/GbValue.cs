using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// 全局变量
public class GbValue
{
	// 数据服务的地址，以'/'结尾
	public static string WSIP = "http://127.0.0.1:5080/";
	// 头像下载的地址
	public static string DownLoadingImage = WSIP + "photos/";

	/// <summary>
	/// Keeps the value on the device under Application.persistentDataPath, one file a key.
	/// </summary>
	public static void SaveData<T>(string key, T value)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, key + ".xml")))
		{
			new XmlSerializer(typeof(T)).Serialize(file, value);
		}
	}

	public static T LoadData<T>(string key)
	{
		using (FileStream file = File.OpenRead(Path.Combine(Application.persistentDataPath, key + ".xml")))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(file);
		}
	}
}
