/*
 * Reads and writes string values in an XML profile, addressed by section and entry name. Both
 * methods go through Find, first from the root to the section and then to the entry. A read stops
 * with null at the first missing level, while a write creates any missing level. Writes check the
 * profile is writable, raise the change event before and after, and save the whole document.
 */
using System;
using System.Xml;

namespace OA.Common.Profile
{
    /// <summary>
    /// A profile kept in an XML file: a root element holding section elements, each holding
    /// entry elements, both named by their name attribute.
    /// </summary>
    internal class Xml : XmlBased
    {
        public Xml() {; }

        public Xml(string fileName) : base(fileName) {; }

        public Xml(Xml profile) : base(profile) {; }

        public string GetValue(string section, string entry)
        {
            XmlDocument doc = GetXmlDocument();
            // A null document, section or entry passes through as null, so a missing value reads
            // as null instead of throwing.
            XmlElement element = Find(Find(doc?.DocumentElement, "section", section, false), "entry", entry, false);
            return element?.InnerText;
        }

        public void SetValue(string section, string entry, object value)
        {
            VerifyNotReadOnly();

            // If the before-change raise returns false, nothing is created or saved and no
            // after-change event follows.
            if (!RaiseChangeEvent(true, ProfileChangeType.SetValue, section, entry, value))
            {
                return;
            }

            // A missing file gets a new document; a buffer over one gets its root added in place.
            XmlDocument doc = GetXmlDocument() ?? new XmlDocument();
            if (doc.DocumentElement == null)
            {
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", Encoding.WebName, null));
                doc.AppendChild(doc.CreateElement("profile"));
            }

            // With create true, Find returns a non-null element here, so InnerText can be set
            // directly.
            XmlElement element = Find(Find(doc.DocumentElement, "section", section, true), "entry", entry, true);
            element.InnerText = Convert.ToString(value);
            Save(doc);

            RaiseChangeEvent(false, ProfileChangeType.SetValue, section, entry, value);
        }

        private static XmlElement Find(XmlElement parent, string tag, string name, bool create)
        {
            if (parent == null)
            {
                return null;
            }

            // SelectNodes with a bare tag matches direct children only; the first child whose name
            // attribute matches is returned, so later duplicates are never reached.
            foreach (XmlElement element in parent.SelectNodes(tag))
            {
                if (element.GetAttribute("name") == name)
                {
                    return element;
                }
            }

            if (!create)
            {
                return null;
            }

            XmlElement added = parent.OwnerDocument.CreateElement(tag);
            added.SetAttribute("name", name);
            return (XmlElement)parent.AppendChild(added);
        }
    }
}
