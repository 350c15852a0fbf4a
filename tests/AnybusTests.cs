/*
 * Drives CompactCom through the native abcc40esk library, whose STUB_ entry points set module
 * presence, network type and serial number, switch the network between active and inactive, raise
 * exceptions, and read or write process-data instances from the network side. Each test resets
 * that shared state, starts a handler, polls with WaitFor until the handler and module reach the
 * expected state, and then asserts from both sides. WaitFor polls every 10 ms for up to 5 seconds,
 * so a state that is never reached fails with "timed out" instead of hanging.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Dalvevio.Anybus;
using Xunit;

namespace Tests
{
    // CompactCom on the stand-in driver (stubs/abcc40esk). The tests share its native state, so they
    // stay in this one class and never run in parallel.
    public class AnybusTests : IDisposable
    {
        /// <summary>
        /// Presence goes in as 1 or 0 and the network type as its ushort code; the serial given
        /// here is the one the module later reports.
        /// </summary>
        [DllImport("abcc40esk")] private static extern void STUB_Reset(int modulePresent, ushort type, uint serial);
        [DllImport("abcc40esk")] private static extern void STUB_RaiseException(byte code);
        [DllImport("abcc40esk")] private static extern void STUB_SetNetworkActive(int active);
        [DllImport("abcc40esk")] private static extern uint STUB_NetRead(int instance);
        [DllImport("abcc40esk")] private static extern void STUB_NetWrite(int instance, uint value);
        [DllImport("abcc40esk")] private static extern byte STUB_NodeAddress();
        /// <summary>
        /// Counts driver starts: tests read it before an action and wait for it to grow to prove a
        /// restart, and it stays 0 when no module is present.
        /// </summary>
        [DllImport("abcc40esk")] private static extern int STUB_Starts();
        [DllImport("abcc40esk")] private static extern int STUB_DriverRunning();

        /// <summary>
        /// SerialNumberAndNetworkTypeComeFromTheModule expects CompactCom to report exactly this
        /// value through both its property and its getter.
        /// </summary>
        private const uint Serial = 0x5A17C0DE;
        private CompactCom com;

        /// <summary>
        /// Order matters: native state is reset before CompactCom is built, and the address and map
        /// are applied before Start. A null address leaves the constructor's default in place.
        /// </summary>
        private void Start(NetworkType network, string address = null, bool present = true, Action<CompactCom> createMap = null)
        {
            STUB_Reset(present ? 1 : 0, (ushort)network, Serial);
            com = new CompactCom();
            if (address != null)
                com.FieldbusAddress = address;
            createMap?.Invoke(com);
            com.Start();
        }

        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(10);
            // The condition is evaluated once more after the loop, so one that turns true right at
            // the deadline still passes.
            Assert.True(condition(), "timed out");
        }

        // RUN with the process active takes three RUN passes in a row, so no reset is pending.
        private void WaitForRun() => WaitFor(() => com.AbccHandlerState == APPL_AbccHandlerStateType.APPL_RUN
            && CompactCom.ABCC_AnbState() == (byte)ABP_AnbStateType.ABP_ANB_STATE_PROCESS_ACTIVE);

        // The network leaves the process active state first, so the handler leaves the map alone while it is replaced.
        private void SwitchMap(Action createMap)
        {
            STUB_SetNetworkActive(0);
            WaitFor(() => CompactCom.ABCC_AnbState() != (byte)ABP_AnbStateType.ABP_ANB_STATE_PROCESS_ACTIVE);
            createMap();
            STUB_SetNetworkActive(1);
            WaitForRun();
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it, so every started handler is
        /// stopped; com is null in tests that never call Start.
        /// </summary>
        public void Dispose() => com?.Stop();

        [Fact]
        public void ModuleExistsFollowsDetection()
        {
            // No Start is needed here: ModuleExists on a fresh CompactCom follows the presence
            // flag of the latest reset.
            STUB_Reset(1, (ushort)NetworkType.PROFIBUS_DPV1, Serial);
            Assert.True(new CompactCom().ModuleExists);
            STUB_Reset(0, (ushort)NetworkType.PROFIBUS_DPV1, Serial);
            Assert.False(new CompactCom().ModuleExists);
        }

        [Fact]
        public void StartReachesRun_ResetRestartsTheDriver_StopEndsTheStateMachine()
        {
            Start(NetworkType.PROFIBUS_DPV1);
            WaitForRun();
            Assert.True(com.IsRunning);
            Assert.Equal(1, STUB_DriverRunning());

            // The count is taken before Reset, so the wait below proves a new driver start and not
            // an earlier one.
            int starts = STUB_Starts();
            com.Reset();
            WaitFor(() => STUB_Starts() > starts);
            WaitForRun();

            com.Stop();
            Assert.False(com.IsRunning);
            Assert.NotEqual(APPL_AbccHandlerStateType.APPL_RUN, com.AbccHandlerState);
            // After Stop nothing is exchanged: a value set on instance 5 still reads 0 on the
            // network side after 150 ms.
            com.Set_ADI(5, 4.5f);
            Thread.Sleep(150);
            Assert.Equal(0u, STUB_NetRead(5));
        }

        /// <summary>
        /// "42" gives node address 42, but "300" does not fit a byte, and the module ends up with
        /// 1.
        /// </summary>
        [Theory]
        [InlineData("42", 42)]
        [InlineData("300", 1)]
        public void ProfibusNodeAddressComesFromFieldbusAddress(string address, byte expected)
        {
            Start(NetworkType.PROFIBUS_DPV1, address);
            WaitForRun();
            Assert.Equal(expected, STUB_NodeAddress());
        }

        [Fact]
        public void EthernetIpAddressTakesEffectAfterTheReset()
        {
            Start(NetworkType.ETHERNET_IP, "127.0.0.42");
            WaitForRun();
            Assert.Equal("127.0.0.42", com.GetIPAddressString());
            Assert.Equal(new[] { 127, 0, 0, 42 }, com.GetIPAddress());
            Assert.Equal(42, STUB_NodeAddress());
        }

        // The constructor's "1" and "10.0.42" are not IP addresses: the module gets the fallback address.
        [Theory]
        [InlineData(NetworkType.PROFINET_IRT, null)]
        [InlineData(NetworkType.ETHERNET_IP, "10.0.42")]
        public void AnAddressOfFewerThanFourPartsFallsBackTo192_168_0_1(NetworkType network, string address)
        {
            // Both PROFINET with the constructor's address and EtherNet/IP with a three-part
            // address end at 192.168.0.1.
            Start(network, address);
            WaitForRun();
            Assert.Equal("192.168.0.1", com.GetIPAddressString());
        }

        [Fact]
        public void ProcessDataFlowsBothWaysInEachMap()
        {
            Start(NetworkType.PROFIBUS_DPV1);
            WaitForRun();
            com.Set_ADI(5, 12.5f);
            STUB_NetWrite(1, 7);
            STUB_NetWrite(2, 70000);
            // A float crosses as its 32-bit pattern, so the network's uint is reinterpreted before
            // it is compared. 70000 exceeds the UInt16 range, so instance 2 must carry 32 bits.
            WaitFor(() => BitConverter.UInt32BitsToSingle(STUB_NetRead(5)) == 12.5f
                && com.Get_ADI_UInt16(1) == 7 && com.Get_ADI_UInt32(2) == 70000);
            Assert.Equal(12.5f, com.Get_ADI_Float(5));

            // Instance 25 is read in the standard map and written in this one.
            SwitchMap(com.CreateStandardMapEqaulLength);
            com.Set_ADI(25, (ushort)9);
            STUB_NetWrite(4, 3);
            WaitFor(() => STUB_NetRead(25) == 9 && com.Get_ADI_UInt16(4) == 3);

            // SwitchMap returns only after RUN with the process active, so the exchange below uses
            // the demo map.
            SwitchMap(com.CreateDemoMap);
            com.Set_ADI(1, (ushort)11);
            STUB_NetWrite(2, 22);
            WaitFor(() => STUB_NetRead(1) == 11 && com.Get_ADI_UInt16(2) == 22);
        }

        [Fact]
        public void AMapChosenBeforeStartIsTheOneExchanged()
        {
            // The map is created between construction and Start through the createMap callback.
            Start(NetworkType.PROFIBUS_DPV1, createMap: c => c.CreateDemoMap());
            WaitForRun();
            com.Set_ADI(1, (ushort)11);
            STUB_NetWrite(2, 22);
            WaitFor(() => STUB_NetRead(1) == 11 && com.Get_ADI_UInt16(2) == 22);
        }

        [Fact]
        public void SerialNumberAndNetworkTypeComeFromTheModule()
        {
            Start(NetworkType.PROFINET_IRT);
            WaitForRun();
            Assert.Equal(Serial, com.SerialNumber);
            Assert.Equal(Serial, com.GetSerialNumber());
            Assert.Equal(NetworkType.PROFINET_IRT, com.Network);
            Assert.Equal(NetworkType.PROFINET_IRT, com.GetNetworkType());
        }

        [Fact]
        public void OnlyTheModuleResetExceptionRestartsAndReturnsToRun()
        {
            Start(NetworkType.PROFIBUS_DPV1);
            WaitForRun();
            int starts = STUB_Starts();
            // Code 3 leaves the start count unchanged after 150 ms, while code 5 below restarts
            // the driver and the handler returns to RUN.
            STUB_RaiseException(3);
            Thread.Sleep(150);
            Assert.Equal(starts, STUB_Starts());

            STUB_RaiseException(5);
            WaitFor(() => STUB_Starts() > starts);
            WaitForRun();
        }

        [Fact]
        public void WithoutAModuleTheHandlerHalts()
        {
            Start(NetworkType.PROFIBUS_DPV1, present: false);
            // The 100 ms wait shows that HALT holds; the status carries an error and the driver
            // never starts.
            WaitFor(() => com.AbccHandlerState == APPL_AbccHandlerStateType.APPL_HALT);
            Thread.Sleep(100);
            Assert.Equal(APPL_AbccHandlerStateType.APPL_HALT, com.AbccHandlerState);
            Assert.NotEqual(APPL_AbccHandlerStatusType.APPL_MODULE_NO_ERROR, com.AbccHandlerStatus);
            Assert.Equal(0, STUB_Starts());
        }
    }
}
