/*
 * Edits eight rows of two text fields each and writes them to a device through the serial port in
 * comm.port. The constructor fills the labels and boxes from a new odczytTaksometrow and disables
 * every row above its indeksOstatniegoWpisu. Saving sends ESC 25 and waits for an ACK byte. It
 * then sends each row as 10 bytes followed by 6 bytes, space padded and passed through
 * Utils.win2lat, and reopens a fresh odczytTaksometrow before closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorbeRa {
	public class numeryRejestracyjne : Form {
		private const byte ACK = 6;
		private const byte NAK = 21;
		private const byte ESC = 27;

		private tetasw owner;
		private odczytTaksometrow ot;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label nT1;
		private System.Windows.Forms.Label nT2;
		private System.Windows.Forms.Label nT8;
		private System.Windows.Forms.Label nT7;
		private System.Windows.Forms.Label nT6;
		private System.Windows.Forms.Label nT5;
		private System.Windows.Forms.Label nT4;
		private System.Windows.Forms.Label nT3;
		private System.Windows.Forms.TextBox nR1;
		private System.Windows.Forms.TextBox nR5;
		private System.Windows.Forms.TextBox nR4;
		private System.Windows.Forms.TextBox nR6;
		private System.Windows.Forms.TextBox nR7;
		private System.Windows.Forms.TextBox nR8;
		private System.Windows.Forms.TextBox nR3;
		private System.Windows.Forms.TextBox nR2;
		private System.Windows.Forms.TextBox nB1;
		private System.Windows.Forms.TextBox nB5;
		private System.Windows.Forms.TextBox nB6;
		private System.Windows.Forms.TextBox nB7;
		private System.Windows.Forms.TextBox nB8;
		private System.Windows.Forms.TextBox nB4;
		private System.Windows.Forms.TextBox nB3;
		private System.Windows.Forms.TextBox nB2;
		private System.Windows.Forms.Button pAnuluj;
		private System.Windows.Forms.Button pZapisz;

		private Label[] nazwy = new Label[8];

		/// <summary>
		/// Slot i holds the box of row i+1. The slots stay null until the constructor assigns them
		/// after InitializeComponent.
		/// </summary>
		public TextBox[] numeryR = new TextBox[8];
		public TextBox[] numeryB = new TextBox[8];

		private System.ComponentModel.IContainer components = null;

		public numeryRejestracyjne(tetasw o) {
			InitializeComponent();
			owner=o;
			ot=new odczytTaksometrow();
			nazwy[0]=nT1; nazwy[1]=nT2; nazwy[2]=nT3; nazwy[3]=nT4;
			nazwy[4]=nT5; nazwy[5]=nT6; nazwy[6]=nT7; nazwy[7]=nT8;
			numeryR[0]=nR1; numeryR[1]=nR2; numeryR[2]=nR3; numeryR[3]=nR4;
			numeryR[4]=nR5; numeryR[5]=nR6; numeryR[6]=nR7; numeryR[7]=nR8;
			numeryB[0]=nB1; numeryB[1]=nB2; numeryB[2]=nB3; numeryB[3]=nB4;
			numeryB[4]=nB5; numeryB[5]=nB6; numeryB[6]=nB7; numeryB[7]=nB8;
			// With status 0 no device data is loaded and the boxes stay empty.
			if(ot.status==0)
				return;
			for(int i=0; i<8; i++) {
				nazwy[i].Text=ot.nazwyTaksometrow[i].Text;
				// Rows up to and including index indeksOstatniegoWpisu are filled; rows above it are
				// disabled. With indeksOstatniegoWpisu = 2, rows 0, 1 and 2 are editable.
				if(i>ot.indeksOstatniegoWpisu) {
					numeryR[i].Enabled=false;
					numeryB[i].Enabled=false;
				}
				else {
					numeryR[i].Text=ot.numeryRejestracyjne[i].Text;
					numeryB[i].Text=ot.numeryBoczne[i].Text;
				}
			}
		}

		private void pZapisz_Click(object sender, EventArgs e) {
			// When pokazStatus returns false, nothing is sent and the form stays open.
			if(!owner.pokazStatus(owner.protokol,true))
				return;

			byte[] b=new byte[200];
			try {
				b[0]=ESC; b[1]=25;
				// Stale input is dropped so that the one byte read after the 100 ms pause is the
				// reply to ESC 25. A read timeout ends in the catch below and leaves the form open
				// with the edits kept.
				comm.port.DiscardInBuffer();
				comm.port.Write(b,0,2);
				System.Threading.Thread.Sleep(100);
				comm.port.Read(b,0,1);
				// Only ACK allows the write; NAK or any other byte is reported as a refusal.
				if(b[0]==ACK) {
					char[] c=new char[20];
					for(int i=0; i<8; i++) {
						string s=numeryR[i].Text;
						s=uzupelnij(s,10);
						c=s.ToCharArray();
						// The buffer is reused for every field, and uzupelnij makes s exactly 10
						// characters long, so each write sends only the current field.
						for(int j=0; j<s.Length; j++)
							b[j]=Utils.win2lat(c[j]);
						comm.port.Write(b,0,10);
						s=numeryB[i].Text;
						s=uzupelnij(s,6);
						c=s.ToCharArray();
						for(int j=0; j<s.Length; j++)
							b[j]=Utils.win2lat(c[j]);
						comm.port.Write(b,0,6);
					}
					info("Dane zostały zapisane");
					System.Threading.Thread.Sleep(100);
					// After the last row is written, a new odczytTaksometrow is shown modally, and
					// the form closes once that dialog returns.
					ot=new odczytTaksometrow();
					ot.ShowDialog(this);
				}
				else {
					blad("Kasa odmówiła zapisu danych");
					return;
				}
			}
			catch(TimeoutException) {
				blad("Timeout odbierania!\r\nNie można zapisać numerów");
				return;
			}
			Close();
		}

		private void pAnuluj_Click(object sender, EventArgs e) {
			Close();
		}

		private void blad(string s) {
			MessageBox.Show(this,s,"Błąd",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
		private void info(string s) {
			MessageBox.Show(this,s,"Informacja",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}
		/// <summary>
		/// Appends ten spaces and cuts the result to ilosc. For example, "AB12" with 6 gives "AB12
		/// ", and a 12-character text with 10 keeps its first 10 characters. ilosc must stay at
		/// most 10, the padding length.
		/// </summary>
		private string uzupelnij(string s1, byte ilosc) {
			string spacja="          ";
			return (s1+spacja).Substring(0,ilosc);
		}

		protected override void Dispose( bool disposing ) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Tab order alternates the two boxes of each row. AcceptButton and CancelButton make Enter
		/// trigger Zapisz and Esc trigger Anuluj.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(numeryRejestracyjne));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nT1 = new System.Windows.Forms.Label();
			this.nT2 = new System.Windows.Forms.Label();
			this.nT8 = new System.Windows.Forms.Label();
			this.nT7 = new System.Windows.Forms.Label();
			this.nT6 = new System.Windows.Forms.Label();
			this.nT5 = new System.Windows.Forms.Label();
			this.nT4 = new System.Windows.Forms.Label();
			this.nT3 = new System.Windows.Forms.Label();
			this.nR1 = new System.Windows.Forms.TextBox();
			this.nR5 = new System.Windows.Forms.TextBox();
			this.nR4 = new System.Windows.Forms.TextBox();
			this.nR6 = new System.Windows.Forms.TextBox();
			this.nR7 = new System.Windows.Forms.TextBox();
			this.nR8 = new System.Windows.Forms.TextBox();
			this.nR3 = new System.Windows.Forms.TextBox();
			this.nR2 = new System.Windows.Forms.TextBox();
			this.nB1 = new System.Windows.Forms.TextBox();
			this.nB5 = new System.Windows.Forms.TextBox();
			this.nB6 = new System.Windows.Forms.TextBox();
			this.nB7 = new System.Windows.Forms.TextBox();
			this.nB8 = new System.Windows.Forms.TextBox();
			this.nB4 = new System.Windows.Forms.TextBox();
			this.nB3 = new System.Windows.Forms.TextBox();
			this.nB2 = new System.Windows.Forms.TextBox();
			this.pAnuluj = new System.Windows.Forms.Button();
			this.pZapisz = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.label1.AutoEllipsis = true;
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label1.Location = new System.Drawing.Point(12, 31);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(133, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Numer taksometru";
			this.label2.AutoEllipsis = true;
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label2.Location = new System.Drawing.Point(193, 31);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(146, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Numer rejestracyjny";
			this.label3.AutoEllipsis = true;
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label3.Location = new System.Drawing.Point(375, 31);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(106, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "Numer boczny";
			this.nT1.AutoEllipsis = true;
			this.nT1.AutoSize = true;
			this.nT1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nT1.Location = new System.Drawing.Point(31, 73);
			this.nT1.Name = "nT1";
			this.nT1.Size = new System.Drawing.Size(78, 18);
			this.nT1.TabIndex = 3;
			this.nT1.Text = "Numer 1";
			this.nT2.AutoEllipsis = true;
			this.nT2.AutoSize = true;
			this.nT2.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nT2.Location = new System.Drawing.Point(31, 110);
			this.nT2.Name = "nT2";
			this.nT2.Size = new System.Drawing.Size(78, 18);
			this.nT2.TabIndex = 4;
			this.nT2.Text = "Numer 2";
			this.nT8.AutoEllipsis = true;
			this.nT8.AutoSize = true;
			this.nT8.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nT8.Location = new System.Drawing.Point(31, 337);
			this.nT8.Name = "nT8";
			this.nT8.Size = new System.Drawing.Size(78, 18);
			this.nT8.TabIndex = 5;
			this.nT8.Text = "Numer 8";
			this.nT7.AutoEllipsis = true;
			this.nT7.AutoSize = true;
			this.nT7.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nT7.Location = new System.Drawing.Point(31, 304);
			this.nT7.Name = "nT7";
			this.nT7.Size = new System.Drawing.Size(78, 18);
			this.nT7.TabIndex = 6;
			this.nT7.Text = "Numer 7";
			this.nT6.AutoEllipsis = true;
			this.nT6.AutoSize = true;
			this.nT6.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nT6.Location = new System.Drawing.Point(31, 267);
			this.nT6.Name = "nT6";
			this.nT6.Size = new System.Drawing.Size(78, 18);
			this.nT6.TabIndex = 7;
			this.nT6.Text = "Numer 6";
			this.nT5.AutoEllipsis = true;
			this.nT5.AutoSize = true;
			this.nT5.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nT5.Location = new System.Drawing.Point(31, 227);
			this.nT5.Name = "nT5";
			this.nT5.Size = new System.Drawing.Size(78, 18);
			this.nT5.TabIndex = 8;
			this.nT5.Text = "Numer 5";
			this.nT4.AutoEllipsis = true;
			this.nT4.AutoSize = true;
			this.nT4.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nT4.Location = new System.Drawing.Point(31, 188);
			this.nT4.Name = "nT4";
			this.nT4.Size = new System.Drawing.Size(78, 18);
			this.nT4.TabIndex = 9;
			this.nT4.Text = "Numer 4";
			this.nT3.AutoEllipsis = true;
			this.nT3.AutoSize = true;
			this.nT3.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nT3.Location = new System.Drawing.Point(31, 146);
			this.nT3.Name = "nT3";
			this.nT3.Size = new System.Drawing.Size(78, 18);
			this.nT3.TabIndex = 10;
			this.nT3.Text = "Numer 3";
			this.nR1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nR1.Location = new System.Drawing.Point(204, 73);
			this.nR1.MaxLength = 10;
			this.nR1.Name = "nR1";
			this.nR1.Size = new System.Drawing.Size(100, 22);
			this.nR1.TabIndex = 1;
			this.nR5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nR5.Location = new System.Drawing.Point(204, 227);
			this.nR5.MaxLength = 10;
			this.nR5.Name = "nR5";
			this.nR5.Size = new System.Drawing.Size(100, 22);
			this.nR5.TabIndex = 9;
			this.nR4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nR4.Location = new System.Drawing.Point(204, 184);
			this.nR4.MaxLength = 10;
			this.nR4.Name = "nR4";
			this.nR4.Size = new System.Drawing.Size(100, 22);
			this.nR4.TabIndex = 7;
			this.nR6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nR6.Location = new System.Drawing.Point(204, 265);
			this.nR6.MaxLength = 10;
			this.nR6.Name = "nR6";
			this.nR6.Size = new System.Drawing.Size(100, 22);
			this.nR6.TabIndex = 11;
			this.nR7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nR7.Location = new System.Drawing.Point(204, 300);
			this.nR7.MaxLength = 10;
			this.nR7.Name = "nR7";
			this.nR7.Size = new System.Drawing.Size(100, 22);
			this.nR7.TabIndex = 13;
			this.nR8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nR8.Location = new System.Drawing.Point(204, 333);
			this.nR8.MaxLength = 10;
			this.nR8.Name = "nR8";
			this.nR8.Size = new System.Drawing.Size(100, 22);
			this.nR8.TabIndex = 15;
			this.nR3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nR3.Location = new System.Drawing.Point(204, 144);
			this.nR3.MaxLength = 10;
			this.nR3.Name = "nR3";
			this.nR3.Size = new System.Drawing.Size(100, 22);
			this.nR3.TabIndex = 5;
			this.nR2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nR2.Location = new System.Drawing.Point(204, 106);
			this.nR2.MaxLength = 10;
			this.nR2.Name = "nR2";
			this.nR2.Size = new System.Drawing.Size(100, 22);
			this.nR2.TabIndex = 3;
			this.nB1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nB1.Location = new System.Drawing.Point(378, 73);
			this.nB1.MaxLength = 6;
			this.nB1.Name = "nB1";
			this.nB1.Size = new System.Drawing.Size(100, 22);
			this.nB1.TabIndex = 2;
			this.nB5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nB5.Location = new System.Drawing.Point(378, 224);
			this.nB5.MaxLength = 6;
			this.nB5.Name = "nB5";
			this.nB5.Size = new System.Drawing.Size(100, 22);
			this.nB5.TabIndex = 10;
			this.nB6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nB6.Location = new System.Drawing.Point(378, 262);
			this.nB6.MaxLength = 6;
			this.nB6.Name = "nB6";
			this.nB6.Size = new System.Drawing.Size(100, 22);
			this.nB6.TabIndex = 12;
			this.nB7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nB7.Location = new System.Drawing.Point(378, 297);
			this.nB7.MaxLength = 6;
			this.nB7.Name = "nB7";
			this.nB7.Size = new System.Drawing.Size(100, 22);
			this.nB7.TabIndex = 14;
			this.nB8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nB8.Location = new System.Drawing.Point(378, 333);
			this.nB8.MaxLength = 6;
			this.nB8.Name = "nB8";
			this.nB8.Size = new System.Drawing.Size(100, 22);
			this.nB8.TabIndex = 16;
			this.nB4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nB4.Location = new System.Drawing.Point(378, 184);
			this.nB4.MaxLength = 6;
			this.nB4.Name = "nB4";
			this.nB4.Size = new System.Drawing.Size(100, 22);
			this.nB4.TabIndex = 8;
			this.nB3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nB3.Location = new System.Drawing.Point(378, 144);
			this.nB3.MaxLength = 6;
			this.nB3.Name = "nB3";
			this.nB3.Size = new System.Drawing.Size(100, 22);
			this.nB3.TabIndex = 6;
			this.nB2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.nB2.Location = new System.Drawing.Point(378, 106);
			this.nB2.MaxLength = 6;
			this.nB2.Name = "nB2";
			this.nB2.Size = new System.Drawing.Size(100, 22);
			this.nB2.TabIndex = 4;
			this.pAnuluj.AutoSize = true;
			this.pAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pAnuluj.Location = new System.Drawing.Point(322, 390);
			this.pAnuluj.Name = "pAnuluj";
			this.pAnuluj.Size = new System.Drawing.Size(75, 23);
			this.pAnuluj.TabIndex = 18;
			this.pAnuluj.Text = "&Anuluj";
			this.pAnuluj.UseVisualStyleBackColor = true;
			this.pAnuluj.Click += new System.EventHandler(this.pAnuluj_Click);
			this.pZapisz.AutoSize = true;
			this.pZapisz.Location = new System.Drawing.Point(137, 390);
			this.pZapisz.Name = "pZapisz";
			this.pZapisz.Size = new System.Drawing.Size(75, 23);
			this.pZapisz.TabIndex = 17;
			this.pZapisz.Text = "&Zapisz";
			this.pZapisz.UseVisualStyleBackColor = true;
			this.pZapisz.Click += new System.EventHandler(this.pZapisz_Click);
			this.AcceptButton = this.pZapisz;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.CancelButton = this.pAnuluj;
			this.ClientSize = new System.Drawing.Size(519, 445);
			this.ControlBox = false;
			this.Controls.Add(this.pZapisz);
			this.Controls.Add(this.pAnuluj);
			this.Controls.Add(this.nB2);
			this.Controls.Add(this.nB3);
			this.Controls.Add(this.nB4);
			this.Controls.Add(this.nB8);
			this.Controls.Add(this.nB7);
			this.Controls.Add(this.nB6);
			this.Controls.Add(this.nB5);
			this.Controls.Add(this.nB1);
			this.Controls.Add(this.nR2);
			this.Controls.Add(this.nR3);
			this.Controls.Add(this.nR8);
			this.Controls.Add(this.nR7);
			this.Controls.Add(this.nR6);
			this.Controls.Add(this.nR4);
			this.Controls.Add(this.nR5);
			this.Controls.Add(this.nR1);
			this.Controls.Add(this.nT3);
			this.Controls.Add(this.nT4);
			this.Controls.Add(this.nT5);
			this.Controls.Add(this.nT6);
			this.Controls.Add(this.nT7);
			this.Controls.Add(this.nT8);
			this.Controls.Add(this.nT2);
			this.Controls.Add(this.nT1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "numeryRejestracyjne";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Numery rejestracyjne";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
