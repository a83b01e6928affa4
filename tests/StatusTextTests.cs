/*
 * Tests the text helpers for VM state, heartbeat, switch type, snapshot name and memory values,
 * and the reading of WMI date strings. Each case is pinned to one expected string.
 */
using System;
using Xunit;

namespace LorreTro.Manager.Interfaces.Tests
{
    public class StatusTextTests
    {
        [Fact]
        public void StatesSwitchesAndSnapshots_AreNamed()
        {
            Assert.Equal("Running", EnabledState.Enabled.AsString());
            Assert.Equal("Saved", EnabledState.Suspended.AsString());
            // Stopping counts as running, while Paused does not.
            Assert.True(EnabledState.Stopping.IsRunning());
            Assert.False(EnabledState.Paused.IsRunning());
            Assert.Equal("Lost Communication", Heartbeat.LostCommunication.AsString());
            Assert.Equal("External Only", SwitchInfo.GetSwitchType(SwitchType.ExternalOnly));
            Assert.Equal("Non Standard", SwitchInfo.GetSwitchType(SwitchType.NonStandard));

            var external = new SwitchInfo { Name = "ext", Type = SwitchType.External };
            // Clone gives a separate object: renaming the copy leaves the original's name, and the
            // type carries over.
            var copy = external.Clone();
            copy.Name = "copy";
            Assert.Equal("ext", external.Name);
            Assert.Equal(SwitchType.External, copy.Type);

            // A node not marked as a snapshot is shown as "Now", whatever its name.
            Assert.Equal("Now", new SnapshotNode { Name = "s1" }.GetName());
            Assert.Equal("s1", new SnapshotNode { Name = "s1", IsSnapshot = true }.GetName());
        }

        [Fact]
        public void MemoryStatus_CoversEachBranch()
        {
            // MemoryAvailable at Int32.MaxValue gives empty text for both status and demand.
            var noData = new VMStatusInfo { MemoryUsage = 1000, MemoryAvailable = Int32.MaxValue };
            Assert.Equal(string.Empty, noData.GetMemoryStatus());
            Assert.Equal(string.Empty, noData.GetMemoryDemand());
            // Together these pin the thresholds: negative gives Warning, 10 gives Low and 11 gives
            // OK.
            Assert.Equal("Warning", new VMStatusInfo { MemoryAvailable = -5 }.GetMemoryStatus());
            Assert.Equal("Low", new VMStatusInfo { MemoryAvailable = 10 }.GetMemoryStatus());
            Assert.Equal("OK", new VMStatusInfo { MemoryAvailable = 11 }.GetMemoryStatus());
            // The expected 750 equals usage 1000 less 25 percent.
            Assert.Equal("750 Mb", new VMStatusInfo { MemoryUsage = 1000, MemoryAvailable = 25 }.GetMemoryDemand());
        }

        [Fact]
        public void GetCreationTime_ReadsWmiDatetime()
        {
            // The string is a WMI datetime: date and time digits, fractional seconds, then a
            // minute offset. The expected value is those digits as a DateTime, with the -240
            // offset not applied.
            Assert.Equal(new DateTime(2010, 7, 27, 15, 11, 41, 797).ToString(),
                new VMStatusInfo { CreationTime = "20100727151141.797201-240" }.GetCreationTime());
            // A missing CreationTime gives an empty string.
            Assert.Equal(string.Empty, new VMStatusInfo().GetCreationTime());
        }
    }
}
