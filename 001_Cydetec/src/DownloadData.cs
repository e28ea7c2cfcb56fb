/*
 * Holds the list of downloadable files parsed from a "downloads" XML document, each row giving a
 * file name and an integer version. Read parses the text and by default caches it in files.bin,
 * and ReadFromFile reloads that cache. Get and GetDownloads need one of these to have run first,
 * because data starts null.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Cydetec;

[XmlTypeAttribute("data")]
public class DownloadData
{
	[XmlElement("file")]
	public string Name { get; set; }

	[XmlElement("version")]
	public int Version { get; set; }

	public string Url { get { return GameSettings.DownloadUrl + Name; } }

	private static DownloadData[] data;
	static readonly string FileName = "files.bin";

	public static void Read(string text, bool save = true)
	{
		var serializer = new XmlSerializer(typeof(DownloadData[]), new XmlRootAttribute("downloads"));
		using (StringReader sr = new StringReader(text)) {
			data = serializer.Deserialize(sr) as DownloadData[];
		}
		if (save) {
			CydetecFile.Write(FileName, Encoding.UTF8.GetBytes(text));
		}
	}

	public static bool ReadFromFile()
	{
		if (CydetecFile.Exists(FileName)) {
			byte[] bytes;
			if (CydetecFile.Read(FileName, out bytes)) {
				Read(Encoding.UTF8.GetString(bytes));
				return true;
			}
		}
		return false;
	}

	public static DownloadData Get(string name)
	{
		// Array.Find returns null when no row has that name.
		return Array.Find(data, d => d.Name == name);
	}

	public static DownloadData[] GetDownloads()
	{
		return data.ToArray();
	}
}
