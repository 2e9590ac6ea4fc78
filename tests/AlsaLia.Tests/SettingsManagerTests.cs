/*
 * Tests SettingsManager saving and reloading settings objects keyed by type and Guid, along with
 * two small helpers. LoadXml sets the file, and GetSettings returns one cached object per id. A
 * change raised by a settings object saves the file, and ReloadXml rereads it, replaces the cached
 * objects and raises SettingsManager.SettingsChanged. SettingsManager is static, so each test
 * first calls LoadXml with its own path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using AlsaLia.Common;
using Xunit;

namespace AlsaLia.Tests
{
    /// <summary>
    /// Name raises SettingsChanged through its setter. Count is a plain public field, so writing it
    /// raises nothing, but XmlSerializer still writes it out.
    /// </summary>
    public class SampleSettings : BaseSettings
    {
        string _Name = "default";
        public string Name { get { return _Name; } set { _Name = value; InvokeSettingsChanged(); } }
        public int Count;
    }

    public class SettingsManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder and settings
        /// id.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
        readonly Guid id = Guid.NewGuid();

        public void Dispose()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void ChangeCreatesFileThatReloadReadsBack()
        {
            string path = Path.Combine(dir, "sub", "settings.xml");
            // The folder sub does not exist yet; the first save is expected to create it.
            SettingsManager.LoadXml(path);
            var settings = (SampleSettings)SettingsManager.GetSettings(typeof(SampleSettings), id);
            Assert.Same(settings, SettingsManager.GetSettings(typeof(SampleSettings), id));
            int raised = 0;
            settings.SettingsChanged += (s, e) => raised++;

            // Writing Count raises nothing and Name raises once, so raised ends at 1. The save
            // triggered by Name writes both values.
            settings.Count = 7;
            settings.Name = "changed";

            Assert.Equal(1, raised);
            Assert.True(File.Exists(path));
            var notified = new List<Guid>();
            EventHandler<SettingsChangedEventArgs> handler = (s, e) => notified.Add(e.SettingId);
            SettingsManager.SettingsChanged += handler;
            try
            {
                // Reloading is expected to raise SettingsChanged for the stored id and to make
                // GetSettings return new objects.
                SettingsManager.ReloadXml();
            }
            finally
            {
                SettingsManager.SettingsChanged -= handler;
            }
            Assert.Contains(id, notified);
            var reloaded = (SampleSettings)SettingsManager.GetSettings(typeof(SampleSettings), id);
            Assert.NotSame(settings, reloaded);
            Assert.Equal("changed", reloaded.Name);
            Assert.Equal(7, reloaded.Count);
        }

        [Fact]
        public void ReloadNotifiesWithTheEditedFilesValues()
        {
            string path = Path.Combine(dir, "settings.xml");
            SettingsManager.LoadXml(path);
            var settings = (SampleSettings)SettingsManager.GetSettings(typeof(SampleSettings), id);
            settings.Name = "before";
            // The file is edited on disk outside the manager, so only ReloadXml can bring the new
            // value in.
            File.WriteAllText(path, File.ReadAllText(path).Replace(">before<", ">after<"));
            string seenDuringNotification = null;
            EventHandler<SettingsChangedEventArgs> handler = (s, e) =>
            {
                // Reading the settings inside the handler checks that reload replaces the cached
                // object before it notifies.
                if (e.SettingId == id) seenDuringNotification = ((SampleSettings)SettingsManager.GetSettings(typeof(SampleSettings), id)).Name;
            };
            SettingsManager.SettingsChanged += handler;
            try
            {
                SettingsManager.ReloadXml();
            }
            finally
            {
                SettingsManager.SettingsChanged -= handler;
            }

            Assert.Equal("after", seenDuringNotification);
            Assert.Equal("after", ((SampleSettings)SettingsManager.GetSettings(typeof(SampleSettings), id)).Name);
        }

        [Fact]
        public void StoredXmlThatFailsToLoadStopsNoLaterSave()
        {
            string path = Path.Combine(dir, "settings.xml");
            Directory.CreateDirectory(dir);
            // Count holds text that is not an int, so deserializing this entry fails.
            File.WriteAllText(path, "<SettingsList><Setting guid=\"" + id + "\"><SampleSettings><Count>many</Count></SampleSettings></Setting></SettingsList>");
            SettingsManager.LoadXml(path);
            // XmlSerializer reports a bad value as InvalidOperationException, and GetSettings lets
            // it propagate.
            Assert.Throws<InvalidOperationException>(() => SettingsManager.GetSettings(typeof(SampleSettings), id));

            ((SampleSettings)SettingsManager.GetSettings(typeof(SampleSettings), Guid.NewGuid())).Name = "saved";

            // Saving under a fresh id must still rewrite the file even though the stored entry
            // failed to load.
            Assert.Contains(">saved<", File.ReadAllText(path));
        }

        [Fact]
        public void XmlFontCarriesFontThroughSerialization()
        {
            var serializer = new XmlSerializer(typeof(XmlFont));
            var text = new StringWriter();
            serializer.Serialize(text, new XmlFont(new Font("Arial", 13.5f, FontStyle.Bold | FontStyle.Italic)));

            Font font = ((XmlFont)serializer.Deserialize(new StringReader(text.ToString()))).ToFont();

            Assert.Equal(13.5f, font.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
            // The family is compared with whatever the platform resolves Arial to, so a
            // substituted family still matches.
            Assert.Equal(new Font("Arial", 1).FontFamily.Name, font.FontFamily.Name);
        }

        [Fact]
        public void CenterRoundsDownFromTheRectangleOrigin()
        {
            // Integer halves of the size are added to the origin: 10 + 5/2 = 12 and 20 + 3/2 = 21.
            Assert.Equal(new Point(12, 21), new Rectangle(10, 20, 5, 3).Center());
        }
    }
}
