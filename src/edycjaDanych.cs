/*
 * Edits the four 40-character header lines (name, two address lines, NIP), saves them to and loads
 * them from a text file, and reads, writes or test-prints them on a device over the serial port
 * comm.port. Every exchange with the device follows one pattern: clear the input buffer, send ESC
 * plus a command byte, wait 100 ms, then read one reply byte and continue only on ACK. Before any
 * line is saved, sent or printed, it is made exactly 40 characters long by centruj when its
 * checkbox is ticked, or by uzupelnij otherwise. The static fields s1 to s4 keep the text while
 * the form is hidden.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace TorbeRa
{
	public class edycjaDanych : System.Windows.Forms.Form
	{
		private const byte ACK				= 0x06;
		private const byte NAK				= 0x15;
		private const byte ESC				= 0x1B;
		/// <summary>
		/// Return codes of fiskalna; bladOdczytu (0) means no ACK or a timeout.
		/// </summary>
		private const int kasaFiskalna		= 1;
		private const int kasaNiefiskalna	= 2;
		private const int bladOdczytu		= 0;

		/// <summary>
		/// Supplies pokazStatus and wydrukTrwa, which are checked before device operations start.
		/// </summary>
		private tetasw owner;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox cL1;
		private System.Windows.Forms.CheckBox cL2;
		private System.Windows.Forms.CheckBox cL3;
		private System.Windows.Forms.CheckBox cL4;
		private System.Windows.Forms.TextBox linia1;
		private System.Windows.Forms.TextBox linia2;
		private System.Windows.Forms.TextBox linia3;
		private System.Windows.Forms.TextBox linia4;
		private System.Windows.Forms.Button pZapisDoPliku;
		private System.Windows.Forms.Button pOdczytzkasy;
		private System.Windows.Forms.Button pZapisdokasy;
		/// <summary>
		/// Static, so the header text is shared by every instance of this form; VisibleChanged and
		/// odczytNaglowka fill these fields.
		/// </summary>
		private static string s1				= "";
		private static string s2				= "";
		private static string s3				= "";
		private static string s4				= "";
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.Windows.Forms.Button pOdczyt;
		private System.Windows.Forms.Button pWydruk;
		private System.Windows.Forms.OpenFileDialog ofd;
		private System.Windows.Forms.Button bKontynuujFiskalizacje;
		/// <summary>
		/// Wymagana zmienna projektanta.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// When fiskalizacja is true, an extra button is shown that closes the dialog with OK
		/// without writing anything.
		/// </summary>
		public edycjaDanych(tetasw o, bool fiskalizacja)
		{
			//
			// Wymagane w celu obsługi projektanta formularzy systemu Windows
			//
			InitializeComponent();
			owner = o;
			if(fiskalizacja)
				bKontynuujFiskalizacje.Visible = true;
		}

		/// <summary>
		/// Wyczyść wszystkie używane zasoby.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Kod generowany przez Projektanta formularzy systemu Windows
		/// <summary>
		/// Wymagana metoda obsługi projektanta — nie należy modyfikować
		/// zawartość tej metody z edytorem kodu.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(edycjaDanych));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cL1 = new System.Windows.Forms.CheckBox();
			this.cL2 = new System.Windows.Forms.CheckBox();
			this.cL3 = new System.Windows.Forms.CheckBox();
			this.cL4 = new System.Windows.Forms.CheckBox();
			this.linia1 = new System.Windows.Forms.TextBox();
			this.linia2 = new System.Windows.Forms.TextBox();
			this.linia3 = new System.Windows.Forms.TextBox();
			this.linia4 = new System.Windows.Forms.TextBox();
			this.pZapisDoPliku = new System.Windows.Forms.Button();
			this.pOdczytzkasy = new System.Windows.Forms.Button();
			this.pZapisdokasy = new System.Windows.Forms.Button();
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.pOdczyt = new System.Windows.Forms.Button();
			this.pWydruk = new System.Windows.Forms.Button();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.bKontynuujFiskalizacje = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoEllipsis = true;
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label1.Location = new System.Drawing.Point(20, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(55, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Centruj";
			// 
			// label2
			// 
			this.label2.AutoEllipsis = true;
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label2.Location = new System.Drawing.Point(273, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(105, 18);
			this.label2.TabIndex = 1;
			this.label2.Text = "Linie nagłówka";
			// 
			// cL1
			// 
			this.cL1.AutoSize = true;
			this.cL1.Checked = true;
			this.cL1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cL1.Location = new System.Drawing.Point(36, 56);
			this.cL1.Name = "cL1";
			this.cL1.Size = new System.Drawing.Size(59, 17);
			this.cL1.TabIndex = 5;
			this.cL1.Text = "Nazwa";
			this.cL1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cL1.UseVisualStyleBackColor = true;
			this.cL1.CheckedChanged += new System.EventHandler(this.cL1_CheckedChanged);
			// 
			// cL2
			// 
			this.cL2.AutoSize = true;
			this.cL2.Checked = true;
			this.cL2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cL2.Location = new System.Drawing.Point(36, 91);
			this.cL2.Name = "cL2";
			this.cL2.Size = new System.Drawing.Size(88, 17);
			this.cL2.TabIndex = 6;
			this.cL2.Text = "1 linia adresu";
			this.cL2.UseVisualStyleBackColor = true;
			this.cL2.CheckedChanged += new System.EventHandler(this.cL2_CheckedChanged);
			// 
			// cL3
			// 
			this.cL3.AutoSize = true;
			this.cL3.Checked = true;
			this.cL3.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cL3.Location = new System.Drawing.Point(36, 123);
			this.cL3.Name = "cL3";
			this.cL3.Size = new System.Drawing.Size(88, 17);
			this.cL3.TabIndex = 7;
			this.cL3.Text = "2 linia adresu";
			this.cL3.UseVisualStyleBackColor = true;
			this.cL3.CheckedChanged += new System.EventHandler(this.cL3_CheckedChanged);
			// 
			// cL4
			// 
			this.cL4.AutoSize = true;
			this.cL4.Checked = true;
			this.cL4.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cL4.Location = new System.Drawing.Point(36, 161);
			this.cL4.Name = "cL4";
			this.cL4.Size = new System.Drawing.Size(44, 17);
			this.cL4.TabIndex = 8;
			this.cL4.Text = "NIP";
			this.cL4.UseVisualStyleBackColor = true;
			this.cL4.CheckedChanged += new System.EventHandler(this.cL4_CheckedChanged);
			// 
			// linia1
			// 
			this.linia1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.linia1.Location = new System.Drawing.Point(135, 56);
			this.linia1.MaxLength = 40;
			this.linia1.Name = "linia1";
			this.linia1.Size = new System.Drawing.Size(411, 26);
			this.linia1.TabIndex = 1;
			this.linia1.WordWrap = false;
			// 
			// linia2
			// 
			this.linia2.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.linia2.Location = new System.Drawing.Point(135, 91);
			this.linia2.MaxLength = 40;
			this.linia2.Name = "linia2";
			this.linia2.Size = new System.Drawing.Size(411, 26);
			this.linia2.TabIndex = 2;
			// 
			// linia3
			// 
			this.linia3.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.linia3.Location = new System.Drawing.Point(135, 123);
			this.linia3.MaxLength = 40;
			this.linia3.Name = "linia3";
			this.linia3.Size = new System.Drawing.Size(411, 26);
			this.linia3.TabIndex = 3;
			// 
			// linia4
			// 
			this.linia4.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.linia4.Location = new System.Drawing.Point(135, 159);
			this.linia4.MaxLength = 40;
			this.linia4.Name = "linia4";
			this.linia4.Size = new System.Drawing.Size(411, 26);
			this.linia4.TabIndex = 4;
			// 
			// pZapisDoPliku
			// 
			this.pZapisDoPliku.AutoSize = true;
			this.pZapisDoPliku.Location = new System.Drawing.Point(52, 248);
			this.pZapisDoPliku.Name = "pZapisDoPliku";
			this.pZapisDoPliku.Size = new System.Drawing.Size(103, 23);
			this.pZapisDoPliku.TabIndex = 11;
			this.pZapisDoPliku.Text = "Z&apisz do pliku";
			this.pZapisDoPliku.UseVisualStyleBackColor = true;
			this.pZapisDoPliku.Click += new System.EventHandler(this.pZapisDoPliku_Click);
			// 
			// pOdczytzkasy
			// 
			this.pOdczytzkasy.AutoSize = true;
			this.pOdczytzkasy.Location = new System.Drawing.Point(405, 219);
			this.pOdczytzkasy.Name = "pOdczytzkasy";
			this.pOdczytzkasy.Size = new System.Drawing.Size(110, 23);
			this.pOdczytzkasy.TabIndex = 10;
			this.pOdczytzkasy.Text = "&Odczyt z kasy";
			this.pOdczytzkasy.UseVisualStyleBackColor = true;
			this.pOdczytzkasy.Click += new System.EventHandler(this.pOdczytzkasy_Click);
			// 
			// pZapisdokasy
			// 
			this.pZapisdokasy.AutoSize = true;
			this.pZapisdokasy.Location = new System.Drawing.Point(405, 248);
			this.pZapisdokasy.Name = "pZapisdokasy";
			this.pZapisdokasy.Size = new System.Drawing.Size(110, 23);
			this.pZapisdokasy.TabIndex = 9;
			this.pZapisdokasy.Text = "&Zapis do kasy";
			this.pZapisdokasy.UseVisualStyleBackColor = true;
			this.pZapisdokasy.Click += new System.EventHandler(this.pZapisdokasy_Click);
			// 
			// sfd
			// 
			this.sfd.Filter = "(*.txt)|*.txt";
			this.sfd.InitialDirectory = ".";
			// 
			// pOdczyt
			// 
			this.pOdczyt.AutoSize = true;
			this.pOdczyt.Location = new System.Drawing.Point(52, 219);
			this.pOdczyt.Name = "pOdczyt";
			this.pOdczyt.Size = new System.Drawing.Size(103, 23);
			this.pOdczyt.TabIndex = 12;
			this.pOdczyt.Text = "O&dczyt z pliku";
			this.pOdczyt.UseVisualStyleBackColor = true;
			this.pOdczyt.Click += new System.EventHandler(this.pOdczyt_Click);
			// 
			// pWydruk
			// 
			this.pWydruk.AutoSize = true;
			this.pWydruk.Location = new System.Drawing.Point(232, 219);
			this.pWydruk.Name = "pWydruk";
			this.pWydruk.Size = new System.Drawing.Size(110, 23);
			this.pWydruk.TabIndex = 13;
			this.pWydruk.Text = "&Wydruk kontrolny";
			this.pWydruk.UseVisualStyleBackColor = true;
			this.pWydruk.Click += new System.EventHandler(this.pWydruk_Click);
			// 
			// ofd
			// 
			this.ofd.Filter = "(*.txt)|*.txt";
			this.ofd.InitialDirectory = ".";
			// 
			// bKontynuujFiskalizacje
			// 
			this.bKontynuujFiskalizacje.AutoSize = true;
			this.bKontynuujFiskalizacje.Location = new System.Drawing.Point(211, 248);
			this.bKontynuujFiskalizacje.Name = "bKontynuujFiskalizacje";
			this.bKontynuujFiskalizacje.Size = new System.Drawing.Size(167, 23);
			this.bKontynuujFiskalizacje.TabIndex = 14;
			this.bKontynuujFiskalizacje.Text = "&Kontynuuj fiskalizację";
			this.bKontynuujFiskalizacje.UseVisualStyleBackColor = true;
			this.bKontynuujFiskalizacje.Visible = false;
			this.bKontynuujFiskalizacje.Click += new System.EventHandler(this.bKontynuujFiskalizacje_Click);
			// 
			// edycjaDanych
			// 
			this.AcceptButton = this.pZapisdokasy;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(585, 283);
			this.Controls.Add(this.bKontynuujFiskalizacje);
			this.Controls.Add(this.pWydruk);
			this.Controls.Add(this.pOdczyt);
			this.Controls.Add(this.pZapisdokasy);
			this.Controls.Add(this.pOdczytzkasy);
			this.Controls.Add(this.pZapisDoPliku);
			this.Controls.Add(this.linia4);
			this.Controls.Add(this.linia3);
			this.Controls.Add(this.linia2);
			this.Controls.Add(this.linia1);
			this.Controls.Add(this.cL4);
			this.Controls.Add(this.cL3);
			this.Controls.Add(this.cL2);
			this.Controls.Add(this.cL1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "edycjaDanych";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Wprowadzanie danych użytkownika";
			this.Load += new System.EventHandler(this.edycjaDanych_Load);
			this.VisibleChanged += new System.EventHandler(this.edycjaDanych_VisibleChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		private void pZapisDoPliku_Click(object sender, System.EventArgs e)
		{
			// The built-in overwrite prompt is off, so pytanie asks instead; any answer but Yes
			// returns with the file untouched.
			sfd.OverwritePrompt = false;
			if(sfd.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					if(File.Exists(sfd.FileName))
						if(pytanie(sfd.FileName + "\r\nPlik już istnieje, czy chcesz go zastąpić?") != DialogResult.Yes)
							return;

					StreamWriter sw = new StreamWriter(sfd.OpenFile(), comm.codePage);
					if(sw!=null)
					{
						using(sw)
						{
							String s="";
							// The format is "#1" and two "#" lines, then four records of "$", 40
							// characters, a tab and the length; the length is always 40 because
							// centruj and uzupelnij always return 40 characters.
							sw.Write("#1\r\n#\r\n#\r\n");
							if(cL1.Checked)
								s = centruj(linia1.Text);
							else
								s = uzupelnij(linia1.Text);
							s = "$" + s + "\t" + s.Length.ToString() + "\r\n";
							sw.Write(s,0,s.Length);

							if(cL2.Checked)
								s = centruj(linia2.Text);
							else
								s = uzupelnij(linia2.Text);

							s = "$" + s + "\t" + s.Length.ToString() + "\r\n";
							sw.Write(s,0,s.Length);

							if(cL3.Checked)
								s = centruj(linia3.Text);
							else
								s = uzupelnij(linia3.Text);

							s = "$" + s + "\t" + s.Length.ToString() + "\r\n";
							sw.Write(s,0,s.Length);

							if(cL4.Checked)
								s = centruj(linia4.Text);
							else
								s = uzupelnij(linia4.Text);

							s = "$" + s + "\t" + s.Length.ToString() + "\r\n";
							sw.Write(s,0,s.Length);
							sw.Close();
							info("Nagłówek zapisano poprawnie");
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
		}

		private void pOdczyt_Click(object sender, System.EventArgs e)
		{
			if(ofd.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					StreamReader sr = new StreamReader(ofd.OpenFile(), comm.codePage);
					if(sr != null)
					{
						string s="";
						int idx=0;
						using(sr)
						{
							while(!sr.EndOfStream)
							{
								s = sr.ReadLine();
								// Only lines starting with "$" count, in file order; the "#" lines
								// are skipped and records after the fourth match no case.
								if(s.StartsWith("$"))
								{
									switch (idx)
									{
										case 0:
											// Substring(1,40) needs at least 41 characters; a
											// shorter "$" line throws, the catch block reports a
											// read error, and fields already filled keep their new
											// text.
											linia1.Text = s.Substring(1,40);
											linia1.Update();
											// Unticking keeps the loaded text exactly as saved,
											// because the CheckedChanged handlers only act when a
											// box becomes ticked.
											cL1.Checked = false;
											break;
										case 1:
											linia2.Text = s.Substring(1,40);
											linia2.Update();
											cL2.Checked = false;
											break;
										case 2:
											linia3.Text = s.Substring(1,40);
											linia3.Update();
											cL3.Checked = false;
											break;
										case 3:
											linia4.Text = s.Substring(1,40);
											linia4.Update();
											cL4.Checked = false;
											break;
									}
									idx++;
								}
							}
						}
					}
				}
				catch
				{
					blad("Błąd odczytu pliku nagłówka!!!");
				}
			}
		}

		private void pWydruk_Click(object sender, System.EventArgs e)
		{
			// A false result from pokazStatus stops the method before any port traffic.
			if(!owner.pokazStatus(owner.protokol, true))
				return;

			if(owner.wydrukTrwa())
			{
				info("Dokończ bieżący wydruk");
				return;
			}

			if(wydrukKontrolny())
				info("Wykonano kontrolny wydruk");
		}

		public bool wydrukKontrolny()
		{
			byte[] command = new byte[50];
			char[] ch = new char[50];
			string[] s = new string[4];
			// A test printout is refused in fiscal mode and when the mode can't be read.
			int fisk = fiskalna(true);
			if(fisk == bladOdczytu)
				return false;
			else if(fisk == kasaFiskalna)
			{
				blad("Kontrolny wydruk nagłówka jest możliwy tylko w trybie niefiskalnym");
				return false;
			}
			s[0] = cL1.Checked ? centruj(linia1.Text) : uzupelnij(linia1.Text);
			s[1] = cL2.Checked ? centruj(linia2.Text) : uzupelnij(linia2.Text);
			s[2] = cL3.Checked ? centruj(linia3.Text) : uzupelnij(linia3.Text);
			s[3] = cL4.Checked ? centruj(linia4.Text) : uzupelnij(linia4.Text);
			try
			{
				// DiscardInBuffer first, so a stale byte is not mistaken for the ACK.
				command[0] = ESC;
				command[1] = 0x33;
				comm.port.DiscardInBuffer();
				comm.port.Write(command, 0, 2);
				System.Threading.Thread.Sleep(100);
				int i = comm.port.Read(command, 0, 1);
				if(command[0] == ACK)
				{
					for(int n = 0 ; n < 4 ; n++)
					{
						ch = s[n].ToCharArray();
						// Each line goes as a 41-byte frame: a zero byte, then 40 characters
						// passed through Utils.win2lat; s[n] always has 40 characters, so ch[i-1]
						// stays in range.
						command[0] = 0;
						for(i = 1 ; i < 41 ; i++)
							command[i] = Utils.win2lat((ch[i-1]));
						comm.port.DiscardInBuffer();
						comm.port.Write(command, 0, 41);
					}
					// Success means the four frames were written; no per-line reply is read.
					return true;
				}
				else blad("Błąd przy próbie wydruku");
				return false;
			}
			catch(TimeoutException ex)
			{
				owner.TO();
				return false;
			}
		}

		private void pOdczytzkasy_Click(object sender, System.EventArgs e)
		{
			if(!owner.pokazStatus(owner.protokol, true))
				return;

			odczytNaglowka();
		}

		public bool odczytNaglowka()
		{
			byte[] command = new byte[50];
			String[] wiersz = new string[5];
			// Rows are numbered 1 to 4, so wiersz[0] stays unused.
			byte nrWiersza = 0x01;
			while(1==1)
			{
				if(nrWiersza > 0x04)
					break;

				try
				{
					command[0] = ESC;
					// Only two bytes are sent here. command[2] keeps the row number because the
					// ACK read overwrites only command[0]; after the ACK, the row number goes as a
					// separate byte.
					command[1] = 0x9D;
					command[2] = nrWiersza;
					comm.port.DiscardInBuffer();
					comm.port.Write(command, 0, 2);
					System.Threading.Thread.Sleep(100);
					int i = comm.port.Read(command, 0, 1);
					if(command[0] == ACK)
					{
						comm.port.Write(command, 2, 1);
						System.Threading.Thread.Sleep(100);
						// The reply uses bytes 1 to 41; bytes below decimal 20 are dropped, so a
						// row padded with such bytes comes back shorter than 40 characters.
						comm.port.Read(command, 0, 42);
						wiersz[nrWiersza] = "";
						for(i = 1 ; i < 42 ; i++)
						{
							if(!(command[i] < 20))
								wiersz[nrWiersza] += String.Format("{0}", Utils.lat2win(command[i]));
						}
					}
					else
					{
						// Any reply other than ACK aborts, and no field changes, because the
						// results are copied only after the loop.
						blad("Błąd przy próbie odczytu nagłówka");
						return false;
					}
				}
				catch (TimeoutException ex)
				{
					owner.TO();
					return false;
				}
				nrWiersza++;
			}
			// The static copies are also updated, so the next VisibleChanged restore shows the
			// header just read.
			s1=wiersz[1];
			s2=wiersz[2];
			s3=wiersz[3];
			s4=wiersz[4];
			linia1.Text=s1;
			linia2.Text=s2;
			linia3.Text=s3;
			linia4.Text=s4;
			return true;
		}

		private void pZapisdokasy_Click(object sender, System.EventArgs e)
		{
			if(!owner.pokazStatus(owner.protokol, true))
				return;

			// IndexOf is case-sensitive, so "nip" in the last line is rejected.
			if(linia4.Text.IndexOf("NIP") < 0)
			{
				blad("Brak słowa NIP w ostatniej linii!");
				return;
			}

			if(!Utils.isNIPok(linia4.Text))
			{
				DialogResult odp = MessageBox.Show(this, "Błąd w danych NIP!\n\rCzy chcesz zapisać mimo to?", "Błąd NIP", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				// Yes continues, No returns with the dialog still open, and Cancel closes it
				// without writing.
				if(odp == DialogResult.No)
				{
					return;
				}
				else if(odp == DialogResult.Cancel)
				{
					info("Dane nie zostały zapisane");
					Close();
					return;
				}
			}

			byte[] command	= new byte[50];
			string[] wiersz	= new string[5];
			char[] ch		= new char[50];
			int fisk = fiskalna(true);
			// On a timeout, fiskalna has already shown a message; if there is no ACK, the method
			// returns with no message.
			if(fisk == bladOdczytu)
				return;
			wiersz[1] = cL1.Checked ? centruj(linia1.Text) : uzupelnij(linia1.Text);
			wiersz[2] = cL2.Checked ? centruj(linia2.Text) : uzupelnij(linia2.Text);
			wiersz[3] = cL3.Checked ? centruj(linia3.Text) : uzupelnij(linia3.Text);
			wiersz[4] = cL4.Checked ? centruj(linia4.Text) : uzupelnij(linia4.Text);
			// The text boxes show the normalized 40-character form before sending, even if a later
			// write fails.
			linia1.Text = wiersz[1];
			linia2.Text = wiersz[2];
			linia3.Text = wiersz[3];
			linia4.Text = wiersz[4];
			for(byte nrWiersza=1 ; nrWiersza<5 ; nrWiersza++)
			{
				// In fiscal mode only rows 1 to 3 are written, and the NIP row on the device stays
				// as it is.
				if(nrWiersza == 4 && fisk == kasaFiskalna)
				{
					break;
				}
				try
				{
					command[0] = ESC;
					command[1] = 0x9C;
					comm.port.DiscardInBuffer();
					comm.port.Write(command, 0, 2);
					System.Threading.Thread.Sleep(100);
					int i = comm.port.Read(command, 0, 1);
					if(command[0] == ACK)
					{
						ch = wiersz[nrWiersza].ToCharArray();
						// The 42-byte frame is the row number, a zero byte, then 40 converted
						// characters.
						command[0] = nrWiersza;
						command[1] = 0;
						for(i = 0; i < 40; i++)
							command[2+i] = Utils.win2lat(ch[i]);
						comm.port.DiscardInBuffer();
						comm.port.Write(command, 0, 42);
						System.Threading.Thread.Sleep(100);
						i = comm.port.Read(command, 0, 1);
						// A non-zero reply byte is shown as the error code and stops the loop;
						// rows written before it stay written.
						if(command[0] != 0)
						{
							blad("Błąd przy zapisie linii " + nrWiersza + ".Kod: " + command[0]);
							return;
						}
					}
					else
					{
						blad("Nie można zapisać nagłówka");
						if(fisk == kasaFiskalna)
							info("Moduł jest w trybie fiskalnym\n\rNagłówek można wpisać tylko z klawiatury");
						return;
					}
				}
				catch(TimeoutException ex)
				{
					owner.TO();
					return;
				}
			}
			info("Nagłówek został poprawnie zapisany");
			DialogResult = DialogResult.OK;	// zamyka; przy fiskalizacji idzie ona dalej
		}

		private string centruj(string tekst)
		{
			// 54 spaces, enough to pad any trimmed text of up to 40 characters.
			string s = "                              " + "                        ";
			string przyciety = tekst.Trim();
			// For "ABC" the index is (40-3)/2 = 18, which gives 18 spaces, ABC and 19 spaces. The
			// trimmed text must not exceed 40 characters, because a negative index would make
			// Insert throw.
			return s.Insert((40-przyciety.Length)/2, przyciety).Substring(0,40);
		}

		private string uzupelnij(string tekst)
		{
			string s = "                              " + "                        ";
			// For "Sklep" the result is "Sklep" plus 35 spaces; text longer than 40 characters is
			// cut at 40.
			return (tekst + s).Substring(0,40);
		}

		private void cL1_CheckedChanged(object sender, System.EventArgs e)
		{
			// The text is re-centered only when the box becomes ticked. InitializeComponent ticks
			// the boxes before attaching this handler, so it doesn't run at startup.
			if(cL1.Checked)
			{
				linia1.Text = centruj(linia1.Text);
				linia1.Update();
			}
		}

		private void cL2_CheckedChanged(object sender, System.EventArgs e)
		{
			if(cL2.Checked)
			{
				linia2.Text = centruj(linia2.Text);
				linia2.Update();
			}
		}

		private void cL3_CheckedChanged(object sender, System.EventArgs e)
		{
			if(cL3.Checked)
			{
				linia3.Text = centruj(linia3.Text);
				linia3.Update();
			}
		}

		private void cL4_CheckedChanged(object sender, System.EventArgs e)
		{
			if(cL4.Checked)
			{
				linia4.Text = centruj(linia4.Text);
				linia4.Update();
			}
		}

		private void edycjaDanych_VisibleChanged(object sender, System.EventArgs e)
		{
			// On hiding, the text is stored in the static fields; on showing, it is restored. The
			// first showing of any instance therefore loads the last stored text, which starts
			// empty.
			if(!this.Visible)
			{
				s1=linia1.Text;
				s2=linia2.Text;
				s3=linia3.Text;
				s4=linia4.Text;
			}
			else
			{
				linia1.Text=s1;
				linia1.Update();
				linia2.Text=s2;
				linia3.Text=s3;
				linia4.Text=s4;
			}
		}

		/// <summary>
		/// Numbers 0 to 4 each choose a command byte, and any other number sends ESC 0x00. ACK
		/// returns the second reply byte, while NAK or any other reply returns 0, the same value as
		/// a genuine zero. A timeout returns 0xff.
		/// </summary>
		private byte getByteS(byte nr)
		{
			try
			{
				byte[] command = { ESC, 0x00, 0x00 };
				switch (nr)
				{
					case 0:
						command[1] = 0x5B;
						break;
					case 1:
						command[1] = 0x54;
						break;
					case 2:
						command[1] = 0x55;
						break;
					case 3:
						command[1] = 0x56;
						break;
					case 4:
						command[1] = 0x57;
						break;
				}

				comm.port.DiscardInBuffer();
				comm.port.Write(command, 0, 2);
				System.Threading.Thread.Sleep(100);
				// Both bytes are cleared before the read, so a short reply can't leave an old ESC
				// or code that looks like ACK.
				command[0] = command[1] = 0x00;
				int i = comm.port.Read(command, 0, 2);
				switch (command[0])
				{
					case ACK:
						return command[1];
					case NAK:
						return 0;
					default:
						return 0;
				}
			}
			catch(TimeoutException ex)
			{
				blad("Wystąpił timeout odbierania!!\r\n");
				return 0xff;
			}
		}

		private void blad(string s)
		{
			MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void info(string s)
		{
			MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private DialogResult pytanie(string s)
		{
			return MessageBox.Show(this, s, "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		private int fiskalna(bool komunikat)
		{
			try
			{
				byte[] command = { ESC, 0x5B, 0x00 };
				comm.port.DiscardInBuffer();
				comm.port.Write(command, 0, 2);
				System.Threading.Thread.Sleep(100);
				int i = comm.port.Read(command, 0, 2);
				if(command[0] == ACK)
				{
					// Bit 3 of the status byte returned after ACK marks the device as fiscal; a
					// status byte missing from the first read is read on its own.
					if(i < 2) comm.port.Read(command, 1, 1);
					if(Utils.isSet(command[1], 3))
						return kasaFiskalna;
					else
						return kasaNiefiskalna;
				}
				else
					return bladOdczytu;
			}
			catch (TimeoutException ex)
			{
				// komunikat controls only the timeout message; a reply without ACK always returns
				// bladOdczytu silently.
				if(komunikat)
					blad("Timeout odbierania");
				return bladOdczytu;
			}
		}

		private void edycjaDanych_Load(object sender, System.EventArgs e)
		{
			linia1.Focus();
		}

		private void bKontynuujFiskalizacje_Click(object sender, System.EventArgs e)
		{
			// Closes with OK without writing the header.
			DialogResult = DialogResult.OK;	// fiskalizacja idzie dalej
		}
	}
}
