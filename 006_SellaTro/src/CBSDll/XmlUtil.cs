/*
 * Converts between objects and XML with XmlSerializer, loads XML into a DataTable through DataSet,
 * and reads one node's content by XPath. Most methods turn failures into null or an empty string;
 * the stream deserializer and the serializer let exceptions reach the caller.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SellaTro.CBSDll
{
    public class XmlUtil
    {
        /// <summary>
        /// 反序列化XML成实体对象
        /// </summary>
        /// <param name="type">实体类型</param>
        /// <param name="xml">XML字符串</param>
        /// <returns>实体对象</returns>
        public static object Deserialize(Type type, string xml)
        {
            // Any failure returns null, including a null xml, so a null result cannot be told
            // apart from a bad document.
            try
            {
                using (StringReader sr = new StringReader(xml))
                {
                    XmlSerializer xmldes = new XmlSerializer(type);
                    return xmldes.Deserialize(sr);
                }
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// 从流中反序列化XML成实体对象
        /// </summary>
        /// <param name="type">实体类型</param>
        /// <param name="stream">流</param>
        /// <returns>实体对象</returns>
        public static object Deserialize(Type type, Stream stream)
        {
            // Exceptions propagate, and the stream is left open for the caller to dispose.
            XmlSerializer xmldes = new XmlSerializer(type);
            return xmldes.Deserialize(stream);
        }

        /// <summary>
        /// 序列化实体对象成XML
        /// </summary>
        /// <param name="type">实体类型</param>
        /// <param name="obj">实体对象</param>
        public static string Serializer(Type type, object obj)
        {
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer xmlSerializer = new XmlSerializer(type);
            try
            {
                xmlSerializer.Serialize(memoryStream, obj);
            }
            catch (InvalidOperationException)
            {
                throw;
            }

            // The stream is rewound after writing so ReadToEnd returns the whole document.
            // StreamReader decodes it as UTF-8 unless a byte order mark says otherwise.
            memoryStream.Position = 0;
            return new StreamReader(memoryStream).ReadToEnd();
        }

        public static DataTable XmlAnalysisArray()
        {
            try
            {
                string xml = "";

                DataSet ds = new DataSet();
                ds.ReadXml(xml);

                return ds.Tables[0];
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public static DataTable XmlAnalysisArray(string FileURL)
        {
            try
            {
                DataSet ds = new DataSet();
                // ReadXml treats the string as a file path or URL and infers a schema; the first
                // inferred table is returned. A document that yields no table gives null, like any
                // read error.
                ds.ReadXml(@FileURL);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public static String XmlAnalysis(String stringRoot, String xml)
        {
            // An empty stringRoot returns "" without parsing.
            if (!stringRoot.Equals(""))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // A null resolver keeps LoadXml from fetching external DTDs or entities.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(xml);
                    // stringRoot is an XPath relative to the root element, and InnerXml keeps
                    // child markup. Example: "Body/Code" on <Root><Body><Code> 7
                    // </Code></Body></Root> returns "7". A missing node makes SelectSingleNode
                    // return null, the access throws, and "" is returned.
                    return xmlDoc.DocumentElement.SelectSingleNode(stringRoot).InnerXml.Trim();
                }
                catch (Exception e)
                {
                }
            }
            return "";
        }
    }
}
