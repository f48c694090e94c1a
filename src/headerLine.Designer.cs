namespace TorbeRa
{
	partial class headerLine
	{
		/// <summary> 
		/// Wymagana zmienna projektanta.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Wyczyść wszystkie używane zasoby.
		/// </summary>
		/// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Kod wygenerowany przez Projektanta składników

		/// <summary> 
		/// Wymagana metoda obsługi projektanta — nie należy modyfikować 
		/// jej zawartości w edytorze kodu.
		/// </summary>
		private void InitializeComponent()
		{
			this.tLinia = new System.Windows.Forms.TextBox();
			this.cCentruj = new System.Windows.Forms.CheckBox();
			this.cSzerokiGenerator = new System.Windows.Forms.CheckBox();
			this.cWysokiGenerator = new System.Windows.Forms.CheckBox();
			this.txt = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// tLinia
			// 
			this.tLinia.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.tLinia.Location = new System.Drawing.Point(103, 0);
			this.tLinia.MaxLength = 42;
			this.tLinia.Name = "tLinia";
			this.tLinia.Size = new System.Drawing.Size(321, 21);
			this.tLinia.TabIndex = 2;
			this.tLinia.Leave += new System.EventHandler(this.tLinia_Leave);
			this.tLinia.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tLinia_MouseDown);
			// 
			// cCentruj
			// 
			this.cCentruj.AutoSize = true;
			this.cCentruj.Location = new System.Drawing.Point(73, 7);
			this.cCentruj.Name = "cCentruj";
			this.cCentruj.Size = new System.Drawing.Size(15, 14);
			this.cCentruj.TabIndex = 3;
			this.cCentruj.UseVisualStyleBackColor = true;
			this.cCentruj.CheckedChanged += new System.EventHandler(this.cCentruj_CheckedChanged);
			// 
			// cSzerokiGenerator
			// 
			this.cSzerokiGenerator.AutoSize = true;
			this.cSzerokiGenerator.Location = new System.Drawing.Point(456, 7);
			this.cSzerokiGenerator.Name = "cSzerokiGenerator";
			this.cSzerokiGenerator.Size = new System.Drawing.Size(15, 14);
			this.cSzerokiGenerator.TabIndex = 4;
			this.cSzerokiGenerator.UseVisualStyleBackColor = true;
			this.cSzerokiGenerator.CheckedChanged += new System.EventHandler(this.cSzerokiGenerator_CheckedChanged);
			// 
			// cWysokiGenerator
			// 
			this.cWysokiGenerator.AutoSize = true;
			this.cWysokiGenerator.Location = new System.Drawing.Point(534, 7);
			this.cWysokiGenerator.Name = "cWysokiGenerator";
			this.cWysokiGenerator.Size = new System.Drawing.Size(15, 14);
			this.cWysokiGenerator.TabIndex = 5;
			this.cWysokiGenerator.UseVisualStyleBackColor = true;
			// 
			// txt
			// 
			this.txt.AutoEllipsis = true;
			this.txt.AutoSize = true;
			this.txt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.txt.Location = new System.Drawing.Point(18, 7);
			this.txt.Name = "txt";
			this.txt.Size = new System.Drawing.Size(0, 13);
			this.txt.TabIndex = 6;
			this.txt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// headerLine
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.txt);
			this.Controls.Add(this.cWysokiGenerator);
			this.Controls.Add(this.cSzerokiGenerator);
			this.Controls.Add(this.cCentruj);
			this.Controls.Add(this.tLinia);
			this.Name = "headerLine";
			this.Size = new System.Drawing.Size(562, 30);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public System.Windows.Forms.TextBox tLinia;
		private System.Windows.Forms.CheckBox cCentruj;
		private System.Windows.Forms.CheckBox cSzerokiGenerator;
		private System.Windows.Forms.CheckBox cWysokiGenerator;
		private System.Windows.Forms.Label txt;





	}
}
