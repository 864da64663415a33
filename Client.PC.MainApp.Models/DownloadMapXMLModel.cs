/*
 * Describes one downloadable map read from XML. LoadXML parses the whole document, picks the
 * root's children named after the requested game type, and lets each fill a model through
 * LoadFromXML, which copies the text of five child elements. A parse or read failure is logged
 * along with the XML text, and any entries built before it are still returned.
 */
using Common.Extends;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Client.PC.MainApp.Models
{
    /// <summary>
    /// 地图模型
    /// </summary>
    public class DownloadMapXMLModel
    {
        /// <summary>
        /// 地图名称
        /// </summary>
        public string mapname { set; get; }
        /// <summary>
        /// 地图中文名称
        /// </summary>
        public string mapchiname { set; get; }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string filename { set; get; }
        /// <summary>
        /// 下载链接
        /// </summary>
        public string url { set; get; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public string size { set; get; }
        /// <summary>
        /// 加载XML元素
        /// </summary>
        /// <param name="element"></param>
        public void LoadFromXML(XElement element)
        {
            // Element returns null for an absent child, so a missing tag raises
            // NullReferenceException, which the catch in LoadXML turns into a log entry.
            this.mapname = element.Element("mapname").Value;
            this.mapchiname = element.Element("mapchiname").Value;
            this.filename = element.Element("filename").Value;
            this.url = element.Element("url").Value;
            this.size = element.Element("size").Value;
        }
        /// <summary>
        /// 加载XML
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="gametype"></param>
        /// <returns></returns>
        public static List<DownloadMapXMLModel> LoadXML(string xml, string gametype)
        {
            List<DownloadMapXMLModel> output = new List<DownloadMapXMLModel>();
            try
            {
                XElement root = XDocument.Parse(xml).Root;
                if (!root.HasElements)
                {
                    return output;
                }
                // Elements matches only direct children of the root with that exact name, so a
                // game type with no match leaves the list empty.
                foreach (var item in root.Elements(gametype))
                {
                    output.Add().LoadFromXML(item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "XML解析报错，XML文本：\r\n" + xml + "\r\n");
            }
            return output;
        }
    }
}
