using System;
using System.Xml;

using DCSUIComponent;
using ASSystemDataHelper;

namespace CyraRo
{
    /// <summary>
    /// Interface For all the Dcs Ui Component XmlPresistStorage Object.
    /// Any Object need to persist to disk by xml notation must implement the interface.
    /// Such as uidataObject, its layout...
    /// </summary>
    public interface IXmlPresistStorage
    {
        /// <summary>
        /// errdesc is passed by ref so the implementation can hand its error text back to the
        /// caller next to the false result.
        /// </summary>
        bool ImportXML(XmlNode node,ref string errdesc);
        /// <summary>
        /// The document is passed in because System.Xml nodes belong to the XmlDocument that
        /// creates them, and inserting a node into another document throws.
        /// </summary>
        XmlNode ExportXML(XmlDocument doc);
    }
}
