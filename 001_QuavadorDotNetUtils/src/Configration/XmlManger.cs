/*
 * Loads one XML file into an XmlDocument when constructed, then reads or edits it through XPath.
 * Lookups select nodes by XPath, cast each one to XmlElement and take the first whose Name equals
 * nodeName. Updates change that element's InnerText, and in one overload an attribute as well,
 * then save the whole document. The loaded document stays in memory and is exposed as the public
 * xmlDoc, so edits made through it or through GetNode are written by the next SaveXml or update
 * call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace QUAVADOR.DotNetUtils.Configration
{
    public class XmlManger
    {
        /// <summary>
        /// xml文档对象
        /// </summary>
        public XmlDocument xmlDoc;
        /// <summary>
        /// xml文件名（包括文件全路径）
        /// </summary>
        private string xmlFileName;
        /// <summary>
        /// 构造函数
        /// </summary>     
        /// <param name="strXmlFileName">待处理的xml文件名</param>
        public XmlManger(string strXmlFileName)
        {
            this.xmlFileName = strXmlFileName;
            xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs or external
            // entities.
            xmlDoc.XmlResolver = null;
            // A missing file or malformed XML throws here, out of the constructor.
            xmlDoc.Load(strXmlFileName);
        }

        /// <summary>
        /// 获取单个的Node节点
        /// </summary>       
        /// <param name="nodePath">xpath路径</param>   
        /// <returns></returns>
        public XmlNode GetNode(string nodePath)
        {
            // The first match of the XPath, or null when there is none.
            return xmlDoc.SelectSingleNode(nodePath);
        }
        /// <summary>
        /// 获取节点列表
        /// </summary>
        /// <param name="nodePath">xpath路径</param>
        /// <returns></returns>
        public List<XmlNode> GetNodeList(string nodePath)
        {
            List<XmlNode> listNodes = new List<XmlNode>();
            XmlNodeList nodeList = xmlDoc.SelectNodes(nodePath);
            // No match gives an empty list.
            if (nodeList != null)
            {
                foreach (XmlNode item in nodeList)
                {
                    listNodes.Add(item);
                }
            }
            return listNodes;
        }
        /// <summary>
        /// 返回指定名称，指定路径的节点值
        /// </summary>
        /// <param name="nodeName">节点名称</param>
        /// <param name="nodePath">xpath路径</param>
        /// <returns></returns>
        public string GetNodeValue(string nodeName, string nodePath)
        {
            XmlNodeList nodeList = xmlDoc.SelectNodes(nodePath);
            foreach (XmlNode xmlnode in nodeList)
            {
                // Each selected node is cast to XmlElement, so an XPath that selects attributes or
                // text nodes throws InvalidCastException.
                XmlElement xelement = (XmlElement)xmlnode;
                //找到别节点
                if (xelement.Name == nodeName)
                {
                    return xelement.InnerText.Trim();
                }
            }
            return null;
        }
        /// <summary>
        /// 获取指定节点的属性值
        /// </summary>
        /// <param name="nodeName">节点名称</param>
        /// <param name="nodePath">xpath路径</param>
        /// <param name="attribute">节点属性</param>
        /// <returns></returns>
        public string GetNodeValue(string nodeName, string nodePath, string attribute)
        {
            XmlNodeList nodeList = xmlDoc.SelectNodes(nodePath);
            foreach (XmlNode xmlnode in nodeList)
            {
                XmlElement xelement = (XmlElement)xmlnode;
                //找到别节点
                if (xelement.Name == nodeName)
                {
                    // The attribute value is not trimmed; a missing attribute makes the indexer
                    // return null, and reading Value then throws NullReferenceException.
                    return xelement.Attributes[attribute].Value;
                }
            }
            return null;
        }
        /// <summary>
        /// 保存当前xml
        /// </summary>
        public void SaveXml()
        {
            // Always writes to the path given to the constructor.
            xmlDoc.Save(xmlFileName);
        }

        /// <summary>
        /// 修改指定节点名称的值
        /// </summary>
        /// <param name="hstable">节点名称与值的集合</param>
        /// <param name="nodePath">xpath路径</param>
        /// <returns></returns>
        public bool UpdateNoteValue(Hashtable hstable, string nodePath)
        {
            bool flag = false;
            XmlNodeList nodeList = xmlDoc.SelectNodes(nodePath);
            // Each entry updates the first element named by its key's string, setting it to the
            // value's string; the result is true if any entry matched. Example: entries port and
            // host, where only port exists, update port and return true. A null value throws on
            // ToString.
            foreach (DictionaryEntry item in hstable)
            {
                foreach (XmlNode xmlnode in nodeList)
                {
                    XmlElement xelement = (XmlElement)xmlnode;
                    //找到别节点
                    if (xelement.Name == item.Key.ToString())
                    {
                        xelement.InnerText = item.Value.ToString();
                        flag = true;
                        break;
                    }
                }
            }
            // The document is saved even when nothing matched.
            xmlDoc.Save(xmlFileName);
            return flag;
        }


        /// <summary>
        /// 修改指定节点名称的值
        /// </summary>
        /// <param name="nodeName">节点名称</param>
        /// <param name="value">节点的InnerText值</param>
        /// <param name="nodePath">xpath路径</param>
        /// <returns></returns>
        public bool UpdateNoteValue(string nodeName, string value, string nodePath)
        {
            bool flag = false;
            XmlNodeList nodeList = xmlDoc.SelectNodes(nodePath);
            foreach (XmlNode xmlnode in nodeList)
            {
                XmlElement xelement = (XmlElement)xmlnode;
                //找到别节点
                if (xelement.Name == nodeName)
                {
                    // Only the first matching element changes.
                    xelement.InnerText = value;
                    flag = true;
                    break;
                }
            }
            xmlDoc.Save(xmlFileName);
            return flag;
        }

        /// <summary>
        /// 修改指定节点名称的值
        /// </summary>
        /// <param name="strFileName">保存的文件名</param>
        /// <param name="nodeName">节点名称</param>
        /// <param name="value">节点的InnerText值</param>
        /// <param name="nodePath">xpath路径</param>
        /// <param name="attribute">属性名称</param>
        /// <param name="attributeValue">属性值</param>
        /// <returns></returns>
        public bool UpdateNoteValue(string strFileName, string nodeName, string value, string nodePath, string attribute, string attributeValue)
        {
            bool flag = false;
            XmlNodeList nodeList = xmlDoc.SelectNodes(nodePath);
            foreach (XmlNode xmlnode in nodeList)
            {
                XmlElement xelement = (XmlElement)xmlnode;
                //找到别节点
                if (xelement.Name == nodeName)
                {
                    xelement.InnerText = value;
                    // The attribute must already exist; otherwise this throws after InnerText has
                    // been changed in memory and before anything is saved.
                    xelement.Attributes[attribute].Value = attributeValue;
                    flag = true;
                    break;
                }
            }
            // Saves to strFileName rather than the loaded path; xmlFileName is unchanged, so a
            // later SaveXml still writes to the original file.
            xmlDoc.Save(strFileName);
            return flag;
        }
    }
}
