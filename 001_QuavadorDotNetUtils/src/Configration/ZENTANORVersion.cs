/*
 * Holds three version settings and reads or writes them as XML. OpenXMLFile and SaveXMLFile go
 * through XmlSerializer for any type, while Read and Write build and query the document element by
 * element. Each XMLFile method shows exceptions through MessageShowBase.Show instead of throwing.
 * The generic pair returns 1 or -1, and Read and Write return nothing.
 */
using QUAVADOR.DotNetUtils.Others;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// Public fields and a parameterless constructor let XmlSerializer handle this type. Read and
    /// Write use the element names ZentanorPro, RevitVer and Revit.
    /// </summary>
    public class ZENTANORVersion
    {
        public bool Revit;
        public int RevitVer;
        public string ZentanorPro;

        public ZENTANORVersion()
        {
        }
    }

    /// <summary>
    /// XML配置信息读写
    /// </summary>
    public class XMLFile
    {
        /// <summary>
        /// Evaluated once when XMLFile is first used; as a public static field, it can be
        /// reassigned by callers.
        /// </summary>
        public static string ConfigPath =
            Path.Combine(AppBaseInfo.AppTempFilePath, "ZENTANORRevitVersionConfig.xml");

        /// <summary>
        /// 从XML文件恢复对象
        /// <para>1表示成功；-1失败</para>
        /// </summary>
        public static int OpenXMLFile<T>(string fileName, ref T x)
        {
            FileStream fs = null;
            try
            {
                // OpenOrCreate makes an empty file when none exists. Deserializing that empty
                // stream throws, so a missing file gives -1 and leaves an empty file behind. On
                // failure x keeps its previous value.
                fs = new FileStream(fileName, FileMode.OpenOrCreate);
                try
                {
                    var serializer = new XmlSerializer(typeof(T));
                    x = (T)serializer.Deserialize(fs);
                }
                catch (Exception e)
                {
                    if (fs != null) fs.Close();
                    MessageShowBase.Show(e);
                    return -1;
                }
            }
            catch (Exception e)
            {
                if (fs != null) fs.Close();
                MessageShowBase.Show(e);
                return -1;
            }
            if (fs != null) fs.Close();
            return 1;
        }

        /// <summary>
        /// 从XML文件恢复对象
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="tv"></param>
        public static void Read(string fileName, ref ZENTANORVersion tv)
        {
            try
            {
                // A missing file is not an error: tv is left as passed in.
                if (File.Exists(fileName))
                {
                    var xDoc = new XmlDocument();
                    // With XmlResolver null, Load does not fetch external DTDs or entities.
                    xDoc.XmlResolver = null;
                    xDoc.Load(fileName);
                    XmlNode x = xDoc.SelectSingleNode("ZENTANORVersion//ZentanorPro");
                    // Fields are set in order. If a later node is missing, so SelectSingleNode
                    // returns null, or the integer element does not parse, the exception is shown
                    // and the fields set earlier stay changed.
                    tv.ZentanorPro = x.InnerText;
                    x = xDoc.SelectSingleNode("ZENTANORVersion//RevitVer");
                    tv.RevitVer = int.Parse(x.InnerText);
                    x = xDoc.SelectSingleNode("ZENTANORVersion//Revit");
                    // Anything other than exactly lowercase "false" reads as true, e.g. "False" or
                    // an empty element; Write emits lowercase, so its own output reads back
                    // correctly.
                    tv.Revit = !x.InnerText.Equals("false");
                }
            }
            catch (Exception ex)
            {
                MessageShowBase.Show(ex);
            }
        }

        /// <summary>
        /// 把对象的内容保存到XML文件
        /// </summary>
        public static int SaveXMLFile<T>(string fileName, T x)
        {
            FileStream fs = null;
            try
            {
                // FileMode.Create truncates an existing file before serializing into it.
                fs = new FileStream(fileName, FileMode.Create);
                try
                {
                    var serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(fs, x);
                }
                catch (Exception e)
                {
                    if (fs != null) fs.Close();
                    MessageShowBase.Show(e);
                    return -1;
                }
            }
            catch (Exception e)
            {
                if (fs != null) fs.Close();
                MessageShowBase.Show(e);
                return -1;
            }
            if (fs != null) fs.Close();
            return 1;
        }

        /// <summary>
        /// 把对象的内容保存到XML文档
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="tv"></param>
        public static void Write(string fileName, ZENTANORVersion tv)
        {
            try
            {
                var xDoc = new XmlDocument();
                XmlNode xNode = xDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xDoc.AppendChild(xNode);
                // These element names, each a child of this root, are the ones Read queries.
                XmlNode root = xDoc.CreateElement("ZENTANORVersion");
                XmlNode cNode = xDoc.CreateElement("ZentanorPro");
                cNode.InnerText = tv.ZentanorPro;
                root.AppendChild(cNode);
                cNode = xDoc.CreateElement("RevitVer");
                cNode.InnerText = tv.RevitVer.ToString();
                root.AppendChild(cNode);
                cNode = xDoc.CreateElement("Revit");
                // bool.ToString gives "True" or "False"; lowering it produces the "false" that
                // Read checks for.
                cNode.InnerText = tv.Revit.ToString().ToLower();
                root.AppendChild(cNode);
                xDoc.AppendChild(root);
                // Save overwrites fileName if it exists.
                xDoc.Save(fileName);
            }
            catch (Exception e)
            {
                MessageShowBase.Show(e);
            }
        }
    }
}
