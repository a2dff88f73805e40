/*
 * Keeps one in-memory XmlDocument for a profile so that many changes can be saved at once. The
 * constructor loads the file if it exists, either by path or through a FileStream opened with no
 * sharing, which keeps the file locked until Dispose. Dispose saves only when m_needsFlushing was
 * set, then closes any stream and clears the profile's m_buffer so later calls stop using this
 * buffer.
 */
using System;
using System.Xml;
using System.IO;

namespace OA.Common.Profile
{
    /// <summary>
    /// Holds a profile's document in memory until Dispose writes it back, optionally keeping
    /// the file locked meanwhile.
    /// </summary>
    internal class XmlBuffer : IDisposable
    {
        private XmlBased m_profile;
        private XmlDocument m_doc = new XmlDocument();
        private FileStream m_file;
        /// <summary>
        /// This field is internal so the owning profile can mark the buffer dirty. If it stays
        /// false, Dispose writes nothing.
        /// </summary>
        internal bool m_needsFlushing;

        public XmlBuffer(XmlBased profile, bool lockFile)
        {
            m_profile = profile;

            // A missing file leaves the document empty and takes no lock, so a later save goes by
            // path and creates the file.
            if (!File.Exists(profile.Name))
            {
                return;
            }

            if (lockFile)
            {
                m_file = new FileStream(profile.Name, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                m_doc.Load(m_file);
            }
            else
            {
                m_doc.Load(profile.Name);
            }
        }

        public XmlDocument XmlDocument
        {
            get { return m_doc; }
        }

        public void Dispose()
        {
            if (m_needsFlushing)
            {
                if (m_file != null)
                {
                    // Loading left the stream position at the end. Truncating to zero moves it
                    // back to the start, so the saved document replaces the old bytes instead of
                    // following them or leaving a longer old tail.
                    m_file.SetLength(0);
                    m_doc.Save(m_file);
                }
                else
                {
                    m_doc.Save(m_profile.Name);
                }
                m_needsFlushing = false;
            }

            if (m_file != null)
            {
                m_file.Close();
                m_file = null;
            }
            m_profile.m_buffer = null;
        }
    }
}
