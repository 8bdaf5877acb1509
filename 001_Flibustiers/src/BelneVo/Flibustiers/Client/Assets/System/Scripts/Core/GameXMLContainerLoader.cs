/*
 * Loads a ResourceContainer manifest from XML read from a plain file, a gzip file or gzip bytes,
 * and keeps it for GetUriVersions to turn into a name-to-UriVersion map. Gzip input is
 * decompressed fully into a MemoryStream in 4096-byte chunks before it is deserialized. One of the
 * load methods must run first, because GetUriVersions reads _container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Flibustiers.Client.Assets.System.IO.Compression;
using UnityEngine;
using System.Xml.Serialization;
using BundleManifests;
using BundleManifests.Serializations;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core
{
	public class GameXMLContainerLoader 
	{
        private ResourceContainer _container;
		public GameXMLContainerLoader()
		{
        }

		public void DecompressAndDeserializeFile(string path)
		{
			FileStream originalFileStream = File.Open(path, FileMode.Open);
			var uncompressedStream = new MemoryStream();
			using (GZipStream decompressor =  new GZipStream(originalFileStream, CompressionMode.Decompress))
			{
				byte[] buffer = new byte[4096];
				int numRead;

				while ((numRead = decompressor.Read(buffer, 0, buffer.Length)) != 0)
				{
					uncompressedStream.Write(buffer, 0, numRead);
				}
			}

			// Rewinds after writing so that the serializer reads from the start.
			uncompressedStream.Position = 0;
			DeserializeXML(uncompressedStream);
		}
		
		public void DeserializeFile(string path)
		{
			using (FileStream originalFileStream = File.Open(path, FileMode.Open))
			{
				DeserializeXML(originalFileStream);
			}
		}

		public void DecompressAndDeserializeBytes(byte[] bytes_input)
		{
			MemoryStream compressedStream = new MemoryStream(bytes_input);
			var uncompressedStream = new MemoryStream();
			using (GZipStream decompressor =  new GZipStream(compressedStream, CompressionMode.Decompress))
			{
				byte[] buffer = new byte[4096];
				int numRead;

				while ((numRead = decompressor.Read(buffer, 0, buffer.Length)) != 0)
				{
					uncompressedStream.Write(buffer, 0, numRead);
				}
			}

			uncompressedStream.Position = 0;
			DeserializeXML(uncompressedStream);
		}
		
		public void DeserializeXML(Stream stream)
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(ResourceContainer));
			 _container =  deserializer.Deserialize(stream) as ResourceContainer;
			// Closes the stream it was given, including the caller's FileStream in
			// DeserializeFile.
			stream.Close();
		}

		public void DeserializeXML(byte[] bytes)
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(ResourceContainer));
			var memoryStream = new MemoryStream(bytes);
			_container = deserializer.Deserialize(memoryStream) as ResourceContainer;
			memoryStream.Close();
		}

		public Dictionary<string, UriVersion> GetUriVersions(string path, bool forEditor = false)
		{
			var dict = new Dictionary<string, UriVersion>();

			foreach (Resource res in _container.list)
			{
				var uriInEditor = res.Bundle;
				// Runtime URIs take the form bundle/hash/bundle, so Bundle "ui" and Hash "7f" give
				// "ui/7f/ui" under path; editor URIs use the bundle name alone.
				var uri =forEditor ? uriInEditor : $"{res.Bundle}/{res.Hash}/{res.Bundle}";
				
				try
				{
					// The first resource with a given name wins; later duplicates are skipped.
					if (dict.ContainsKey(res.Name))
						continue;

					dict.Add(res.Name, new UriVersion() { Hash = res.Hash, Uri = Path.Combine(path, uri), ResourceType = res.ResourceType });
				}
				catch (Exception)
				{
					// Logs the name of the resource whose entry failed, then rethrows the original
					// exception.
					Debug.Log(res.Name);
					throw;
				}

			}
			return dict;
		}
    }
}
