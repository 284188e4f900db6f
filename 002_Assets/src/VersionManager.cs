/*
 * Keeps a static sorted list of Picture records keyed by mid and persists it as an XML file in
 * Unity's temporary cache folder. Save renders the list into the shared _contents builder with
 * WriteXml and writes it to disk. Load reads the file back through ReadXml, Parse and
 * ParseAttributes, and Flush deletes the file and empties the list. AddPicture stamps the current
 * time and replaces any record with the same mid.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Xml;
using System.Text;
using System;
using System.Collections.Generic;

public class Versioning {
	
	public class Picture {
		
		public string revision;
		public string filename;
		public string mid;
		public DateTime date;
		
		public Picture() {}
		
		public override bool Equals (object o) {
			
			if (o is Picture) {
				Picture pic = o as Picture;
				// Dates are compared by their ToString text because that text is what the file
				// stores, so a record still equals its reloaded copy after sub-second precision is
				// lost.
				return mid == pic.mid && revision == pic.revision && filename == pic.filename && date.ToString() == pic.date.ToString();
			}
			
			return base.Equals (o);
		}
		
		public override int GetHashCode () {
			return base.GetHashCode ();
		}
		
		public static bool operator == (Picture lhs, Picture rhs) {
			return lhs.Equals(rhs);
		}
		
		public static bool operator != (Picture lhs, Picture rhs) {
			return lhs.Equals(rhs) == false;
		}	
	}
	
	private static string _path = Application.temporaryCachePath + "/versions.xml";   
	private static StringBuilder _contents = new StringBuilder();
	
	private static SortedList<string, Picture> _dictionary = new SortedList<string, Picture>();
	public Versioning() {
	}

	public static void Save()
	{
		try
		{
			WriteXml();
			using ( StreamWriter sw = File.CreateText(Versioning._path) )
			{
				sw.Write(Versioning._contents.ToString());
				sw.Close();
			}
		} catch(Exception ex) {
			Logger.LogWarning(ex.Message);
			Logger.LogError(ex.StackTrace);
		}

		// Clearing runs after success or failure, so the next Save does not append to the old XML.
		Versioning._contents.Remove(0, Versioning._contents.Length);
	}
	
	public static void Flush() {

		try {
			File.Delete(Versioning._path);
			Versioning.dictionary.Clear();
		} catch (Exception ex) {
			Logger.LogWarning(ex.StackTrace);
			Logger.LogError(ex.Message);
		}
	}
	
	public static bool Load()
    {
		
		try
		{
			// A missing file leaves the in-memory list untouched. Any read or parse failure, such
			// as a duplicate mid that makes Add throw, deletes the file.
			if (File.Exists( Versioning._path)) {
				// An empty file makes ReadXml return null, which is replaced here by an empty
				// list.
				Versioning._dictionary = ReadXml(Versioning._path) ?? new SortedList<string, Picture>();
			}
		} catch (Exception ex) {
			Logger.LogWarning(ex.Message);
			Logger.LogError(ex.StackTrace);
			File.Delete(Versioning._path);
		}

		// _dictionary starts non-null and is only assigned non-null values, so this returns true.
		return Versioning._dictionary == null ? false : true;
	}

	public static void AddPicture(Picture pic) {

		pic.date = System.DateTime.Now;
		Versioning._dictionary[pic.mid] = pic;
	}

	/// <summary>
	/// Round-trip check: saves five pictures, rereads the file and prints error! when the count or
	/// any record differs.
	/// </summary>
	public void Test() {
		for (int i = 0; i < 5; i++) {
			Versioning.AddPicture(new Picture() { revision = i.ToString(), filename = i + ".png", mid = i.ToString()});
		}
		Versioning.Save();
		
		SortedList<string, Versioning.Picture> temp = ReadXml(Versioning._path);
		if (temp.Count != Versioning._dictionary.Count) {
			Console.WriteLine("error!");
		}
		
		foreach (KeyValuePair<string, Versioning.Picture> curr in temp) {
			Versioning.Picture cmp = Versioning._dictionary[curr.Key];
			if (cmp != curr.Value) {
				Console.WriteLine ("error!");
			}
		}
	}
	
	public static SortedList<string, Picture> dictionary {
		
		get {
			
			return _dictionary;	
		}
	}
	
	private static void WriteXml() {
		
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.IndentChars = "\t";
		settings.Indent = true;
		settings.NewLineChars = "\n";
		settings.Encoding = UTF8Encoding.UTF8;
		
		// Appends to _contents, which Save and ReadXml clear. One picture element is written per
		// entry, in key order, with every field as an attribute.
		using (XmlWriter writer = XmlWriter.Create(Versioning._contents, settings)) {
			
			writer.WriteStartDocument();
			writer.WriteStartElement("pf", "root", "http://ns");
			
			foreach (KeyValuePair<string,Picture> curr in Versioning._dictionary) {
				
				writer.WriteStartElement("picture");
				writer.WriteAttributeString(null, "mid", null, curr.Key.ToString());
    			writer.WriteAttributeString(null, "filename", null, curr.Value.filename);
    			writer.WriteAttributeString(null, "revision", null, curr.Value.revision);
    			// The date uses DateTime.ToString, which follows the current culture and drops
    			// fractions of a second; ParseAttributes reads it back with DateTime.TryParse.
    			writer.WriteAttributeString(null, "date", null, curr.Value.date.ToString());
				writer.WriteEndElement();
			}
			
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
		}
	}
	
	private static SortedList<string, Picture> ReadXml(string path) {
		
		SortedList<string, Picture> dictionary = null;
		
		using (StreamReader sr = File.OpenText(path)) {
			
			string contents = sr.ReadToEnd();
			if (contents == null || contents.Length == 0) {
				return null;	
			}
			
			XmlReaderSettings settings = new XmlReaderSettings();        
	        // Whitespace and comments are skipped, and no external resolver is used.
	        settings.ProhibitDtd = false;
	        settings.XmlResolver = null;
	        settings.IgnoreWhitespace = true;
	        settings.IgnoreComments = true;
			
			using (XmlReader reader = XmlReader.Create(new StringReader(contents), settings)) {
				Versioning._contents.Remove(0, Versioning._contents.Length);
				
				dictionary = Versioning.Parse(reader);
			}
			
			sr.Close();
		}
		
		return dictionary;
	}
	
	private static SortedList<string, Picture> Parse(XmlReader reader)
    {
		SortedList<string, Picture> dictionary = new SortedList<string, Picture>();
		
		string currNode = string.Empty;
		
        while (reader.Read())
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
					currNode = reader.Name;
					
					// Only picture elements become records; a second picture with the same mid
					// makes Add throw.
					if (currNode == "picture") {
						Picture pic = ParseAttributes(reader);
						dictionary.Add(pic.mid, pic);
					}
					
                    break;
				case XmlNodeType.XmlDeclaration:
				case XmlNodeType.ProcessingInstruction:
					break;
				case XmlNodeType.Whitespace:
					break;
            }
        }
		
		return dictionary;
	}
	
	private static Picture ParseAttributes(XmlReader reader) {
		
		// An element without attributes returns null, and Parse's pic.mid then throws, which ends
		// the load through Load's catch.
		if (reader.HasAttributes == false) {return null;}
		Picture pic = new Picture();
		
		while (reader.MoveToNextAttribute()) {
			
			switch (reader.Name) {
			case "mid":
				pic.mid = reader.Value;
				break;
			case "filename":
				pic.filename = reader.Value;
				break;
			case "revision":
				pic.revision = reader.Value;
				break;
			case "date":
				// An unparsable date leaves pic.date as DateTime.MinValue.
				DateTime.TryParse(reader.Value, out pic.date);
				break;
			// Unknown attributes are ignored.
			default:
				break;
			}
		}
		
		return pic;
	}
}
