using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Taldavo;
using DashConfig.Models;

namespace DashConfig
{
    /// <summary>
    /// Helpers shared by the main window and its child windows: opening and finding MDI children,
    /// handing device events to them, user prompts, key filters and small conversions.
    /// </summary>
    public static class Utils
    {
        #region Items shown in lists and combos

        /// <summary>
        /// Channel shown in a list as its name ("id - name"), with its last value.
        /// </summary>
        public class ItemIdNameValue
        {
            public string id { get; set; }
            public string name { get; set; }
            public string value { get; set; }
            public bool enabled { get; set; }

            public ItemIdNameValue() { }
            public ItemIdNameValue(string id, string name, string value, bool enabled)
            {
                this.id = id; this.name = name; this.value = value; this.enabled = enabled;
            }
            public override string ToString() { return name; }
        }

        /// <summary>
        /// Channel shown in a list by its value text.
        /// </summary>
        public class ItemIdValue
        {
            public string id { get; set; }
            public string value { get; set; }

            public ItemIdValue(string id, string value) { this.id = id; this.value = value; }
            public override string ToString() { return value; }
        }

        /// <summary>
        /// Combo entry with a byte code and its text.
        /// </summary>
        public class ItemBIdName
        {
            public byte id { get; set; }
            public string name { get; set; }

            public ItemBIdName(byte id, string name) { this.id = id; this.name = name; }
            public override string ToString() { return name; }
        }

        /// <summary>
        /// How a simulated channel is driven: its control kind, limits, step and polarity.
        /// </summary>
        public class SimulatorType
        {
            /// <summary>
            /// An on/off channel is driven by a switch, so both names are the same kind.
            /// </summary>
            public enum TYPE { SWITCH, DIGITAL_ON_OFF = SWITCH, DIGITAL_UP_DOWN, DIGITAL_SLIDER, ANALOGIC }

            public TYPE type { get; set; }
            public decimal maximum { get; set; }
            public decimal minimum { get; set; }
            public decimal step { get; set; }
            public bool polarity { get; set; }

            public SimulatorType() { }
            public SimulatorType(TYPE type, decimal maximum, decimal minimum, decimal step, bool polarity)
            {
                this.type = type; this.maximum = maximum; this.minimum = minimum; this.step = step; this.polarity = polarity;
            }
        }

        /// <summary>
        /// Channel added to the simulator, kept in the settings between sessions.
        /// </summary>
        public class SimChannel
        {
            public string id { get; set; }
            public string name { get; set; }
            public SimulatorType config { get; set; }

            public SimChannel() { }
            public SimChannel(string id, string name, SimulatorType config) { this.id = id; this.name = name; this.config = config; }
            public override string ToString() { return name; }
        }

        #endregion

        #region MDI children

        /// <summary>
        /// A window excluded from the saved layout carries its tag with a leading "_".
        /// </summary>
        private static string FormTag(string name, bool excluded)
        {
            return excluded ? "_" + name : name;
        }

        public static Form GetChildForm(Form[] mdiChildren, string name, bool excluded = false)
        {
            string tag = FormTag(name, excluded);
            return mdiChildren.FirstOrDefault(f => f.Tag != null && f.Tag.ToString() == tag);
        }

        /// <summary>
        /// Brings an open window to the front, switching it to chId when one is given. Returns
        /// false when no window with that name is open.
        /// </summary>
        public static bool OpenExistedForm(Form[] mdiChildren, string name, string chId = "", bool excluded = false)
        {
            Form form = GetChildForm(mdiChildren, name, excluded);
            if (form == null) return false;
            if (chId != "" && form is MainChildForm child) child.ChangeChannel(chId);
            if (form.WindowState == FormWindowState.Minimized) form.WindowState = FormWindowState.Normal;
            form.Activate();
            return true;
        }

        public static void CreateChildForm(Form parent, Form child, string tag, string title = null, bool excluded = false)
        {
            child.Tag = FormTag(tag, excluded);
            if (title != null) child.Text = title;
            child.MdiParent = parent;
            child.Show();
        }

