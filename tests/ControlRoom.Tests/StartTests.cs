/*
 * Starts the hub and checks it logs its start without exceptions, then saves a changed console-1
 * in port and checks the settings file exists. It then clears the static game data and starts
 * again from the same folder, where the port must read back.
 */
using System.IO;
using LanleVik;
using Xunit;

namespace ControlRoom.Tests
{
    public class StartTests
    {
        [Fact]
        public void SavedSettingsAreReadBackAtTheNextStart()
        {
            string data;
            using (var hub = new HubRun())
            {
                data = hub.DataPath;
                Assert.True(hub.Logged("ControlRoom hub started"));
                Assert.DoesNotContain(hub.Log, line => line.Contains("Exception"));
                GameFileManager.gameData.midiConnInfo.portConsole1In = "ControlRoom In 2";
                hub.Scene.Main.SaveSettings();
                Assert.True(File.Exists(Path.Combine(data, "ControlRoom-data.gd")));
            }
            GameFileManager.gameData = null;
            using (var hub = new HubRun(data))
                Assert.Equal("ControlRoom In 2", GameFileManager.gameData.midiConnInfo.portConsole1In);
        }
    }
}
