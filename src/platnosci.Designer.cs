namespace TorbeRa
{
    partial class platnosci
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.danePlatnosci = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.bOdczyt = new System.Windows.Forms.Button();
            this.bZapis = new System.Windows.Forms.Button();
            this.bZamknij = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.danePlatnosci)).BeginInit();
            this.SuspendLayout();
            // 
            // danePlatnosci
            // 
            this.danePlatnosci.AllowUserToAddRows = false;
            this.danePlatnosci.AllowUserToDeleteRows = false;
            this.danePlatnosci.AllowUserToResizeRows = false;
            this.danePlatnosci.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.danePlatnosci.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.danePlatnosci.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.danePlatnosci.Dock = System.Windows.Forms.DockStyle.Top;
            this.danePlatnosci.Location = new System.Drawing.Point(0, 0);
            this.danePlatnosci.MultiSelect = false;
            this.danePlatnosci.Name = "danePlatnosci";
            this.danePlatnosci.RowHeadersVisible = false;
            this.danePlatnosci.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.danePlatnosci.ShowCellToolTips = false;
            this.danePlatnosci.ShowEditingIcon = false;
            this.danePlatnosci.Size = new System.Drawing.Size(342, 208);
            this.danePlatnosci.TabIndex = 0;
            this.danePlatnosci.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.danePlatnosci_CellClick);
            this.danePlatnosci.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.danePlatnosci_CellContentClick);
            this.danePlatnosci.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.danePlatnosci_CellEndEdit);
            this.danePlatnosci.CurrentCellDirtyStateChanged += new System.EventHandler(this.danePlatnosci_CurrentCellDirtyStateChanged);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.FillWeight = 20F;
            this.Column1.HeaderText = "Numer";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.FillWeight = 80F;
            this.Column2.HeaderText = "Nazwa";
            this.Column2.MaxInputLength = 20;
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.FillWeight = 20F;
            this.Column3.HeaderText = "Domyślna";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // bOdczyt
            // 
            this.bOdczyt.Location = new System.Drawing.Point(42, 225);
            this.bOdczyt.Name = "bOdczyt";
            this.bOdczyt.Size = new System.Drawing.Size(113, 23);
            this.bOdczyt.TabIndex = 1;
            this.bOdczyt.Text = "&Odczyt z kasy";
            this.bOdczyt.UseVisualStyleBackColor = true;
            this.bOdczyt.Click += new System.EventHandler(this.bOdczyt_Click);
            // 
            // bZapis
            // 
            this.bZapis.Location = new System.Drawing.Point(42, 264);
            this.bZapis.Name = "bZapis";
            this.bZapis.Size = new System.Drawing.Size(113, 23);
            this.bZapis.TabIndex = 2;
            this.bZapis.Text = "&Zapis do kasy";
            this.bZapis.UseVisualStyleBackColor = true;
            this.bZapis.Click += new System.EventHandler(this.bZapis_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.Location = new System.Drawing.Point(206, 264);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new System.Drawing.Size(113, 23);
            this.bZamknij.TabIndex = 3;
            this.bZamknij.Text = "Z&amknij";
            this.bZamknij.UseVisualStyleBackColor = true;
            this.bZamknij.Click += new System.EventHandler(this.bZamknij_Click);
            // 
            // platnosci
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(342, 301);
            this.ControlBox = false;
            this.Controls.Add(this.bZamknij);
            this.Controls.Add(this.bZapis);
            this.Controls.Add(this.bOdczyt);
            this.Controls.Add(this.danePlatnosci);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "platnosci";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Płatności";
            this.Load += new System.EventHandler(this.platnosci_Load);
            ((System.ComponentModel.ISupportInitialize)(this.danePlatnosci)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView danePlatnosci;
        private System.Windows.Forms.Button bOdczyt;
        private System.Windows.Forms.Button bZapis;
        private System.Windows.Forms.Button bZamknij;
        private System.Windows.Forms.DataGridViewButtonColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column3;

    }
}
