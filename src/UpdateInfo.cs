/*
 * Reads an XML update manifest into one UpdateInfo per item element, each holding a version, a
 * download link, a rename target and two parallel arrays for its accessory files. The manifest's
 * info texts come back through the out parameter. LoadXml is the only entry point, and the
 * instance properties are plain holders that it fills in.
 */
using System.Collections.Generic;
using System.Xml;

namespace DorriRel {
    public class UpdateInfo {

        /// <summary>
        /// 读取加载Xml类型的配置文件。
        /// </summary>
        public static UpdateInfo[] LoadXml(string filepath, out string[] information) {
            // 需要更新的列表
            List<UpdateInfo> list = new List<UpdateInfo>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(filepath);
            // The path is relative to the document, so the root element must be named update; any
            // other root gives no items and an empty information array.
            XmlNodeList items = xmlDoc.SelectNodes("update/item");
            foreach (XmlElement item in items) {
                // GetAttribute returns an empty string, not null, when an attribute is absent, so
                // missing fields come through as empty strings.
                string fileVersion = item.GetAttribute("version");
                string downloadLink = item.GetAttribute("download");
                string rename = item.GetAttribute("rename");
                // Both lists get one entry per accessory element, so index i of
                // AccessoryDownloadLink matches index i of AccessoryRename.
                List<string> accessoryDownloadLink = new List<string>();
                List<string> accessoryRename = new List<string>();
                XmlNodeList accessory = item.SelectNodes("accessory");
                foreach (XmlElement accessoryItem in accessory) {
                    accessoryDownloadLink.Add(accessoryItem.GetAttribute("download"));
                    accessoryRename.Add(accessoryItem.GetAttribute("rename"));
                }
                list.Add(new UpdateInfo() {
                    FileVersion = fileVersion,
                    DownloadLink = downloadLink,
                    Rename = rename,
                    AccessoryDownloadLink = accessoryDownloadLink.ToArray(),
                    AccessoryRename = accessoryRename.ToArray()
                });
            }

            List<string> infoList = new List<string>();
            XmlNodeList infoNodes = xmlDoc.SelectNodes("update/information/info");
            foreach (XmlElement item in infoNodes) {
                infoList.Add(item.InnerText);
            }
            information = infoList.ToArray();

            return list.ToArray();
        }


        #region 实例属性
        public string FileVersion { get; set; }

        public string DownloadLink { get; set; }

        public string Rename { get; set; }

        public string[] AccessoryDownloadLink { get; set; }

        /// <summary>
        /// 附属文件重命名
        /// </summary>
        public string[] AccessoryRename { get; set; }

        #endregion
    }
}
