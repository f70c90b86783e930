/*
 * Settings store backed by an XML file of add elements with key and value attributes, loaded into
 * memory once per file name and written back whole by update. Retrieve builds and caches an
 * instance in a static table, and Instance looks up a cached one. Reads and writes go through the
 * in-memory collection until update rewrites the file.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using System.Text;
using System.Reflection;
using System.IO;

namespace BelmeLor
{
    public class XMLSettings : AppSettings
    {
        private NameValueCollection isettings;
        private String isettingsPath;
        private static Hashtable sCollections = new Hashtable();

        /// <summary>
        /// Retrieves AppSettings from a specified file.
        /// </summary>
        /// <param name="file">file containing the settings.</param>
        /// <param name="path">absolute path to the settings file file.</param>
        /// <param name="useAppFolder">whether to use the application folder for settings.</param>
        /// <returns>an AppSettings instance.</returns>
        public static XMLSettings Retrieve(string file, string path, bool useAppFolder)
        {
            // With useAppFolder, the path argument is replaced by the folder of the first module
            // of the executing assembly.
            if (useAppFolder)
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                string filepath = asm.GetModules()[0].FullyQualifiedName;
                path = Path.GetDirectoryName(filepath);
            }
            // Only an existing file is loaded; otherwise an exception is thrown, so no new file is
            // created here.
            if (File.Exists(path + "\\" + file))
            {
                // The cache key is the file name alone, so a later call with the same name but
                // another folder returns the first instance.
                if (!sCollections.ContainsKey(file))
                {
                    sCollections.Add(file, new XMLSettings(path + "\\" + file));
                }

                return (XMLSettings)sCollections[file];
            }
            else throw new Exception("intended exception");
        }


        private XMLSettings(string path)
        {
            isettingsPath = path;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            isettings = new NameValueCollection();

            // Retrieve has already checked that the file exists, so this return leaves an empty
            // collection only if the file disappears in between.
            if (!File.Exists(isettingsPath))
            {
                return;
            }

            doc.Load(isettingsPath);

            XmlElement root = doc.DocumentElement;

            // Only the first child of the root is read, matching the layout update writes:
            // configuration, then settings, then one add element per pair.
            XmlNodeList Elements = root.ChildNodes.Item(0).ChildNodes;

            int c = Elements.Count;

            for (int i = 0; i < c; i++)
            {
                // Add keeps duplicate keys, and Get then returns their values joined with commas.
                isettings.Add(Elements.Item(i).Attributes["key"].Value,
                              Elements.Item(i).Attributes["value"].Value);
            }
        }

        /// <summary>
        /// Returns the value of the specified key.
        /// </summary>
        /// <param name="aKey">name of key</param>
        /// <returns>specified key value</returns>
        public override string getValue(string aKey)
        {
            string val = isettings.Get(aKey);
            return (val == null ? "" : val);
        }

        /// <summary>
        /// Sets the app settings value with the specified name property.
        /// </summary>
        /// <param name="aKey">Name of the property to set.</param>
        /// <param name="aValue">Value to set.</param>
        public override void setValue(string aKey, string aValue)
        {
            // A null value deletes the key, and Set replaces every existing value for it.
            if (aValue == null) isettings.Remove(aKey);
            else isettings.Set(aKey, aValue);
        }

        public override void update()
        {
            // Any exception while writing is swallowed, so update returns normally either way.
            try
            {
                // Locking the shared cache table serialises writes from all instances.
                lock (sCollections)
                {
                    // The writer truncates the file, then writes every pair in collection order
                    // under configuration/settings.
                    using (XmlTextWriter write = new XmlTextWriter(isettingsPath, Encoding.UTF8))
                    {
                        if (write != null)
                        {
                            write.Formatting = Formatting.Indented;

                            write.WriteStartDocument();

                            write.WriteStartElement("configuration");

                            write.WriteStartElement("settings");

                            for (int i = 0; i < isettings.Count; i++)
                            {
                                write.WriteStartElement("add");

                                write.WriteStartAttribute("key", string.Empty);
                                write.WriteString(isettings.GetKey(i));
                                write.WriteEndAttribute();

                                write.WriteStartAttribute("value", string.Empty);
                                write.WriteString(isettings.Get(i));
                                write.WriteEndAttribute();

                                write.WriteEndElement();
                            }

                            write.WriteEndElement();

                            write.WriteEndElement();

                            write.Flush();
                        }
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Returns null for a file name that Retrieve has not cached yet.
        /// </summary>
        public static XMLSettings Instance(string file)
        {
            lock (sCollections)
            {
                return (XMLSettings)sCollections[file];
            }
        }

        #region helper methods

        /// <summary>
        /// Get or sets the value for the specified key.
        /// </summary>
        /// <param name="aKey">The key.</param>
        public string this[string aKey]
        {
            get
            {
                return getValue(aKey);
            }
            set
            {
                setValue(aKey, value);
            }
        }
        #endregion
    }
}
