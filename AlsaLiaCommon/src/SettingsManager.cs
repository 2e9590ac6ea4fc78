/*
 * Keeps settings objects keyed by Guid in two layers: raw XML fragments read from a file, and live
 * instances built on the first GetSettings for each id. SaveXml turns every live instance back
 * into a fragment and writes all fragments to the path last given to LoadXml, so LoadXml must run
 * before SaveXml or ReloadXml. ReloadXml rereads that file, empties the live cache and raises
 * SettingsChanged for each id that had been cached. Every public method works under one shared
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace AlsaLia.Common
{
    public class SettingsChangedEventArgs : EventArgs
    {
        public Guid SettingId { get; set; }
    }

    public static class SettingsManager
    {
        #region Variables

        /// <summary>
        /// Monitor locks are reentrant, so ReloadXml can call LoadXml while already holding this
        /// lock.
        /// </summary>
        private static readonly object SyncLock = new object();
        /// <summary>
        /// Holds the inner XML of each Setting element; entries are only added or overwritten,
        /// never removed, so ids read from the file are written back even if never requested.
        /// </summary>
        private static readonly Dictionary<Guid, string> XmlSettingsStore = new Dictionary<Guid, string>();
        private static List<Type> settingsFormTypes = new List<Type>();
        /// <summary>
        /// At most one live instance per id, so every caller asking for an id shares the same
        /// object.
        /// </summary>
        private static Dictionary<Guid, BaseSettings> settingsStore = new Dictionary<Guid, BaseSettings>();
        private static bool loadingSettings;
        private static string xmlFilePath;

        #endregion

        #region Events

        /// <summary>
        /// Starts with an empty handler, so raising it works with no subscribers.
        /// </summary>
        public static event EventHandler<SettingsChangedEventArgs> SettingsChanged = delegate { };

        #endregion

        #region Properties

        private static Dictionary<Guid, BaseSettings> SettingsStore
        {
            get { return settingsStore; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the cached instance if present; the type argument is used only when the id is
        /// not cached, so a later call with another type still gets the first instance. Without
        /// stored XML, the type needs a public parameterless constructor and should derive from
        /// BaseSettings, since the as cast otherwise caches null.
        /// </summary>
        public static BaseSettings GetSettings(Type type, Guid settingId)
        {
            lock (SyncLock)
            {
                if (SettingsStore.ContainsKey(settingId))
                {
                    return SettingsStore[settingId];
                }
                if (!XmlSettingsStore.ContainsKey(settingId))
                {
                    ConstructorInfo ctor = type.GetConstructor(new Type[0]);
                    BaseSettings settings = ctor.Invoke(new Object[0]) as BaseSettings;
                    // The new instance reaches XmlSettingsStore and the file only when SaveXml
                    // next runs.
                    SettingsStore[settingId] = settings;
                    return settings;
                }
                else
                {
                    // SaveXml returns early while this flag is set, so setters firing during
                    // deserialization don't write a half-loaded store. It is cleared even when
                    // the stored XML fails to deserialize.
                    loadingSettings = true;
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(type);
                        BaseSettings retSettings = serializer.Deserialize(new StringReader(XmlSettingsStore[settingId])) as BaseSettings;
                        SettingsStore[settingId] = retSettings;
                        return retSettings;
                    }
                    finally
                    {
                        loadingSettings = false;
                    }
                }
            }
        }

        /// <summary>
        /// Merges the file into XmlSettingsStore: ids missing from the file keep their entries, and
        /// a duplicate guid keeps the last one read. The path is stored even if the file does not
        /// exist, so SaveXml can create it later. Live instances are untouched; ReloadXml clears
        /// them.
        /// </summary>
        public static void LoadXml(string path)
        {
            lock (SyncLock)
            {
                xmlFilePath = path;
                if (File.Exists(path))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(path);
                    // Relative to the document node, so the root element must be SettingsList.
                    XmlNodeList settingsNodes = xmlDoc.SelectNodes("SettingsList/Setting");
                    if (settingsNodes != null)
                        foreach (XmlElement settingsNode in settingsNodes)
                        {
                            // A missing guid attribute gives an empty string, which the Guid
                            // constructor rejects with a FormatException.
                            Guid guid = new Guid(settingsNode.GetAttribute("guid"));
                            string innerXml = settingsNode.InnerXml;
                            XmlSettingsStore[guid] = innerXml;
                        }
                }
            }
        }

        public static void ReloadXml()
        {
            lock (SyncLock)
            {
                LoadXml(xmlFilePath);
                // The cache is cleared before subscribers are notified, so their next GetSettings
                // call sees the reloaded values.
                List<Guid> settingIds = SettingsStore.Keys.ToList();
                SettingsStore.Clear();
                foreach (var setting in settingIds.Where(setting => SettingsChanged != null))
                {
                    SettingsChanged(typeof (SettingsManager), new SettingsChangedEventArgs {SettingId = setting});
                }
            }
        }

        public static void SaveXml()
        {
            lock (SyncLock)
            {
                if (loadingSettings) return;
                // First pass: reserializes each live instance so XmlSettingsStore holds its
                // current values.
                foreach (Guid guid in SettingsStore.Keys)
                {
                    BaseSettings settings = SettingsStore[guid];
                    StringBuilder sb = new StringBuilder(string.Empty);
                    // Uses the runtime type, so fields of the derived settings class are written.
                    XmlSerializer serializer = new XmlSerializer(settings.GetType());
                    XmlWriterSettings writerSettings = new XmlWriterSettings();
                    // Without a declaration the text can be set as InnerXml of a Setting element
                    // below.
                    writerSettings.OmitXmlDeclaration = true;
                    XmlWriter writer = XmlWriter.Create(sb, writerSettings);
                    serializer.Serialize(writer, settings);
                    XmlSettingsStore[guid] = sb.ToString();
                    writer.Close();
                }

                //Save to file.
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement settingsListNode = xmlDoc.CreateElement("SettingsList");
                xmlDoc.AppendChild(settingsListNode);

                // Second pass: writes every fragment, including loaded ones never turned into live
                // instances.
                foreach (Guid guid in XmlSettingsStore.Keys)
                {
                    XmlElement settingNode = xmlDoc.CreateElement("Setting");
                    settingNode.SetAttribute("guid", guid.ToString());
                    settingNode.InnerXml = XmlSettingsStore[guid];
                    settingsListNode.AppendChild(settingNode);
                }

                FileInfo fi = new FileInfo(xmlFilePath);
                if ((fi.Directory != null) && !fi.Directory.Exists) fi.Directory.Create();

                // Replaces the whole file with the rebuilt SettingsList document.
                xmlDoc.Save(xmlFilePath);
            }
        }

        #endregion
    }
}
