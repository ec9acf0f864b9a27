/*
 * Tests EulaBL through IEula: acceptance kept per EulaType, the result read from SetSEulaState
 * markers, a static global wait handle signalled by setting a marker, and which agreement file
 * GetEulaPath picks for CurrentCulture. AuditModeTests writes ImageState under HKLM and restores
 * the machine's own value afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using WelbeLio.APIs;
using WelbeLio.Eula;
using WelbeLio.KnownPath;
using Xunit;

namespace WelbeLio.Tests
{
    public class EulaStateTests : IDisposable
    {
        private readonly IEula _eula;

        public EulaStateTests()
        {
            // xUnit builds a new instance for each test, so every test gets fresh product data,
            // which Dispose removes.
            ProductData.Create();
            _eula = TestApplicationService.Install(typeof(EulaBL), typeof(KnownPathManager)).GetInstanceOf<IEula>();
        }

        public void Dispose() => ProductData.Remove();

        [Fact]
        public void AcceptanceIsKeptPerAgreementType()
        {
            _eula.SetEulaState(true, EulaType.SonyEULA);
            Assert.Equal(EulaState.Accepted, _eula.GetEulaState(EulaType.SonyEULA));
            Assert.Equal(EulaState.Rejected, _eula.GetEulaState(EulaType.SeagateEULA));

            _eula.SetEulaState(true, EulaType.SeagateEULA);
            _eula.SetEulaState(false, EulaType.SonyEULA);
            Assert.Equal(EulaState.Rejected, _eula.GetEulaState(EulaType.SonyEULA));
            Assert.Equal(EulaState.Accepted, _eula.GetEulaState(EulaType.SeagateEULA));
        }

        [Fact]
        public void AgreementResultFollowsTheMarkersInPriorityOrder()
        {
            Assert.Equal(EULAResult.none, _eula.GetSEULAState());

            _eula.SetSEulaState(EULAStateFlag.Closed);
            Assert.Equal(EULAResult.Closed, _eula.GetSEULAState());

            _eula.SetSEulaState(EULAStateFlag.NoAccepted);
            Assert.Equal(EULAResult.NotAccepted, _eula.GetSEULAState());

            // Closed set after NoAccepted still reads NotAccepted, so NoAccepted outranks Closed.
            _eula.SetSEulaState(EULAStateFlag.Closed);
            Assert.Equal(EULAResult.NotAccepted, _eula.GetSEULAState());

            _eula.SetSEulaState(EULAStateFlag.Accepted);
            Assert.Equal(EULAResult.Accepted, _eula.GetSEULAState());
            // Setting the Accepted marker also makes the SonyEULA type read Accepted.
            Assert.Equal(EulaState.Accepted, _eula.GetEulaState(EulaType.SonyEULA));

            _eula.DeleteSEULAFlag(EULAStateFlag.Accepted);
            // Once Accepted is deleted the result is none, so the earlier NoAccepted and Closed
            // markers no longer count either.
            Assert.Equal(EULAResult.none, _eula.GetSEULAState());

            _eula.SetSEulaState(EULAStateFlag.Accepted);
            _eula.SetSEulaState(EULAStateFlag.NoAccepted);
            // NoAccepted set after Accepted turns the SonyEULA type back to Rejected.
            Assert.Equal(EulaState.Rejected, _eula.GetEulaState(EulaType.SonyEULA));
        }

        /// <summary>
        /// Disposes and drops the static handle, then forces collection and finalizers, so no
        /// dropped handle is finalized during a later test.
        /// </summary>
        private static void ForgetGlobalEvent()
        {
            EulaBL._eulaAppceptedGlobalEvent?.Dispose();
            EulaBL._eulaAppceptedGlobalEvent = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [Fact]
        public void SettingTheStateSignalsTheGlobalEventOnceItExists()
        {
            try
            {
                ForgetGlobalEvent();
                ((EulaBL)_eula).CreateGloableEvent();
                EventWaitHandle created = EulaBL._eulaAppceptedGlobalEvent;
                Assert.False(created.WaitOne(0));
                _eula.SetSEulaState(EULAStateFlag.Accepted);
                Assert.True(created.WaitOne(0));
                created.Dispose();

                ForgetGlobalEvent();
                _eula.SetSEulaState(EULAStateFlag.Accepted);
                // With the handle forgotten, SetSEulaState is expected to leave a new handle in
                // the field without signalling it.
                Assert.False(EulaBL._eulaAppceptedGlobalEvent.WaitOne(0));
            }
            finally
            {
                // Runs even when an assert fails, so later tests start without the static handle.
                ForgetGlobalEvent();
            }
        }
    }

    public class EulaDocumentTests : IDisposable
    {
        // Built as EulaBL builds it: the test host's base directory has no trailing separator.
        private static readonly string EulaFolder = AppDomain.CurrentDomain.BaseDirectory + "Eula";
        /// <summary>
        /// Tests change CurrentCulture; Dispose restores this value and deletes the Eula folder
        /// with every file the tests created.
        /// </summary>
        private readonly CultureInfo _culture = CultureInfo.CurrentCulture;

        public void Dispose()
        {
            CultureInfo.CurrentCulture = _culture;
            if (Directory.Exists(EulaFolder))
            {
                Directory.Delete(EulaFolder, true);
            }
        }

        /// <summary>
        /// Creates the file under EulaFolder/type and returns its name, so a single assert both
        /// creates the expected file and names it.
        /// </summary>
        private static string Document(string type, string name)
        {
            string folder = Directory.CreateDirectory(Path.Combine(EulaFolder, type)).FullName;
            File.WriteAllText(Path.Combine(folder, name), "agreement");
            return name;
        }

        private static string PathFor(string culture, EulaType type)
        {
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            return Path.GetFileName(new EulaBL().GetEulaPath(type).Replace('\\', '/'));
        }

        [Fact]
        public void SeagateDocumentIsTheCulturesThenTheCountrysThenEnglish()
        {
            // No file exists yet, so fr-CA gets the default-US name; each file created later
            // outranks the ones created before it.
            Assert.Equal("SeagateEULA.default-US.rtf", PathFor("fr-CA", EulaType.SeagateEULA));
            // Arguments are evaluated left to right, so Document writes the file before PathFor
            // looks for it.
            Assert.Equal(Document("Seagate", "SeagateEULA.English-International.rtf"), PathFor("fr-CA", EulaType.SeagateEULA));
            Assert.Equal(Document("Seagate", "SeagateEULA.default-CA.rtf"), PathFor("fr-CA", EulaType.SeagateEULA));
            Assert.Equal(Document("Seagate", "SeagateEULA.fr-CA.rtf"), PathFor("fr-CA", EulaType.SeagateEULA));
            Assert.Equal("SeagateEULA.English-International.rtf", PathFor("es-MX", EulaType.SeagateEULA));
            // For es-MX the test expects default-ES, not a default-MX name, to outrank
            // English-International.
            Assert.Equal(Document("Seagate", "SeagateEULA.default-ES.rtf"), PathFor("es-MX", EulaType.SeagateEULA));
        }

        [Fact]
        public void SonyDocumentIsTheMappedCountrysThenInternational()
        {
            // ja-JP has no entry in EULAContentMapping; with no files it still gets the US name,
            // and INTERNATIONAL_ENG once that file exists.
            Assert.Equal("Sony_EULA_US.rtf", PathFor("ja-JP", EulaType.SonyEULA));
            Assert.Equal(Document("Sony", "Sony_EULA_INTERNATIONAL_ENG.rtf"), PathFor("ja-JP", EulaType.SonyEULA));
            // en-US maps to US, but while that file is missing it also falls back to
            // INTERNATIONAL_ENG.
            Assert.Equal("Sony_EULA_INTERNATIONAL_ENG.rtf", PathFor("en-US", EulaType.SonyEULA));
            Assert.Equal(Document("Sony", "Sony_EULA_US.rtf"), PathFor("en-US", EulaType.SonyEULA));
            Assert.Equal("Sony_EULA_US.rtf", Path.GetFileName(new EulaBL().GetSonyEulaPath().Replace('\\', '/')));
        }
    }

    public class AuditModeTests
    {
        private const string STATE_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\State";

        /// <summary>
        /// Sets ImageState to the given value, or removes it when null, asks AuditMode, then
        /// restores the prior value in finally.
        /// </summary>
        private static bool InAuditMode(string imageState)
        {
            // CreateSubKey opens the key for writing and creates it if absent, which under HKLM
            // needs administrator rights.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(STATE_KEY))
            {
                object machineState = key.GetValue("ImageState");
                try
                {
                    key.DeleteValue("ImageState", false);
                    if (imageState != null)
                    {
                        key.SetValue("ImageState", imageState);
                    }
                    return new AuditMode.AuditMode().IsInAuditMode();
                }
                finally
                {
                    key.DeleteValue("ImageState", false);
                    if (machineState != null)
                    {
                        key.SetValue("ImageState", machineState);
                    }
                }
            }
        }

        [Fact]
        public void AuditModeLastsUntilTheImageIsComplete()
        {
            // UNDEPLOYABLE counts as audit mode; COMPLETE and an absent value do not.
            Assert.True(InAuditMode("IMAGE_STATE_UNDEPLOYABLE"));
            Assert.False(InAuditMode("IMAGE_STATE_COMPLETE"));
            Assert.False(InAuditMode(null));
        }
    }
}