        /// <summary>
        /// Reopens a window where and as it was when the layout was saved.
        /// </summary>
        public static void CreateChildForm(Form parent, Form child, AppSettings.FormSetting setting)
        {
            child.Tag = setting.Reference;
            child.MdiParent = parent;
            child.StartPosition = FormStartPosition.Manual;
            child.Location = setting.Location;
            if (child.FormBorderStyle == FormBorderStyle.Sizable || child.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                child.Size = setting.Size;
            child.Show();
            child.WindowState = setting.State;
        }

        public static void CreateChildListForm(Form parent, ChildListForm child, string tag, string title)
        {
            CreateChildForm(parent, child, tag, title);
        }

        public static void CreateChildListForm(Form parent, ChildListForm child, AppSettings.FormSetting setting, string title)
        {
            child.Text = title;
            CreateChildForm(parent, child, setting);
        }

        public static void UpdateChildFormMode(ptcNG dev, Form[] mdiChildren)
        {
            foreach (MainChildForm child in mdiChildren.OfType<MainChildForm>())
                child.UpdateMode(dev.dev_mode_code);
        }

        public static void UpdateChildFormDeviceConnection(ptcNG dev, Form[] mdiChildren)
        {
            foreach (MainChildForm child in mdiChildren.OfType<MainChildForm>())
                child.enableDeviceComponents(DeviceIsReady(dev));
        }

        /// <summary>
        /// Hands the new channel values to every child except the one named excludedName.
        /// </summary>
        public static void UpdateChildFormChannelsValue(ptcNG dev, Form[] mdiChildren, string excludedName)
        {
            foreach (MainChildForm child in mdiChildren.OfType<MainChildForm>())
                if (excludedName == "" || child.Tag?.ToString() != excludedName)
                    child.UpdateChannelsValue();
        }

        /// <summary>
        /// Reloads the configuration of the children named in formNames (comma separated), except
        /// the one named excludedName.
        /// </summary>
        public static void LoadChildFormConfig(ptcNG dev, Form[] mdiChildren, string excludedName, string formNames)
        {
            string[] names = formNames.Split(',').Select(n => n.Trim()).ToArray();
            foreach (MainChildForm child in mdiChildren.OfType<MainChildForm>())
            {
                string tag = child.Tag?.ToString().TrimStart('_');
                if (names.Contains(tag) && tag != excludedName)
                    child.LoadConfiguration();
            }
        }

        /// <summary>
        /// Double buffers every control so the windows repaint without flicker.
        /// </summary>
        public static void SetAllControlsStyles(Control.ControlCollection controls)
        {
            PropertyInfo doubleBuffered = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (Control control in controls)
            {
                doubleBuffered.SetValue(control, true, null);
                SetAllControlsStyles(control.Controls);
            }
        }

        #endregion

        #region Device

        public static bool DeviceIsReady(ptcNG dev)
        {
            return dev != null && dev.NormalIsReady();
        }

        public static bool DeviceCheckConnection(ptcNG dev)
        {
            if (DeviceIsReady(dev)) return true;
            MessageBox.Show("No hay un dispositivo conectado y listo.", "Dispositivo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        /// <summary>
        /// True when the user logged in on the device holds the permission.
        /// </summary>
        public static bool ValidateAccess(ptcNG dev, ptcDef.AccessMask permission)
        {
            if ((dev.info.access & (uint)permission) == (uint)permission) return true;
            MessageBox.Show("El usuario \"" + dev.info.username + "\" no tiene permiso para esta operación.", "Acceso denegado", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        public static bool UserConfirmation(string message, string title)
        {
            return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Shows the channel's name in the label, in color while the channel is on and gray while
        /// it is off.
        /// </summary>
        public static void LabelCH(Label lbl, ptcNG dev, string chId, Color color)
        {
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            if (dev.GetInfoCH(chId, ref info))
            {
                lbl.Text = info.name;
                lbl.ForeColor = info.status != 0 ? color : Color.Gray;
            }
            else
            {
                lbl.Text = "";
            }
        }

        /// <summary>
        /// Tells the user from which firmware the window's job is available.
        /// </summary>
        public static void LabelNewFeature(Label lbl, bool visible, string firmware)
        {
            lbl.Text = "Disponible desde firmware " + firmware;
            lbl.Visible = visible;
        }

        /// <summary>
        /// Fills the combo with the alarm levels, each named as its level channel on the device.
        /// </summary>
        public static void LoadAlarmsCombo(ptcNG dev, ComboBox cmb)
        {
            string[][] levels = {
                new[] { ptcBConfig.ID_CH_ALARMA_LEVE, "Leve" },
                new[] { ptcBConfig.ID_CH_ALARMA_GRAVE, "Grave" },
                new[] { ptcBConfig.ID_CH_ALARMA_MUY_GRAVE, "Muy grave" } };
            byte[] masks = { ptcBConfig.ALARM_TYPE_LEVE_MASK, ptcBConfig.ALARM_TYPE_GRAVE_MASK, ptcBConfig.ALARM_TYPE_MUY_GRAVE_MASK };
            int selected = cmb.SelectedIndex;
            cmb.Items.Clear();
            cmb.Items.Add(new ItemBIdName(ptcBConfig.ALARM_TYPE_NONE, "Ninguna"));
            for (int i = 0; i < levels.Length; i++)
            {
                ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
                string name = dev.GetInfoCH(levels[i][0], ref info) && !string.IsNullOrEmpty(info.name) ? info.name : levels[i][1];
                cmb.Items.Add(new ItemBIdName(masks[i], name));
            }
            if (selected < cmb.Items.Count) cmb.SelectedIndex = selected;
        }

        #endregion

        #region Conversions and drawing

        /// <summary>
        /// A color as the device stores it: ARGB in 32 bits.
        /// </summary>
        public static uint ColorToUInt32(Color color)
        {
            return (uint)color.ToArgb();
        }

        /// <summary>
        /// Lap time in milliseconds from text "mm:ss.fff".
        /// </summary>
        public static int convertTimeToInt(string time)
        {
            string[] parts = time.Replace(" ", "0").Split(':', '.', ',');
            int min = parts.Length > 0 && parts[0] != "" ? int.Parse(parts[0]) : 0;
            int sec = parts.Length > 1 && parts[1] != "" ? int.Parse(parts[1]) : 0;
            int ms = parts.Length > 2 && parts[2] != "" ? int.Parse(parts[2].PadRight(3, '0')) : 0;
            return (min * 60 + sec) * 1000 + ms;
        }

        /// <summary>
        /// Text "mm:ss.fff" from milliseconds.
        /// </summary>
        public static string ConvertIntToSeg(int milliseconds)
        {
            TimeSpan t = TimeSpan.FromMilliseconds(milliseconds);
            return ((int)t.TotalMinutes).ToString("00") + ":" + t.Seconds.ToString("00") + "." + t.Milliseconds.ToString("000");
        }

        public static void SetGridViewCellValue(DataGridView grid, string column, string value)
        {
            if (grid.CurrentRow != null)
                grid.CurrentRow.Cells[column].Value = value;
        }

        /// <summary>
        /// Paints a group box's frame and caption in the given colors.
        /// </summary>
        public static void DrawGroupBox(GroupBox box, Graphics g, Color textColor, Color borderColor)
        {
            if (box == null) return;
            SizeF strSize = g.MeasureString(box.Text, box.Font);
            Rectangle rect = new Rectangle(box.ClientRectangle.X, box.ClientRectangle.Y + (int)(strSize.Height / 2),
                box.ClientRectangle.Width - 1, box.ClientRectangle.Height - (int)(strSize.Height / 2) - 1);
            g.Clear(box.BackColor);
            using (Brush textBrush = new SolidBrush(textColor))
            using (Pen borderPen = new Pen(borderColor))
            {
                g.DrawString(box.Text, box.Font, textBrush, box.Padding.Left, 0);
                g.DrawLine(borderPen, rect.Location, new Point(rect.X, rect.Y + rect.Height));
                g.DrawLine(borderPen, new Point(rect.X + rect.Width, rect.Y), new Point(rect.X + rect.Width, rect.Y + rect.Height));
                g.DrawLine(borderPen, new Point(rect.X, rect.Y + rect.Height), new Point(rect.X + rect.Width, rect.Y + rect.Height));
                g.DrawLine(borderPen, new Point(rect.X, rect.Y), new Point(rect.X + box.Padding.Left, rect.Y));
                g.DrawLine(borderPen, new Point(rect.X + box.Padding.Left + (int)strSize.Width, rect.Y), new Point(rect.X + rect.Width, rect.Y));
            }
        }

        #endregion

        #region Text input

        public static bool validateDecimalChanged(string text)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out _);
        }

        /// <summary>
        /// Parses text into value; true only when it parses and differs from the value held.
        /// </summary>
        public static bool isValueDecimalChanged(ref float value, string text)
        {
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out float parsed) || parsed == value)
                return false;
            value = parsed;
            return true;
        }

        /// <summary>
        /// Lets through digits, one decimal separator and a leading minus sign.
        /// </summary>
        public static void filterKeyDecimalNumber(object sender, KeyPressEventArgs e)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string text = (sender as Control)?.Text ?? "";
            if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar)) return;
            if (e.KeyChar.ToString() == separator && !text.Contains(separator)) return;
            if (e.KeyChar == '-' && !text.Contains("-") && (sender as TextBox)?.SelectionStart == 0) return;
            e.Handled = true;
        }

        public static void filterKeyNaturalNumber(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
        }

        public static void filterKeyHexNumber(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && !Uri.IsHexDigit(e.KeyChar);
        }

        /// <summary>
        /// Refuses every key, for cells that change only by clicking.
        /// </summary>
        public static void filterKeyNone(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        #endregion
    }
}
