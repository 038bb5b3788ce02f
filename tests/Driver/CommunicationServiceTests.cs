/*
 * Drives the communication service, composed through MEF, against an in-memory PLC image. The
 * constructor resets the image, composes the driver together with the hardware configuration
 * service, and registers the container with ApplicationServices. Each test connects and then
 * checks either values in the image or events raised by the driver. Every wait goes through a
 * ManualResetEventSlim bounded by Wait. Dispose disconnects and resets the image so the next test
 * starts empty.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.PC7000.Driver.PviCommunication;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynProperty;
using Soldetia.Shared.UIConfiguration;
using Xunit;
using Assert = Xunit.Assert;

namespace Soldetia.Tests.Driver
{
    /// <summary>
    /// The driver as the program composes it (MEF, with the hardware configuration service), talking
    /// to the PVI stand-in's in-memory PLC.
    /// </summary>
    [Collection("ApplicationServices")]
    public class CommunicationServiceTests : IDisposable
    {
        // Connection settings of this machine's PLC: the stand-in, reached on the loopback address.
        private const string PlcAddress = "127.0.0.1";
        private const short PlcPort = 11159;
        /// <summary>
        /// Upper bound for each awaited event, so a missed event fails its assertion after ten
        /// seconds instead of blocking the run.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        private readonly ICommunicationService _driver;

        public CommunicationServiceTests()
        {
            // PlcImage is static, so a previous test may have left values, delays or an
            // unreachable flag in it.
            PlcImage.Reset();
            // The driver subscribes to its variables' connect events only after it has built them
            // (as a real PLC, the stand-in must answer later than that, even on a busy machine).
            PlcImage.EventDelay = TimeSpan.FromMilliseconds(500);
            var container = new CompositionContainer(new AggregateCatalog(
                new AssemblyCatalog(typeof(CommunicationService).Assembly),
                new AssemblyCatalog(typeof(HWConfigurationService).Assembly)));
            // ApplicationServices.Initialize acts process-wide, which is why the class sits in the
            // ApplicationServices collection: xUnit never runs tests of one collection in
            // parallel.
            ApplicationServices.Initialize(container);
            _driver = container.GetExportedValue<ICommunicationService>();
        }

        public void Dispose()
        {
            _driver.DisconnectService();
            PlcImage.Reset();
        }

        /// <summary>
        /// The handler is attached before ConnectService so an early connect event is not missed.
        /// Only a true payload releases the wait. writeCommandBlock is passed through unchanged so
        /// both theory cases connect the same way.
        /// </summary>
        private void Connect(bool writeCommandBlock)
        {
            using (var connected = new ManualResetEventSlim())
            {
                _driver.ConnectionEvent += (s, e) =>
                {
                    if (DataEventArgs<bool>.GetData(e))
                        connected.Set();
                };
                _driver.ConnectService(PlcPort, PlcAddress, 1000, 50, true, -1, false, writeCommandBlock, "", 200);
                Assert.True(connected.Wait(Wait), "the driver did not connect");
            }
        }

        /// <summary>
        /// Both values of writeCommandBlock must leave identical contents in command slot 0.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WrittenCommandReachesTheSlotOfThePlc(bool writeCommandBlock)
        {
            Connect(writeCommandBlock);

            // The arguments land in slot fields: 113 in was, the page in SeiteNr, 1.5 in
            // Sollwert[0], 6.25 in Sollwert[5] and "A-17" in Stringwert.
            _driver.WriteValues(Page.FormatProgram, 113, 1.5, 2, 3, 4, 5, 6.25, "A-17");

            const string slot = "PCzurSPS.Befehl[0].";
            Assert.Equal(113u, PlcImage.Read(slot + "was"));
            Assert.Equal((uint)Page.FormatProgram, PlcImage.Read(slot + "SeiteNr"));
            Assert.Equal(1.5, PlcImage.Read(slot + "Sollwert[0]"));
            Assert.Equal(6.25, PlcImage.Read(slot + "Sollwert[5]"));
            Assert.Equal("A-17", PlcImage.Read(slot + "Stringwert"));
            // The handshake bytes are checked as well: gelesen stays 0 and geschrieben reads 255
            // after the write.
            Assert.Equal((byte)0, PlcImage.Read(slot + "gelesen"));
            Assert.Equal((byte)255, PlcImage.Read(slot + "geschrieben"));
        }

        [Fact]
        public void ValueReportedByThePlcIsReadThroughTheDriver()
        {
            Connect(true);
            object reported = null;
            using (var updated = new ManualResetEventSlim())
            {
                // Only updates whose sender is CurrentValue release the wait; updates for any
                // other variable are ignored.
                _driver.UpdatePropertyEvent += (s, e) =>
                {
                    if (s == PviBaseVars.CurrentValue)
                    {
                        reported = DataEventArgs<IProperty>.GetData(e).Val;
                        updated.Set();
                    }
                };

                // Writing into the SPSzumPC structure plays the PLC side. The driver must notice
                // the change and raise an update carrying 1234.5.
                PlcImage.Write("SPSzumPC." + PviBaseVars.CurrentValue, 1234.5);

                Assert.True(updated.Wait(Wait), "no update for the material slider");
            }
            Assert.Equal(1234.5, reported);
        }

        [Fact]
        public void UnreachablePlcReportsNoConnection()
        {
            // Set before ConnectService so that the very first connection attempt already fails.
            PlcImage.Reachable = false;
            var errorCode = 0;
            using (var failed = new ManualResetEventSlim())
            {
                _driver.ConnectionErrorEvent += (s, e) =>
                {
                    errorCode = DataEventArgs<int>.GetData(e);
                    failed.Set();
                };

                _driver.ConnectService(PlcPort, PlcAddress, 1000, 50, true, -1, false, true, "", 200);

                Assert.True(failed.Wait(Wait), "no connection error");
            }
            // The error code arrives as the event payload, and the driver must also report itself
            // as not connected.
            Assert.Equal(PviErrors.ConnectionNotAvailable, errorCode);
            Assert.False(_driver.IsPviConnected);
        }
    }
}
