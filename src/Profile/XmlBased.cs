/*
 * Base for profiles stored as XML files, adding optional buffering and an encoding setting on top
 * of Profile. Reads go through GetXmlDocument and writes through Save. While an XmlBuffer is
 * attached, reads use the buffer's document and saves only mark it as needing a flush. Otherwise
 * each read loads the file named by Name and each save writes it back at once.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;

namespace OA.Common.Profile
{
    internal abstract class XmlBased : Profile
    {
        internal XmlBuffer m_buffer = null;
        private Encoding m_encoding = Encoding.UTF8;

        protected XmlBased() {; }

        protected XmlBased(string fileName) : base(fileName) {; }

        /// <summary>
        /// Only the encoding is copied from the source profile; the buffer is not, so the copy
        /// starts unbuffered.
        /// </summary>
        protected XmlBased(XmlBased profile)
            : base(profile)
        {
            m_encoding = profile.Encoding;
        }

        protected XmlDocument GetXmlDocument()
        {
            if (m_buffer != null)
            {
                return m_buffer.XmlDocument;
            }

            VerifyName();

            // A missing file yields null rather than an empty document.
            if (!File.Exists(Name))
            {
                return null;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(Name);

            return doc;
        }

        protected void Save(XmlDocument doc)
        {
            if (m_buffer != null)
            {
                m_buffer.m_needsFlushing = true;
            }
            else
            {
                doc.Save(Name);
            }
        }

        public XmlBuffer Buffer(bool lockFile)
        {
            // The buffer is created once; later calls return it and ignore their lockFile
            // argument.
            if (m_buffer == null)
            {
                m_buffer = new XmlBuffer(this, lockFile);
            }
            return m_buffer;
        }

        public XmlBuffer Buffer()
        {
            return Buffer(true);
        }

        public bool Buffering
        {
            get { return (m_buffer != null); }
        }

        public Encoding Encoding
        {
            set
            {
                VerifyNotReadOnly();

                if (m_encoding == value)
                {
                    return;
                }

                // The first event is raised before the change, and a false result leaves the
                // encoding unchanged; the second event follows the assignment.
                if (!RaiseChangeEvent(
                    true,
                    ProfileChangeType.Other,
                    null,
                    "Encoding",
                    value))
                {
                    return;
                }

                m_encoding = value;

                RaiseChangeEvent(
                    false,
                    ProfileChangeType.Other,
                    null,
                    "Encoding",
                    value);
            }
            get
            {
                return m_encoding;
            }
        }
    }
}
