/*
 * These tests open ChildListForm, the grid of channels of one type, inside an MDI main window
 * through Utils.CreateChildListForm, and run all steps on the UI thread. Edits are made by setting
 * grid cells, and clicks are made by calling the grid's protected handlers through Forms.Raise
 * with arguments built by Cell. Results are checked both in the grid and in ptcNG through
 * Forms.Info. The tests cover listing by type, name edits with refusal of a repeated name, status
 * toggling, and the configuration window opened from the list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DashConfig;
using Taldavo;
using Tests.Device;
using Xunit;
using Utils = global::DashConfig.Utils;

namespace Tests.DashConfig
{
    [Collection("Device")]
    public class ChildListFormTests
    {
        private readonly UiThread _ui;
        public ChildListFormTests(UiThread ui) { _ui = ui; }

        /// <summary>Opens the list for chType in an MDI main window, as the Configuración menu
        /// does, runs the steps on the UI thread and closes the windows.</summary>
        private T WithList<T>(ptcNG ng, string chType, Func<Form, ChildListForm, DataGridView, T> steps)
        {
            return _ui.Invoke(() =>
            {
                // Disposing the MDI window at the end of the call also removes the child windows
                // opened under it.
                using (Form mdi = new Form { IsMdiContainer = true })
                {
                    mdi.Show();
                    // The list takes ng by ref, so it works on the same ptcNG that the test checks
                    // afterwards.
                    ChildListForm list = new ChildListForm(ref ng, chType);
                    Utils.CreateChildListForm(mdi, list, "frmList", "Lista");
                    return steps(mdi, list, Forms.All<DataGridView>(list).Single());
                }
            });
        }

        private static DataGridViewCellEventArgs Cell(DataGridView grid, string column, int row)
        {
            // The column index is looked up by name, so the tests do not depend on column order.
            return new DataGridViewCellEventArgs(grid.Columns[column].Index, row);
        }

        // One type for each library call that serves a list.
        [Theory]
        [InlineData("CHALARM", 20, "K00", "K19")]
        [InlineData("CAN", 16, "C01", "C16")]
        [InlineData("DSH_GENERIC", 27, "U03", "U29")]
        [InlineData("EVT_PUBLIC", 10, "E25", "E34")]
        public void ListsTheChannelsOfItsTypeInANewConfiguration(string chType, int count, string first, string last)
        {
            using (var s = new DeviceSession(_ui))
            {
                string[] ids = WithList(s.Ng, chType, (mdi, list, grid) =>
                    grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["colId"].Value).ToArray());
                Assert.Equal(count, ids.Length);
                Assert.Equal(first, ids.First());
                // For DSH_GENERIC, ids U03 to U29 give 27 rows; only the count and the two ends
                // are checked.
                Assert.Equal(last, ids.Last());
            }
        }

        [Fact]
        public void NameEditedInTheListGoesToTheConfigurationAndARepeatedOneIsRefused()
        {
            using (var s = new DeviceSession(_ui))
            {
                string[] errors = WithList(s.Ng, "IONOFF", (mdi, list, grid) =>
                {
                    grid.Rows[0].Cells["colName"].Value = "Freno";
                    // Row 0 is I00 and row 1 is I01. The second "Freno" repeats the first, so I01
                    // keeps its empty name and its cell gets an error text.
                    grid.Rows[1].Cells["colName"].Value = "Freno";
                    return new[] { grid.Rows[0].Cells["colName"].ErrorText, grid.Rows[1].Cells["colName"].ErrorText };
                });
                Assert.Equal("Freno", Forms.Info(s.Ng, "I00").name);
                Assert.Equal("", Forms.Info(s.Ng, "I01").name);
                Assert.Equal("", errors[0]);
                Assert.NotEqual("", errors[1]);
            }
        }

        [Fact]
        public void StatusClickSwitchesANamedChannelOnAndOff()
        {
            using (var s = new DeviceSession(_ui))
            {
                // The channel is named first, because the test covers switching a named channel.
                Assert.True(s.Ng.SetNameCH("I02", "Luces"));
                byte[] status = WithList(s.Ng, "IONOFF", (mdi, list, grid) =>
                {
                    // Row 2 holds I02. The first click switches it to 1 and the second back to 0.
                    Forms.Raise(grid, "OnCellClick", Cell(grid, "colStatus", 2));
                    byte on = Forms.Info(s.Ng, "I02").status;
                    Forms.Raise(grid, "OnCellClick", Cell(grid, "colStatus", 2));
                    return new[] { on, Forms.Info(s.Ng, "I02").status };
                });
                Assert.Equal(new byte[] { 1, 0 }, status);
            }
        }

        /// <summary>The alarm's screen opens beside the list with the list as its ListParent, so a
        /// name edited in its header shows in the list; a second channel reuses the same window.</summary>
        [Fact]
        public void ConfigWindowOpensFromTheListReportsBackAndIsReused()
        {
            using (var s = new DeviceSession(_ui))
            {
                var r = WithList(s.Ng, "CHALARM", (mdi, list, grid) =>
                {
                    // A content click in colConfig on row 0 opens frmConfigAlarm for K00 as an MDI
                    // child.
                    Forms.Raise(grid, "OnCellContentClick", Cell(grid, "colConfig", 0));
                    frmConfigAlarm alarm = mdi.MdiChildren.OfType<frmConfigAlarm>().Single();
                    ctlChInfo header = Forms.All<ctlChInfo>(alarm).Single();
                    TextBox name = Forms.Named<TextBox>(header, "txtName");
                    name.Text = "Aceite";
                    Forms.Raise(name, "OnValidated", EventArgs.Empty);
                    // The grid cell is read after the header's validation, so it shows whether the
                    // edit reached the list through ListParent.
                    string listed = (string)grid.Rows[0].Cells["colName"].Value;

                    // Row 1 is K01. The test expects the same single window with its header now on
                    // K01, not a second window.
                    Forms.Raise(grid, "OnCellContentClick", Cell(grid, "colConfig", 1));
                    return (parent: alarm.ListParent == list, listed, windows: mdi.MdiChildren.OfType<frmConfigAlarm>().Count(), header.chId);
                });
                Assert.True(r.parent);
                Assert.Equal("Aceite", r.listed);
                Assert.Equal("Aceite", Forms.Info(s.Ng, "K00").name);
                Assert.Equal(1, r.windows);
                Assert.Equal("K01", r.chId);
            }
        }
    }
}
