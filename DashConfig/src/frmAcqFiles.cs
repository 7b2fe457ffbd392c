/*
 * Lists the recordings stored on the device and sends download, cancel and delete requests for
 * them through _dev.ProcessCmd. The buttons only send requests and never fill the list themselves.
 * RefreshFilesList fills the view, and LoadConfiguration calls it. Downloads and deletions take
 * their file names from the first column of the selected rows. Downloads also need SavePath to
 * name an existing folder and ask for one when it does not. enableDeviceComponents switches the
 * device buttons together and leaves the folder and close buttons usable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// The recordings held on the device: downloads them into a folder as .pla files and deletes
    /// them. Download progress shows in the main window's status bar.
    /// </summary>
    public class frmAcqFiles : ChildForm
    {
        public frmAcqFiles(ref ptcNG dev, string path)
        {
            // Must run before SavePath is set, because the property writes into txtPath, which
            // InitializeComponent creates.
            InitializeComponent();

            LinkDevice(ref dev);
            SavePath = path;
        }

        /// <summary>
        /// Folder the recordings are downloaded into; the main window keeps it in the settings.
        /// </summary>
        public string SavePath
        {
            get { return txtPath.Text; }
            // A null folder becomes an empty box, so the getter returns an empty string and not
            // null.
            set { txtPath.Text = value ?? ""; }
        }

        public override void LoadConfiguration()
        {
            RefreshFilesList();
        }

        /// <summary>
        /// Lists the recordings the library last read from the device (PTC_UPDATE_LIST_FILES and
        /// PTC_DOWNLOADED_FILE).
        /// </summary>
        public void RefreshFilesList()
        {
            // Clearing first keeps rows from piling up across refreshes, and BeginUpdate with
            // EndUpdate stops the list redrawing once per added row.
            lvwFiles.BeginUpdate();
            lvwFiles.Items.Clear();
            ptcNG.filesAdqList[] files = null;
            // Rows are added only when the device is ready and GetListFiles reports more than zero
            // files, so a disconnected device or an empty list leaves the view empty.
            if (Utils.DeviceIsReady(_dev) && _dev.GetListFiles(ref files) > 0)
            {
                // Cell order must match the columns built in InitializeComponent: name, date,
                // duration, size. The name cell becomes item.Text, which SelectedFiles reads back.
                foreach (ptcNG.filesAdqList file in files)
                    lvwFiles.Items.Add(new ListViewItem(new[] { file.name, file.date_str, file.duration_str, file.tam_str }));
            }
            lvwFiles.EndUpdate();
            lblMemory.Text = Utils.DeviceIsReady(_dev) ? _dev.GetMemory() : "";
        }

        public override void enableDeviceComponents(bool enabled)
        {
            // btnPath and btnClose are left out, so the folder can still be chosen and the window
            // closed with no device.
            btnRefresh.Enabled = btnDownload.Enabled = btnCancel.Enabled = btnDelete.Enabled = btnDeleteAll.Enabled = enabled;
        }

        private List<string> SelectedFiles()
        {
            var names = new List<string>();
            foreach (ListViewItem item in lvwFiles.SelectedItems)
                names.Add(item.Text);
            // The warning is shown here, so callers only need to return on an empty list.
            if (names.Count == 0)
                MessageBox.Show("Seleccione uno o más archivos de la lista.", "Archivos", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return names;
        }

        private bool ChoosePath()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Carpeta donde se guardan los archivos descargados";
                dialog.SelectedPath = SavePath;
                // On cancel SavePath keeps its old value, and the false result lets btnDownload
                // stop.
                if (dialog.ShowDialog(this) != DialogResult.OK) return false;
                SavePath = dialog.SelectedPath;
                return true;
            }
        }

        private void btnPath_Click(object sender, EventArgs e)
        {
            ChoosePath();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Only asks the device for its file list; lvwFiles is not touched here.
            if (Utils.DeviceCheckConnection(_dev))
                _dev.ProcessCmd(ptcNG.CmdRxCodes.GET_LIST_FILES, null);
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (!Utils.DeviceCheckConnection(_dev)) return;
            List<string> names = SelectedFiles();
            if (names.Count == 0) return;
            // A folder that does not exist, including an empty path, opens the folder dialog, and
            // cancelling it aborts the download.
            if (!Directory.Exists(SavePath) && !ChoosePath()) return;

            // The library writes <path><name>.pla, so the folder goes with its separator.
            string path = SavePath;
            // For example, C:\Datos becomes C:\Datos\ while C:\Datos\ is left as it is.
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                path += Path.DirectorySeparatorChar;
            // One file goes as a single fileDownload with GET_FILE, while two or more go as an
            // array with GET_MULTIPLE_FILES, every entry using the same folder.
            if (names.Count == 1)
            {
                _dev.ProcessCmd(ptcNG.CmdRxCodes.GET_FILE, new ptcNG.fileDownload { name = names[0], path = path });
            }
            else
            {
                var files = new ptcNG.fileDownload[names.Count];
                for (int i = 0; i < names.Count; i++)
                    files[i] = new ptcNG.fileDownload { name = names[i], path = path };
                _dev.ProcessCmd(ptcNG.CmdRxCodes.GET_MULTIPLE_FILES, files);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Sent without the connection check the other commands make first.
            _dev.ProcessCmd(ptcNG.CmdRxCodes.CANCEL_DOWNLOAD, null);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (!Utils.DeviceCheckConnection(_dev)) return;
            List<string> names = SelectedFiles();
            if (names.Count == 0) return;
            // The count goes into the question, so three selected rows ask about 3 archivo(s).
            if (!Utils.UserConfirmation("¿Confirma el borrado de " + names.Count + " archivo(s) del dispositivo?", "Borrar archivos")) return;

            if (names.Count == 1)
            {
                // Deletion entries carry only the name, and their path is left unset.
                _dev.ProcessCmd(ptcNG.CmdRxCodes.DEL_FILE, new ptcNG.fileDownload { name = names[0] });
            }
            else
            {
                var files = new ptcNG.fileDownload[names.Count];
                for (int i = 0; i < names.Count; i++)
                    files[i] = new ptcNG.fileDownload { name = names[i] };
                _dev.ProcessCmd(ptcNG.CmdRxCodes.DELETE_MULTIPLE_FILES, files);
            }
        }

        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            // The && short-circuits, so the confirmation is asked only when the connection check
            // passes.
            if (Utils.DeviceCheckConnection(_dev) && Utils.UserConfirmation("¿Confirma el borrado de todos los archivos del dispositivo?", "Borrar archivos"))
                _dev.ProcessCmd(ptcNG.CmdRxCodes.DEL_ALL_FILES, null);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// txtPath is read-only, so SavePath changes only through ChoosePath or the property
        /// setter. HideSelection off keeps selected rows highlighted while a dialog has focus.
        /// </summary>
        private void InitializeComponent()
        {
            lvwFiles = new ListView();
            colName = new ColumnHeader();
            colDate = new ColumnHeader();
            colDuration = new ColumnHeader();
            colSize = new ColumnHeader();
            lblMemoryTitle = new Label();
            lblMemory = new Label();
            btnRefresh = new Button();
            lblPath = new Label();
            txtPath = new TextBox();
            btnPath = new Button();
            btnDownload = new Button();
            btnCancel = new Button();
            btnDelete = new Button();
            btnDeleteAll = new Button();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lvwFiles
            // 
            lvwFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvwFiles.Columns.AddRange(new ColumnHeader[] { colName, colDate, colDuration, colSize });
            lvwFiles.FullRowSelect = true;
            lvwFiles.GridLines = true;
            lvwFiles.HideSelection = false;
            lvwFiles.Location = new System.Drawing.Point(12, 12);
            lvwFiles.Name = "lvwFiles";
            lvwFiles.Size = new System.Drawing.Size(470, 220);
            lvwFiles.UseCompatibleStateImageBehavior = false;
            lvwFiles.View = View.Details;
            // 
            // colName
            // 
            colName.Text = "Archivo";
            colName.Width = 190;
            // 
            // colDate
            // 
            colDate.Text = "Fecha";
            colDate.Width = 115;
            // 
            // colDuration
            // 
            colDuration.Text = "Duración";
            colDuration.Width = 70;
            // 
            // colSize
            // 
            colSize.Text = "Tamaño";
            colSize.Width = 75;
            // 
            // lblMemoryTitle
            // 
            lblMemoryTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblMemoryTitle.AutoSize = true;
            lblMemoryTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblMemoryTitle.Location = new System.Drawing.Point(12, 243);
            lblMemoryTitle.Name = "lblMemoryTitle";
            lblMemoryTitle.Text = "Memoria libre:";
            // 
            // lblMemory
            // 
            lblMemory.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblMemory.AutoSize = true;
            lblMemory.Location = new System.Drawing.Point(110, 243);
            lblMemory.Name = "lblMemory";
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnRefresh.Location = new System.Drawing.Point(407, 238);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(75, 25);
            btnRefresh.Text = "Actualizar";
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // lblPath
            // 
            lblPath.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblPath.AutoSize = true;
            lblPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblPath.Location = new System.Drawing.Point(12, 277);
            lblPath.Name = "lblPath";
            lblPath.Text = "Carpeta:";
            // 
            // txtPath
            // 
            txtPath.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtPath.Location = new System.Drawing.Point(75, 274);
            txtPath.Name = "txtPath";
            txtPath.ReadOnly = true;
            txtPath.Size = new System.Drawing.Size(371, 20);
            // 
            // btnPath
            // 
            btnPath.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnPath.Location = new System.Drawing.Point(452, 272);
            btnPath.Name = "btnPath";
            btnPath.Size = new System.Drawing.Size(30, 23);
            btnPath.Text = "...";
            btnPath.UseVisualStyleBackColor = true;
            btnPath.Click += btnPath_Click;
            // 
            // btnDownload
            // 
            btnDownload.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnDownload.Location = new System.Drawing.Point(12, 306);
            btnDownload.Name = "btnDownload";
            btnDownload.Size = new System.Drawing.Size(75, 25);
            btnDownload.Text = "Descargar";
            btnDownload.UseVisualStyleBackColor = true;
            btnDownload.Click += btnDownload_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnCancel.Location = new System.Drawing.Point(93, 306);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(110, 25);
            btnCancel.Text = "Cancelar descarga";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnDelete
            // 
            btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnDelete.Location = new System.Drawing.Point(209, 306);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(75, 25);
            btnDelete.Text = "Borrar";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += btnDelete_Click;
            // 
            // btnDeleteAll
            // 
            btnDeleteAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnDeleteAll.Location = new System.Drawing.Point(290, 306);
            btnDeleteAll.Name = "btnDeleteAll";
            btnDeleteAll.Size = new System.Drawing.Size(75, 25);
            btnDeleteAll.Text = "Borrar todo";
            btnDeleteAll.UseVisualStyleBackColor = true;
            btnDeleteAll.Click += btnDeleteAll_Click;
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Location = new System.Drawing.Point(407, 306);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 25);
            btnClose.Text = "Cerrar";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmAcqFiles
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(494, 341);
            Controls.Add(lvwFiles);
            Controls.Add(lblMemoryTitle);
            Controls.Add(lblMemory);
            Controls.Add(btnRefresh);
            Controls.Add(lblPath);
            Controls.Add(txtPath);
            Controls.Add(btnPath);
            Controls.Add(btnDownload);
            Controls.Add(btnCancel);
            Controls.Add(btnDelete);
            Controls.Add(btnDeleteAll);
            Controls.Add(btnClose);
            KeyPreview = true;
            Name = "frmAcqFiles";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Archivos de adquisición";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private ListView lvwFiles;
        private ColumnHeader colName;
        private ColumnHeader colDate;
        private ColumnHeader colDuration;
        private ColumnHeader colSize;
        private Label lblMemoryTitle;
        private Label lblMemory;
        private Button btnRefresh;
        private Label lblPath;
        private TextBox txtPath;
        private Button btnPath;
        private Button btnDownload;
        private Button btnCancel;
        private Button btnDelete;
        private Button btnDeleteAll;
        private Button btnClose;
    }
}
