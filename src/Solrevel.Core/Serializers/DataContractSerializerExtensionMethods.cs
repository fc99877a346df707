/*
 * Extension methods that let a DataContractSerializer read an object from an XML string and write
 * one to an XML string, using an in-memory UTF-8 stream.
 */
using System.Runtime.Serialization;
using System.IO;
using System.Text;

namespace Solrevel.Core
{
	public static class DataContractSerializerExtensionMethods
	{
		public static object ReadObjectFromString(this DataContractSerializer serializer, string xml)
		{
			using (var stream = new MemoryStream())
			{
				var writer = new StreamWriter(stream, Encoding.UTF8);
				writer.Write(xml);
				writer.Flush();
				// The stream must be rewound after writing; otherwise ReadObject would start at
				// the end and find no data.
				stream.Position = 0;
				return serializer.ReadObject(stream);
			}
		}

        public static string WriteObjectToString(this DataContractSerializer serializer, object obj)
		{
			using (var stream = new MemoryStream())
			{
				serializer.WriteObject(stream, obj);
				// The stream is rewound so the reader starts at the first byte the serializer
				// wrote.
				stream.Position = 0;
				return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
			}
		}
	}
} // EndOf namespace
