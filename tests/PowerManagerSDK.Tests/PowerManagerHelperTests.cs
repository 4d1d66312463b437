/*
 * Each test starts a BridgeServer in this process with some features marked lacking, drives it
 * only through PowerManagerHelper's static methods, and checks the text replies, the simulated
 * machine's flags or the thrown exception. Dispose closes the helper's connection before stopping
 * the server, so the next test's first call connects anew to a fresh server on the same pipe name.
 * The last two tests cover calls made while no service is listening.
 */
using BridgeService;
using Ixvevo.Bridge.Client.SDKs.PowerManagerSDK;
using Ixvevo.Bridge.Client.SDKs.PowerManagerSDK.Enums;
using System;
using System.Threading.Tasks;
using Xunit;

namespace PowerManagerSDK.Tests
{
    // The tests share the helper's static client and one pipe name, so they run one at a time.
    [CollectionDefinition("Bridge", DisableParallelization = true)]
    public sealed class BridgeCollection
    {
    }

    /// <summary>
    /// Each test hosts the Bridge service stand-in in-process and drives it through PowerManagerHelper.
    /// </summary>
    [Collection("Bridge")]
    public sealed class PowerManagerHelperTests : IDisposable
    {
        private BridgeServer server;

        /// <summary>
        /// Keeps the server so Dispose can stop it, and returns its PowerManagerService so a test
        /// can read the flags that a set command changed.
        /// </summary>
        private PowerManagerService Start(params string[] lacks)
        {
            server = new BridgeServer(lacks);
            return server.PowerManager;
        }

        public void Dispose()
        {
            // Closing first makes the helper connect again on its next call; server is null when a
            // test never started one or disposed it itself.
            PowerManagerHelper.CloseRPCConnection();
            server?.Dispose();
        }

        [Fact]
        public async Task OpstSupportAndStateFollowEnableAndDisable()
        {
            // OPST is not in the lacking list, so support reads true, and the state of a fresh
            // machine starts false.
            Start("oled", "varibright");
            Assert.Equal("true", await PowerManagerHelper.GetIfSystemSupportsOpst());
            Assert.Equal("false", await PowerManagerHelper.GetOpst());
            Assert.Equal("true", await PowerManagerHelper.EnableOpst());
            Assert.Equal("true", await PowerManagerHelper.GetOpst());
            await PowerManagerHelper.DisableOpst();
            Assert.Equal("false", await PowerManagerHelper.GetOpst());
        }

        [Fact]
        public async Task OledFromRegistryFollowsEnableAndDisableEd()
        {
            Start();
            await PowerManagerHelper.EnableEd();
            Assert.Equal("true", await PowerManagerHelper.GetOledFromRegistry());
            await PowerManagerHelper.DisableEd();
            Assert.Equal("false", await PowerManagerHelper.GetOledFromRegistry());
        }

        [Fact]
        public async Task OledSupportIsAnsweredByBothCommands()
        {
            Start("opst", "varibright");
            Assert.Equal("true", await PowerManagerHelper.GetIfSystemSupportsOled());
            Assert.Equal("true", await PowerManagerHelper.IsOledSupported());
        }

        [Fact]
        public async Task OledPowerSavingIsSetOnAndOff()
        {
            var machine = Start("opst");
            Assert.Equal("true", await PowerManagerHelper.SetOLEDPowerSavingOn());
            Assert.True(machine.OledPowerSaving);
            Assert.Equal("true", await PowerManagerHelper.SetOLEDPowerSavingOff());
            Assert.False(machine.OledPowerSaving);
        }

        [Fact]
        public async Task VaribrightSupportAndFlagReachTheService()
        {
            var machine = Start("oled", "opst");
            Assert.Equal("true", await PowerManagerHelper.GetIfVaribrightSupports());
            // The service reads the flag from the BValue field of the payload, so the machine's
            // Varibright follows each call.
            Assert.Equal("true", await PowerManagerHelper.SetVaribrightState(true));
            Assert.True(machine.Varibright);
            await PowerManagerHelper.SetVaribrightState(false);
            Assert.False(machine.Varibright);
        }

        [Fact]
        public async Task SetElpReturnsTrueWhenTheServiceDoes()
        {
            var machine = Start();
            Assert.True(await PowerManagerHelper.SetElp(true));
            Assert.True(machine.Elp);
        }

        [Fact]
        public async Task ServiceErrorThrowsWithMethodErrorNameAndStatus()
        {
            Start("oled");
            Assert.Equal("false", await PowerManagerHelper.IsOledSupported());
            // With OLED lacking, the service answers COMMAND_FAILURE, and the helper turns that
            // into an exception that names the method and the error and carries the status as
            // HResult.
            var e = await Assert.ThrowsAsync<Exception>(PowerManagerHelper.SetOLEDPowerSavingOn);
            Assert.Contains("SetOLEDPowerSavingOn", e.Message);
            Assert.Contains("COMMAND_FAILURE", e.Message);
            Assert.Equal(PowerManagerErrors.COMMAND_FAILURE, e.HResult);
        }

        [Fact]
        public async Task StatusWithoutAnErrorNameStillGivesItsNumber()
        {
            Start("opst");
            int named = PowerManagerErrors.COMMAND_FAILURE;
            // The service reads this static field when it answers, so it now sends a status that
            // the test expects to have no error name; the finally restores the field for later
            // tests.
            PowerManagerErrors.COMMAND_FAILURE = named + 100;
            try
            {
                var e = await Assert.ThrowsAsync<Exception>(PowerManagerHelper.EnableOpst);
                Assert.Contains("EnableOpst", e.Message);
                Assert.Contains((named + 100).ToString(), e.Message);
                Assert.DoesNotContain("COMMAND_FAILURE", e.Message);
            }
            finally
            {
                PowerManagerErrors.COMMAND_FAILURE = named;
            }
        }

        [Fact]
        public async Task ConnectionReopensAfterCloseAndFailsAsTextWithNoService()
        {
            Start();
            Assert.Equal("false", await PowerManagerHelper.GetOpst());
            PowerManagerHelper.CloseRPCConnection();
            Assert.Equal("false", await PowerManagerHelper.GetOpst());
            // Disposing a new helper instance must still leave later static calls able to connect,
            // as the next assertion shows.
            new PowerManagerHelper().Dispose();
            Assert.Equal("false", await PowerManagerHelper.GetOpst());

            PowerManagerHelper.CloseRPCConnection();
            server.Dispose();
            server = null;
            // With nothing listening the connect fails, and GetOpst reports this as text holding a
            // nonzero connect code instead of throwing.
            string reply = await PowerManagerHelper.GetOpst();
            Assert.StartsWith("failed to connect with result: ", reply);
            Assert.NotEqual("failed to connect with result: 0", reply);
        }

        [Fact]
        public async Task SetElpThrowsTheConnectCodeWithNoService()
        {
            // No server is started here; unlike GetOpst, SetElp throws, with the connect code both
            // as HResult and inside the message.
            var e = await Assert.ThrowsAsync<Exception>(() => PowerManagerHelper.SetElp(true));
            Assert.NotEqual(0, e.HResult);
            Assert.Contains("SetElp", e.Message);
            Assert.Contains("failed to connect with result: " + e.HResult, e.Message);
        }
    }
}
