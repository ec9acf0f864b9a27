/*
 * Tests VGNotification against the notification service and the record file NotificationInfor.xml
 * under ProductData.Folder, which pairs each registered name with the id the service gave it. The
 * constructor installs KnownPathManager for each test, and Dispose deletes the product data.
 * ServiceHolds asks the service for an id's status and takes a COMException to mean the id is not
 * held.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using VGOPERA;
using WelbeLio.KnownPath;
using WelbeLio.VGNotification;
using Xunit;

namespace WelbeLio.Tests
{
    public class NotificationTests : IDisposable
    {
        private static readonly string RecordFile = Path.Combine(ProductData.Folder, "Notification", "NotificationInfor.xml");

        public NotificationTests() => TestApplicationService.Install(typeof(KnownPathManager));

        public void Dispose() => ProductData.Remove();

        private static ConfigNotification Config(VGNotification.VGNotification notification)
        {
            var config = new ConfigNotification();
            // Builds a new ConfigNotification filled with fixed text, arguments and two numbers
            // for each registration.
            notification.InitialNotificationConfig("Update available", "-message", 3, 60, ref config);
            return config;
        }

        /// <summary>
        /// Returns the ids recorded for a name, one for each Notification element carrying that
        /// Name attribute.
        /// </summary>
        private static string[] Records(string name) =>
            XDocument.Load(RecordFile).Root.Elements("Notification").Where(e => (string)e.Attribute("Name") == name).Select(e => e.Value).ToArray();

        private static bool ServiceHolds(string id)
        {
            try
            {
                new PELVOVANGateNotifications().GetStatus(id, out _, out _);
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }

        [Fact]
        public void RegisteredNotificationIsRecordedOnceAndRemovedWithItsRecord()
        {
            var notification = new VGNotification.VGNotification();

            Assert.True(notification.RegisterNotification("Update", Config(notification)));
            // Registering the same name twice still leaves a single record, and the service holds
            // its id.
            Assert.True(notification.RegisterNotification("Update", Config(notification)));
            string id = Assert.Single(Records("Update"));
            Assert.True(ServiceHolds(id));

            Assert.True(notification.RemoveNotification("Update"));
            Assert.Empty(Records("Update"));
            Assert.False(ServiceHolds(id));
            // Removing a name that has no record still reports success.
            Assert.True(notification.RemoveNotification("Unknown"));
        }

        [Fact]
        public void StaleRecordIsReplacedAndRemoveAllClearsEverything()
        {
            var notification = new VGNotification.VGNotification();
            Directory.CreateDirectory(Path.GetDirectoryName(RecordFile));
            // The record's id is one the service does not hold, so registering Stale must replace
            // it with a new id.
            File.WriteAllText(RecordFile, "<NotificationList><Notification Name=\"Stale\">{gone}</Notification></NotificationList>");

            Assert.True(notification.RegisterNotification("Stale", Config(notification)));
            Assert.True(notification.RegisterNotification("Other", Config(notification)));
            string id = Assert.Single(Records("Stale"));
            Assert.NotEqual("{gone}", id);
            Assert.True(ServiceHolds(id));

            Assert.True(notification.RemoveAll());
            Assert.Empty(XDocument.Load(RecordFile).Root.Elements());
            Assert.False(ServiceHolds(id));
            // An empty name is refused.
            Assert.False(notification.RegisterNotification("", Config(notification)));
        }
    }
}
