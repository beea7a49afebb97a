using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.ChatMapper {
	/// <summary>
	/// Tools for loading and saving Chat Mapper projects.
	/// </summary>
	public static class ChatMapperTools {

		/// <summary>
		/// Loads a Chat Mapper project from a TextAsset object.
		/// </summary>
		/// <param name="xmlFile">XML text asset.</param>
		public static ChatMapperProject Load(TextAsset xmlFile) {
			// The text asset's contents are parsed from memory through the same reader settings as
			// the file overload.
			var serializer = new XmlSerializer(typeof(ChatMapperProject));
			return serializer.Deserialize(CreateReader(new StringReader(xmlFile.text))) as ChatMapperProject;
		}

		/// <summary>
		/// Loads a Chat Mapper project from an .xml file.
		/// </summary>
		/// <param name="filename">Filename of .xml file to open.</param>
		public static ChatMapperProject Load(string filename) {
			var serializer = new XmlSerializer(typeof(ChatMapperProject));
			// using closes the file even if Deserialize throws.
			using (var streamReader = new StreamReader(filename)) {
				return serializer.Deserialize(CreateReader(streamReader)) as ChatMapperProject;
			}
		}

		/// <summary>
		/// Saves a Chat Mapper project to an .xml file.
		/// </summary>
		/// <param name="chatMapperProject">Project to save.</param>
		/// <param name="filename">Filename of .xml file to save to.</param>
		public static void Save(ChatMapperProject chatMapperProject, string filename) {
			var serializer = new XmlSerializer(typeof(ChatMapperProject));
			// append false overwrites any existing file. Encoding.Unicode writes UTF-16, and the
			// serializer's XML declaration states that encoding.
			var fileStream = new StreamWriter(filename, false, Encoding.Unicode);
			serializer.Serialize(fileStream, chatMapperProject);
			fileStream.Close();
		}

		private static XmlReader CreateReader(TextReader textReader) {
			var settings = new XmlReaderSettings();
			// A null resolver stops the reader from fetching external DTDs or entities referenced
			// by the file.
			settings.XmlResolver = null;
			return XmlReader.Create(textReader, settings);
		}

	}

}
