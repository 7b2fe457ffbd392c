/*
 * The startup dialog records which of three paths the user picked in selection and, for a file,
 * which recent entry in file. The constructor keeps only recent files still on disk and shows them
 * newest first. getFiles returns that filtered list so the caller can store it. Each button calls
 * Select, which sets selection and closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using static DashConfig.Models.AppSettings;

namespace DashConfig
{
    /// <summary>
    /// First dialog of a session: open a recent file (or another one), start a new configuration,
    /// or read the configuration from the device. Recent files that no longer exist are dropped.
    /// </summary>
    public class frmStartup : Form
    {
        public enum SELECT_MODE { NONE, FILE, NEW, DEVICE }

        /// <summary>
        /// Stays NONE if the dialog is closed without any of the buttons, for example with the
        /// window's close box.
        /// </summary>
        public SELECT_MODE selection { get; private set; } = SELECT_MODE.NONE;

        /// <summary>
        /// The recent file chosen, or null to pick one in the open dialog.
        /// </summary>
        public Files file { get; private set; }

        private readonly List<Files> files;

        public frmStartup(List<Files> files)
        {
            InitializeComponent();
            // A null list is treated as empty.
            this.files = (files ?? new List<Files>()).FindAll(f => File.Exists(f.Filename));
            // The newest file is the last of the list, so it is shown first.
            for (int i = this.files.Count - 1; i >= 0; i--)
                lstFiles.Items.Add(this.files[i].Name + "  (" + this.files[i].Filename + ")");
        }

        public List<Files> getFiles()
        {
            return files;
        }

        private void Select(SELECT_MODE mode)
        {
            selection = mode;
            DialogResult = DialogResult.OK;
        }

        private void lstFiles_DoubleClick(object sender, EventArgs e)
        {
            if (lstFiles.SelectedIndex < 0) return;
            // The rows are in reverse order from files, so row r maps to files[Count - 1 - r].
            // With three files, row 0 is files[2].
            file = files[files.Count - 1 - lstFiles.SelectedIndex];
            Select(SELECT_MODE.FILE);
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // Unlike a double-click, the button returns FILE even with no row selected.
            file = lstFiles.SelectedIndex < 0 ? null : files[files.Count - 1 - lstFiles.SelectedIndex];
            Select(SELECT_MODE.FILE);
        }

        private void btnNew_Click(object sender, EventArgs e) { Select(SELECT_MODE.NEW); }

        private void btnDevice_Click(object sender, EventArgs e) { Select(SELECT_MODE.DEVICE); }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblFiles = new Label();
            lstFiles = new ListBox();
            btnOpen = new Button();
            btnNew = new Button();
            btnDevice = new Button();
            SuspendLayout();
            // 
            // lblFiles
            // 
            lblFiles.AutoSize = true;
            lblFiles.Location = new System.Drawing.Point(12, 12);
            lblFiles.Name = "lblFiles";
            lblFiles.Text = "Archivos recientes:";
            // 
            // lstFiles
            // 
            lstFiles.HorizontalScrollbar = true;
            lstFiles.Location = new System.Drawing.Point(12, 32);
            lstFiles.Name = "lstFiles";
            lstFiles.Size = new System.Drawing.Size(396, 95);
            lstFiles.DoubleClick += lstFiles_DoubleClick;
            // 
            // btnOpen
            // 
            btnOpen.Location = new System.Drawing.Point(12, 140);
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new System.Drawing.Size(124, 27);
            btnOpen.Text = "Abrir archivo";
            btnOpen.UseVisualStyleBackColor = true;
            btnOpen.Click += btnOpen_Click;
            // 
            // btnNew
            // 
            btnNew.Location = new System.Drawing.Point(148, 140);
            btnNew.Name = "btnNew";
            btnNew.Size = new System.Drawing.Size(124, 27);
            btnNew.Text = "Nueva configuración";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += btnNew_Click;
            // 
            // btnDevice
            // 
            btnDevice.Location = new System.Drawing.Point(284, 140);
            btnDevice.Name = "btnDevice";
            btnDevice.Size = new System.Drawing.Size(124, 27);
            btnDevice.Text = "Leer del dispositivo";
            btnDevice.UseVisualStyleBackColor = true;
            btnDevice.Click += btnDevice_Click;
            // 
            // frmStartup
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(420, 180);
            Controls.Add(lblFiles);
            Controls.Add(lstFiles);
            Controls.Add(btnOpen);
            Controls.Add(btnNew);
            Controls.Add(btnDevice);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmStartup";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Inicio";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblFiles;
        private ListBox lstFiles;
        private Button btnOpen;
        private Button btnNew;
        private Button btnDevice;
    }
}
