using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Data saved as one XML file under Application.persistentDataPath, named by the subclass. The
/// subclass's public fields and properties are what is written.
/// </summary>
public class PersistentData {
	
	private string fileName;
	
	public PersistentData(string fileName) {
		this.fileName = fileName;
	}
	
	private string FilePath {
		get { return Path.Combine(Application.persistentDataPath, fileName); }
	}
	
	/// <summary>
	/// The saved object, of this subclass, or null when there is no file.
	/// </summary>
	public PersistentData ReadXML() {
		if(!File.Exists(FilePath)) {
			return null;
		}
		using(FileStream stream = File.OpenRead(FilePath)) {
			return (PersistentData)new XmlSerializer(GetType()).Deserialize(stream);
		}
	}
	
	public void WriteXML() {
		Directory.CreateDirectory(Application.persistentDataPath);
		using(FileStream stream = File.Create(FilePath)) {
			new XmlSerializer(GetType()).Serialize(stream, this);
		}
	}
	
	public void DeleteXML() {
		File.Delete(FilePath);
	}
}
