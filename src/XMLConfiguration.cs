/*
 * Reads single values from an XML file by XPath and falls back to a default given by the caller.
 * The constructor loads the file once. If loading fails, the document stays null and every later
 * read returns its default.
 */
using System;
using System.Windows.Forms;

using System.Xml;


namespace SoftwareActivation
{
    public class XMLConfiguration
    {
        XmlDocument xml;

        public XMLConfiguration(string XMLFile)
        {
            xml = new XmlDocument();
            // With the resolver set to null, loading does not fetch external DTDs or entities.
            xml.XmlResolver = null;
            try
            {
                xml.Load(XMLFile);
            }
            catch (Exception)
            {
                xml = null;
            }
        }

        public string ReadNote(string note, string defaultValue)
        {
            string ret = defaultValue;
            if (xml != null)
            {
                try
                {
                    XmlNode item = xml.SelectSingleNode(note);
                    if (item != null) { ret = item.InnerText; }
                }
                catch (Exception)
                { }
            }
            return ret;
        }

        public UInt32 ReadNote(string note, UInt32 defaultValue)
        {
            UInt32 ret = defaultValue;
            if (xml != null)
            {
                try
                {
                    XmlNode item = xml.SelectSingleNode(note);
                    // Text that is not a valid UInt32, such as "-1" or "abc", throws inside the
                    // try, so the default is returned.
                    if (item != null) { ret = Convert.ToUInt32(item.InnerText); }
                }
                catch (Exception)
                { }
            }
            return ret;
        }

    }

}
