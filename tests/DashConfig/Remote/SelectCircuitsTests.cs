/*
 * Syncs the circuits from the local API server and then sends two of them to the emulated device
 * through frmSelectCircuits. The form is built, clicked and disposed inside one UI-thread call,
 * twice. After each send the test waits for the device's circuit list to update. The final check
 * shows the circuits with their lap-cut coordinates, and shows that sending them a second time
 * adds no new slots.
 */
using DashConfig;
using System.Linq;
using System.Windows.Forms;
using Taldavo;
using Tests.Device;
using Xunit;

namespace Tests.DashConfig
{
    /// <summary>
    /// Being in the "Device" collection gives the class the shared UiThread fixture. It also keeps
    /// the class from running in parallel with the other device tests.
    /// </summary>
    [Collection("Device")]
    public class SelectCircuitsTests
    {
        private readonly UiThread _ui;
        public SelectCircuitsTests(UiThread ui) { _ui = ui; }

        /// <summary>Synced circuits chosen in frmSelectCircuits reach the device as name and
        /// lap-cut point; sending one again keeps its slot.</summary>
        [Fact]
        public void ChosenCircuitsAreSentToTheDevice()
        {
            using (var remote = new RemoteSession())
            using (var dev = new DeviceSession(_ui))
            {
                // The test method is synchronous, so the async calls are waited on with Wait and
                // Result.
                remote.Auth.LoginAsync("demo", "demo").Wait();
                Assert.True(remote.Remote.SyncCircuitsAsync().Result);
                var circuits = remote.Repo.Circuit.GetAllCircuits().OrderBy(c => c.Id).ToList();
                var cut = remote.Repo.Circuit.GetCircuitReferences(2).Single(r => r.Name == "Corte-Vuelta");

                // The second round sends the same two circuits again. The count check below shows
                // they kept their slots instead of taking new ones.
                for (int round = 0; round < 2; round++)
                {
                    int mark = dev.Mark;
                    _ui.Invoke(() =>
                    {
                        ptcNG ng = dev.Ng;
                        using (var form = new frmSelectCircuits(circuits, remote.Repo, ref ng))
                        {
                            form.Show();
                            // Items 1 and 2 are the second and third circuits by id, matching
                            // circuits[1] and circuits[2].
                            var list = (CheckedListBox)form.Controls["clbCircuits"];
                            Assert.Equal(3, list.Items.Count);
                            list.SetItemChecked(1, true);
                            list.SetItemChecked(2, true);
                            ((Button)form.Controls["btnSend"]).PerformClick();
                        }
                    });
                    dev.WaitFor(ptcNG.CmdCodes.PTC_UPDATE_CIRCUITS_LIST, mark);
                }

                var onDevice = dev.Ng.circuits.Where(c => c.reference > 0).ToList();
                // Three entries means the demo circuit plus the two sent circuits, each present
                // once.
                Assert.Equal(3, onDevice.Count);                   // the demo circuit and the two sent, once
                var sent = onDevice.Single(c => c.name == circuits[1].Name);
                // The coordinates are compared to 4 decimal places.
                Assert.Equal(cut.Latitude, sent.latitude, 4);
                Assert.Equal(cut.Longitude, sent.longitude, 4);
                Assert.Contains(onDevice, c => c.name == circuits[2].Name);
            }
        }
    }
}
