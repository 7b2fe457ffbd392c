/*
 * Monitor tile for one channel. It shows a name and a value, raises Remove with the channel id
 * kept in Tag when its button is clicked, and paints its own border from color and borderWidth.
 * Presses on either label are passed on as presses on the tile, in the tile's coordinates, so a
 * handler of the tile's MouseDown sees the same event wherever the tile was pressed. Setting color
 * or borderWidth invalidates the tile, which repaints the border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// Recuadro del monitor para un canal: nombre, valor actual y botón para quitarlo. Tag es el id
    /// del canal. El borde se dibuja con color y borderWidth (el monitor los cambia para los canales
    /// simulados).
    /// </summary>
    public class ctlMonitorCh : UserControl
    {
        /// <summary>
        /// Remove carries the tile's Tag, the id given to the constructor, so the owner knows which
        /// channel to drop.
        /// </summary>
        public delegate void RemoveEventHandler(string reference);
        public event RemoveEventHandler Remove;

        private Color _color = Color.Blue;
        private int _borderWidth = 1;

        /// <summary>
        /// Changing the colour invalidates the tile, so OnPaint redraws the border with it.
        /// </summary>
        public Color color
        {
            get { return _color; }
            set { _color = value; Invalidate(); }
        }

        public int borderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; Invalidate(); }
        }

        public ctlMonitorCh(string id, string name, string value)
        {
            InitializeComponent();
            // The id is kept in Tag, and btnRemove_Click casts it back to string for Remove.
            Tag = id;
            lblName.Text = name;
            lblValue.Text = value;
            // A press on the labels starts the same drag as one on the tile itself.
            lblName.MouseDown += Child_MouseDown;
            lblValue.MouseDown += Child_MouseDown;
        }

        public void UpdateName(string name)
        {
            lblName.Text = name;
        }

        public void UpdateValue(string value)
        {
            lblValue.Text = value;
        }

        private void Child_MouseDown(object sender, MouseEventArgs e)
        {
            Control child = (Control)sender;
            // Label coordinates are relative to the label, so adding its Left and Top moves them
            // into tile coordinates. For example, a press at (10, 4) on lblValue, which sits at
            // (5, 22), arrives as (15, 26).
            OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + child.Left, e.Y + child.Top, e.Delta));
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            Remove?.Invoke((string)Tag);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(_color, _borderWidth))
            {
                // The pen is centred on the line, so it is drawn half its width inside the edge.
                float inset = _borderWidth / 2f;
                // Width and height shrink by the full pen width so that both opposite edges stay
                // inside. With borderWidth 3 on a 180×52 tile, the rectangle starts at 1.5 with
                // size 177×49, so the stroke covers 0 to 180.
                e.Graphics.DrawRectangle(pen, inset, inset, Width - _borderWidth, Height - _borderWidth);
            }
        }

        #region Código generado por el Diseñador de componentes

        private Label lblName;
        private Label lblValue;
        private Button btnRemove;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.btnRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoEllipsis = true;
            this.lblName.Location = new System.Drawing.Point(5, 5);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(150, 15);
            this.lblName.TabIndex = 0;
            // 
            // lblValue
            // 
            this.lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue.Location = new System.Drawing.Point(5, 22);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(170, 26);
            this.lblValue.TabIndex = 1;
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnRemove
            // 
            this.btnRemove.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemove.FlatAppearance.BorderSize = 0;
            this.btnRemove.Location = new System.Drawing.Point(158, 3);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(18, 18);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "x";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // ctlMonitorCh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.btnRemove);
            this.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.Name = "ctlMonitorCh";
            this.Size = new System.Drawing.Size(180, 52);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
