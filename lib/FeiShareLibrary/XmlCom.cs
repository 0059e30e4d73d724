/*
 * Loads an XML file and gathers every appSettings/add element, at any depth, into a Hashtable that
 * maps key to value strings.
 */
using System.Collections;
using System.Xml;

namespace FeiShareLibrary
{
    /// <summary>
    /// 读取 appSettings 格式的 xml 配置文件: &lt;add key="" value="" /&gt;
    /// </summary>
    public class XmlCom
    {
        public Hashtable AppSettings(string xmlfile)
        {
            Hashtable ht = new Hashtable();
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlfile);
            foreach (XmlNode node in doc.SelectNodes("//appSettings/add"))
            {
                // A missing value attribute gives "", a repeated key keeps the last value, and a
                // missing key attribute throws NullReferenceException.
                ht[node.Attributes["key"].Value] = node.Attributes["value"] == null ? "" : node.Attributes["value"].Value;
            }
            return ht;
        }
    }
}
