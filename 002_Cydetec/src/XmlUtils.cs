/*
 * Wraps XmlSerializer to read objects from text assets or strings and to write them back as XML
 * text. Every read goes through CreateReader, which ignores DTDs and sets no XmlResolver. The
 * overloads differ in where the text comes from and whether XmlRootAttribute overrides the root
 * element name.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.Threading;

namespace Cydetec
{
	public static class XmlUtils
	{
		public static Type Deserialize<Type>(string file, string root) {
			var serializer = new XmlSerializer(typeof(Type), new XmlRootAttribute(root));
			// The resource must load as a TextAsset for asset.text to be read.
			var asset = CydetecResources.Load (file) as TextAsset;

			using (var sr = new StringReader(asset.text)) { 
				return (Type)serializer.Deserialize(CreateReader(sr));
			}
		}

		/// <summary>
		/// Uses the type's own root mapping; DeserializeText does the same with a named root.
		/// </summary>
		public static Type Deserialize<Type>(string text) {
			var serializer = new XmlSerializer(typeof(Type));
			using (var sr = new StringReader(text)) { 
				return (Type)serializer.Deserialize(CreateReader(sr));
			}
		}

		public static Type DeserializeText<Type>(string text, string root) {
			var serializer = new XmlSerializer(typeof(Type), new XmlRootAttribute(root));
			using (var sr = new StringReader(text)) { 
				return (Type)serializer.Deserialize(CreateReader(sr));
			}
		}

		/// <summary>
		/// The asset is loaded on the calling thread; parsing runs on a new thread, and finished is
		/// called on that thread.
		/// </summary>
		public static void DeserializeAsync<Type>(string file, string root, Action<Type> finished) {
			var asset = CydetecResources.Load (file) as TextAsset;
			var text = asset.text;
			var th = new Thread (() => {
				var serializer = new XmlSerializer(typeof(Type), new XmlRootAttribute(root));
				using (var sr = new StringReader(text)) { 
					finished((Type)serializer.Deserialize(CreateReader(sr)));
				}
			});
			th.Start ();
		}

		public static string Serialize<Type>(Type obj) {
			var serializer = new XmlSerializer(typeof(Type));
			using (var sw = new StringWriter()) { 
				serializer.Serialize(sw, obj);
                    // StringWriter declares utf-16, so only the declaration text is changed to
                    // utf-8; the returned string is not re-encoded.
                    return sw.ToString().Replace("encoding=\"utf-16\"","encoding=\"utf-8\"");
                }
		}

		static XmlReader CreateReader(TextReader reader) {
			var settings = new XmlReaderSettings ();
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			return XmlReader.Create (reader, settings);
		}
	}
}
