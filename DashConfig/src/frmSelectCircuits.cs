/*
 * Lets the user tick circuits from the local database and sends the ticked ones to the device in
 * one command. The constructor keeps only circuits that have a lap-cut reference. It adds each one
 * to _items and to the checklist together, so a checked index maps straight back to its circuit.
 * btnSend_Click cuts each name to the device length and looks for a same-named circuit among those
 * the library holds. It then sends the list and closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DashConfig.Models;
using DashConfig.Repositories;
using Taldavo;
using static Taldavo.ptcNG;

namespace DashConfig
{
    /// <summary>
    /// Chooses circuits of the local database and sends them to the device in one SET_CIRCUIT,
    /// each as its name and its lap-cut point (reference "Corte-Vuelta"). Only circuits with that
    /// reference are listed. A circuit already on the device under the same name keeps its slot;
    /// the rest go to new slots (reference 0).
    /// </summary>
    public class frmSelectCircuits : Form
    {
        private const string CUT_REFERENCE = "Corte-Vuelta";
        private const int DEVICE_NAME_LENGTH = 31;      // the device keeps 31 characters of a name

        private readonly ptcNG _dev;
        /// <summary>
        /// Entry i matches row i of clbCircuits. Both are filled together, and only in the
        /// constructor.
        /// </summary>
        private readonly List<(Circuit circuit, CircuitReference cut)> _items = new List<(Circuit, CircuitReference)>();

        public frmSelectCircuits(List<Circuit> circuits, RepositoryManager repositoryManager, ref ptcNG dev)
        {
            InitializeComponent();
            _dev = dev;

            foreach (var circuit in circuits)
            {
                // If a circuit has several references with this name, the first one returned is
                // used.
                var cut = repositoryManager.Circuit.GetCircuitReferences(circuit.Id).FirstOrDefault(r => r.Name == CUT_REFERENCE);
                if (cut == null)
                    continue;
                _items.Add((circuit, cut));
                clbCircuits.Items.Add($"{circuit.City} - {circuit.Province} - {circuit.Name}");
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (clbCircuits.CheckedIndices.Count == 0)
            {
                MessageBox.Show("Seleccione al menos un circuito.", "Cargar Circuitos", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (!Utils.DeviceCheckConnection(_dev))
                return;

            // With no circuit list read from the device, nothing can match.
            var deviceCircuits = _dev.circuits ?? new circuitDev[0];
            var circuitList = new List<circuitDev>();
            foreach (int index in clbCircuits.CheckedIndices)
            {
                var (circuit, cut) = _items[index];
                // Cutting the name before the lookup lets a long name match the shortened name the
                // device holds. For example, a 40-character name is cut to its first 31
                // characters, both for matching and for sending.
                string name = circuit.Name.Length > DEVICE_NAME_LENGTH ? circuit.Name.Substring(0, DEVICE_NAME_LENGTH) : circuit.Name;
                // Only device entries with a positive reference count as occupied slots.
                var onDevice = deviceCircuits.FirstOrDefault(d => d.reference > 0 && d.name == name);
                circuitList.Add(new circuitDev
                {
                    reference = onDevice.reference,
                    name = name,
                    latitude = cut.Latitude,
                    longitude = cut.Longitude
                });
            }

            _dev.ProcessCmd(CmdRxCodes.SET_CIRCUIT, circuitList);
            // Closes the modal dialog with OK once the list has been handed to the library.
            DialogResult = DialogResult.OK;
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblCircuits = new Label();
            clbCircuits = new CheckedListBox();
            btnSend = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblCircuits
            // 
            lblCircuits.AutoSize = true;
            lblCircuits.Location = new System.Drawing.Point(12, 12);
            lblCircuits.Name = "lblCircuits";
            lblCircuits.Text = "Circuitos a enviar al dispositivo:";
            // 
            // clbCircuits
            // 
            clbCircuits.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            clbCircuits.CheckOnClick = true;
            clbCircuits.IntegralHeight = false;
            clbCircuits.Location = new System.Drawing.Point(12, 32);
            clbCircuits.Name = "clbCircuits";
            clbCircuits.Size = new System.Drawing.Size(396, 200);
            clbCircuits.TabIndex = 0;
            // 
            // btnSend
            // 
            btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSend.Location = new System.Drawing.Point(252, 242);
            btnSend.Name = "btnSend";
            btnSend.Size = new System.Drawing.Size(75, 25);
            btnSend.TabIndex = 1;
            btnSend.Text = "Enviar";
            btnSend.UseVisualStyleBackColor = true;
            btnSend.Click += btnSend_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(333, 242);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancelar";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmSelectCircuits
            // 
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(420, 279);
            Controls.Add(lblCircuits);
            Controls.Add(clbCircuits);
            Controls.Add(btnSend);
            Controls.Add(btnCancel);
            MinimizeBox = false;
            MaximizeBox = false;
            Name = "frmSelectCircuits";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Cargar Circuitos";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblCircuits;
        private CheckedListBox clbCircuits;
        private Button btnSend;
        private Button btnCancel;
    }
}
