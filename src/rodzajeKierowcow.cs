/*
 * Form for editing the device's eight driver categories, each with a name, 27 permission flags and
 * a maximum discount. Names sit in the left grid, while the permission grid and nMaxRabat show
 * only the selected category. The data for all eight categories lives in uprawnieniaRodzajow and
 * maxRabaty. When the selection moves, the visible settings are first stored under the previously
 * active row and then the new row is loaded, with wpisuje suppressing the store while loading.
 * Reading and saving walk categories 1 to 8 through comm and stop at the first failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace TorbeRa
{
      public class rodzajeKierowcow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Sizes both arrays and the name grid; the device numbers categories 1 to 8, while arrays
        /// and rows use 0 to 7.
        /// </summary>
        public const int ILOSCRODZAJOW = 8;
        /// <summary>
        /// Must match the length of nazwyUprawnien and the codes handled in wpiszDane and
        /// dajUprawnienia.
        /// </summary>
        public const int ILOSCUPRAWNIENRODZAJOW = 27;
        private DataGridView nazwyRodzajow;
        private DataGridViewButtonColumn Column2;
        private DataGridViewTextBoxColumn Column1;
        private DataGridView daneUprawnien;
        private DataGridViewTextBoxColumn kolumnaNazwa;
        private DataGridViewCheckBoxColumn kolumnaAktywne;
        private Button bOdczyt;
        private Button bZapis;
        private Button bZamknij;
        private Label label1;
        private NumericUpDown nMaxRabat;
        /// <summary>
        /// Row order is the permission index: row i pairs with the i-th code in wpiszDane's switch
        /// and in dajUprawnienia, so reordering means changing all three.
        /// </summary>
        private string[] nazwyUprawnien = { "Sprzedaż", "Koniec zmiany", "Raport stanu kasy", "Wpłata do kasy", "Wypłata z kasy",
                                            "Funkcje kierownika", "Funkcje serwisowe", "Raport dobowy fiskalny","Raport finansowy podatkowy",
                                            "Raport końca zmiany","Raport stanu kasy","Raporty okresowe","Raport danych o towarach","Raport konfiguracji",
                                            "Definicja towaru", "Nazwy i kursy walut", "Waluta ewidencyjna", "Konfiguracja", "Ustawienia", "Kierowcy","Rodzaje kierowców",
                                            "Przestawienie zegara", "Stawki podatku", "Ustawienia kasy", "Wydruki z kopii", "Ustawienia kopii elektonicznej","Menu USB"};

        /// <summary>
        /// Each entry is one category's encoded permissions: two-character items, a code followed
        /// by '1' or '0', joined by \x1E and split on comm.RS when loaded.
        /// </summary>
        private string[] uprawnieniaRodzajow=new string[ILOSCRODZAJOW];
        /// <summary>
        /// The discount is kept as text; null marks a category that was neither read nor stored
        /// yet, which wpiszDane skips.
        /// </summary>
        private string[] maxRabaty = new string[ILOSCRODZAJOW];

        /// <summary>
        /// True while wpiszDane fills the controls; wpiszZmianeUstawien does nothing while it is
        /// set.
        /// </summary>
        private bool wpisuje = false;
        /// <summary>
        /// Index of the category whose settings the right-hand controls hold, which is the slot
        /// they are stored back into.
        /// </summary>
        private int terazAktywnyWierszWNazwach = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates rows numbered 1 to 8 with empty names, and one unchecked row per permission
        /// name.
        /// </summary>
        public rodzajeKierowcow()
        {
            InitializeComponent();
            for (int i = 0; i < ILOSCRODZAJOW; i++)
                nazwyRodzajow.Rows.Add(i + 1, "");
            for (int i = 0; i < nazwyUprawnien.Length; i++)
                daneUprawnien.Rows.Add(nazwyUprawnien[i], false);
        }

        /// <summary>
        /// Reads categories 1 to 8 into the arrays and name cells. On the first failure it returns
        /// false, with the earlier categories already replaced; komunikat only controls the message
        /// boxes, so Load can read silently.
        /// </summary>
        private bool odczyt(bool komunikat)
        {
            for (int i = 1; i <= ILOSCRODZAJOW; i++)
            {
                string nazwa="", uprawnienia="", maxRabat="";
                if (!comm.odczytRodzaju(i, ref nazwa, ref uprawnienia, ref maxRabat))
                {
                    if (komunikat)
                        blad("Błąd odczytu rodzaju "+ i + ":\n" + comm.bladPolaczenia);
                    return false;
                }
                nazwyRodzajow[1, i - 1].Value = nazwa;
                uprawnieniaRodzajow[i - 1] = uprawnienia;
                this.maxRabaty[i - 1] = maxRabat;
            }
            if (komunikat)
                info("Dane rodzajów zostały poprawnie odczytane");
            // Refreshes the right-hand controls for the selected row from the freshly read data.
            wpiszDane(nazwyRodzajow.CurrentCell.RowIndex);
            return true;
        }

        private void wpiszDane(int numerRodzaju)
        {
            try
            {
                wpisuje = true;
                // -1 (the header row) or any index outside 0..7 loads nothing; the finally still
                // clears wpisuje.
                if ((numerRodzaju < 0) || (numerRodzaju >= ILOSCRODZAJOW))
                    return;
                // Nothing is loaded for a category that was neither read nor edited yet.
                if (maxRabaty[numerRodzaju] == null)
                    return;
                nMaxRabat.Value = Decimal.Parse(maxRabaty[numerRodzaju]);
                string[] pozycje = uprawnieniaRodzajow[numerRodzaju].Split(comm.RS);
                foreach (string pozycja in pozycje)
                {
                    // Each item is a code followed by a flag, e.g. "!1" checks row 1 and "Z0"
                    // unchecks row 26. Unknown codes are skipped, and permissions missing from the
                    // string keep their previous checkbox state.
                    bool zaznaczone = (pozycja[1] == '1') ? true : false;
                    switch (pozycja[0])
                    {
                        case ' ': daneUprawnien[1, 0].Value = zaznaczone; break;
                        case '!': daneUprawnien[1, 1].Value = zaznaczone; break;
                        case '"': daneUprawnien[1, 2].Value = zaznaczone; break;
                        case '#': daneUprawnien[1, 3].Value = zaznaczone; break;
                        case '$': daneUprawnien[1, 4].Value = zaznaczone; break;
                        case '0': daneUprawnien[1, 5].Value = zaznaczone; break;
                        case '1': daneUprawnien[1, 6].Value = zaznaczone; break;
                        case '2': daneUprawnien[1, 7].Value = zaznaczone; break;
                        case '3': daneUprawnien[1, 8].Value = zaznaczone; break;
                        case ':': daneUprawnien[1, 9].Value = zaznaczone; break;
                        case ';': daneUprawnien[1, 10].Value = zaznaczone; break;
                        case 'F': daneUprawnien[1, 11].Value = zaznaczone; break;
                        case 'I': daneUprawnien[1, 12].Value = zaznaczone; break;
                        case 'J': daneUprawnien[1, 13].Value = zaznaczone; break;
                        case 'K': daneUprawnien[1, 14].Value = zaznaczone; break;
                        case 'N': daneUprawnien[1, 15].Value = zaznaczone; break;
                        case 'O': daneUprawnien[1, 16].Value = zaznaczone; break;
                        case 'P': daneUprawnien[1, 17].Value = zaznaczone; break;
                        case 'R': daneUprawnien[1, 18].Value = zaznaczone; break;
                        case 'S': daneUprawnien[1, 19].Value = zaznaczone; break;
                        case 'T': daneUprawnien[1, 20].Value = zaznaczone; break;
                        case 'U': daneUprawnien[1, 21].Value = zaznaczone; break;
                        case 'V': daneUprawnien[1, 22].Value = zaznaczone; break;
                        case 'W': daneUprawnien[1, 23].Value = zaznaczone; break;
                        case 'X': daneUprawnien[1, 24].Value = zaznaczone; break;
                        case 'Y': daneUprawnien[1, 25].Value = zaznaczone; break;
                        case 'Z': daneUprawnien[1, 26].Value = zaznaczone; break;
                    }
                }
            }
            finally
            {
                wpisuje = false;
            }
        }

        private void bOdczyt_Click(object sender, EventArgs e)
        {
            odczyt(true);
        }

        /// <summary>
        /// Encodes the checkboxes in row order as a code plus "1"/"0", joined by \x1E. For example,
        /// row 0 checked and row 1 unchecked start " 1\x1E!0". The codes must match wpiszDane's
        /// switch for the string to load back.
        /// </summary>
        private string dajUprawnienia()
        {
            return " " + getBoolValue(daneUprawnien[1,0].Value) + "\x1E!" + getBoolValue(daneUprawnien[1, 1].Value) + "\x1E\"" + getBoolValue(daneUprawnien[1, 2].Value) +
                            "\x1E#" + getBoolValue(daneUprawnien[1, 3].Value) + "\x1E$" + getBoolValue(daneUprawnien[1, 4].Value) + "\u001E0" + getBoolValue(daneUprawnien[1, 5].Value) +
                            "\u001E1"  + getBoolValue(daneUprawnien[1, 6].Value)+ "\u001E2" + getBoolValue(daneUprawnien[1, 7].Value) + "\u001E3" + getBoolValue(daneUprawnien[1, 8].Value) + 
                            "\x1E:" + getBoolValue(daneUprawnien[1, 9].Value) + "\x1E;" + getBoolValue(daneUprawnien[1, 10].Value) + "\u001EF" + getBoolValue(daneUprawnien[1, 11].Value) +
                            "\x1EI" + getBoolValue(daneUprawnien[1, 12].Value) + "\x1EJ" + getBoolValue(daneUprawnien[1, 13].Value) + "\x1EK" + getBoolValue(daneUprawnien[1, 14].Value) +
                            "\x1EN" + getBoolValue(daneUprawnien[1, 15].Value) + "\x1EO" + getBoolValue(daneUprawnien[1, 16].Value) + "\x1EP" + getBoolValue(daneUprawnien[1, 17].Value) +
                            "\x1ER" + getBoolValue(daneUprawnien[1, 18].Value) + "\x1ES" + getBoolValue(daneUprawnien[1, 19].Value) + "\x1ET" + getBoolValue(daneUprawnien[1, 20].Value) +
                            "\x1EU" + getBoolValue(daneUprawnien[1, 21].Value) + "\x1EV" + getBoolValue(daneUprawnien[1, 22].Value) + "\x1EW" + getBoolValue(daneUprawnien[1, 23].Value) +
                            "\x1EX" + getBoolValue(daneUprawnien[1, 24].Value) + "\x1EY" + getBoolValue(daneUprawnien[1, 25].Value) + "\x1EZ" + getBoolValue(daneUprawnien[1, 26].Value);
        }

        private void bZapis_Click(object sender, EventArgs e)
        {
            // Stores the visible edits first; otherwise the selected category would be sent with
            // its last stored settings. Categories are then written 1 to 8, and a failure stops
            // with an error after the earlier ones have already been written.
            wpiszZmianeUstawien();
            for (int i = 1; i <= ILOSCRODZAJOW; i++)
            {
                string nazwa=nazwyRodzajow[1,i-1].Value.ToString();
                if (!comm.zapisRodzaju(i, nazwa, uprawnieniaRodzajow[i-1],maxRabaty[i-1]))
                {
                    blad("Błąd zapisu rodzaju " + i + ":\n" + comm.bladPolaczenia);
                    return;
                }
            }
            info("Dane o rodzajach zostały zapisane prawidłowo");

        }

        /// <summary>
        /// Convert.ToBoolean treats null as false, so a checkbox cell with no value encodes as "0".
        /// </summary>
        private string getBoolValue(object b)
        {
            return (Convert.ToBoolean(b)) ? "1" : "0";
        }

        public void blad(string s)
        {
            MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error); 
        }
        public void info(string s)
        {
            MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information); 
        }

        /// <summary>
        /// Reads without messages, then selects the first name cell so that CellEnter loads row 0.
        /// Owner must be a tetasw form, or the cast throws.
        /// </summary>
        private void rodzajeKierowcow_Load(object sender, EventArgs e)
        {
            odczyt(false);
            nazwyRodzajow.CurrentCell = nazwyRodzajow[1, 0];
            ((tetasw)Owner).lInfo.Text = "";
        }

        private void nazwyRodzajow_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicking the number button clears that category's name; the header row (-1) has none.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
                nazwyRodzajow[1,e.RowIndex].Value = "";
        }

        /// <summary>
        /// Order matters: the store uses the old active row before wpiszDane loads the entered one.
        /// Moving between columns of the same row stores and then reloads that row.
        /// </summary>
        private void nazwyRodzajow_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            wpiszZmianeUstawien();
            wpiszDane(e.RowIndex);
        }
        /// <summary>
        /// Stores under terazAktywnyWierszWNazwach rather than CurrentCell, because the cell has
        /// already moved when CellEnter fires. Only after the store is the new row recorded as
        /// active.
        /// </summary>
        private void wpiszZmianeUstawien()
        {
            if (!wpisuje)
            {
                uprawnieniaRodzajow[terazAktywnyWierszWNazwach] = dajUprawnienia();
                maxRabaty[terazAktywnyWierszWNazwach] = nMaxRabat.Value.ToString();
                terazAktywnyWierszWNazwach = nazwyRodzajow.CurrentCell.RowIndex;
            }
        }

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
            this.nazwyRodzajow = new System.Windows.Forms.DataGridView();
            this.Column2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.daneUprawnien = new System.Windows.Forms.DataGridView();
            this.kolumnaNazwa = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kolumnaAktywne = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.bOdczyt = new System.Windows.Forms.Button();
            this.bZapis = new System.Windows.Forms.Button();
            this.bZamknij = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.nMaxRabat = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nazwyRodzajow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.daneUprawnien)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMaxRabat)).BeginInit();
            this.SuspendLayout();
            // 
            // nazwyRodzajow
            // 
            this.nazwyRodzajow.AllowUserToAddRows = false;
            this.nazwyRodzajow.AllowUserToDeleteRows = false;
            this.nazwyRodzajow.AllowUserToResizeColumns = false;
            this.nazwyRodzajow.AllowUserToResizeRows = false;
            this.nazwyRodzajow.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.nazwyRodzajow.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column2,
            this.Column1});
            this.nazwyRodzajow.Location = new System.Drawing.Point(-1, 0);
            this.nazwyRodzajow.MultiSelect = false;
            this.nazwyRodzajow.Name = "nazwyRodzajow";
            this.nazwyRodzajow.RowHeadersVisible = false;
            this.nazwyRodzajow.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.nazwyRodzajow.ShowEditingIcon = false;
            this.nazwyRodzajow.Size = new System.Drawing.Size(229, 218);
            this.nazwyRodzajow.TabIndex = 0;
            this.nazwyRodzajow.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.nazwyRodzajow_CellClick);
            this.nazwyRodzajow.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.nazwyRodzajow_CellEnter);
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.FillWeight = 20F;
            this.Column2.HeaderText = "Numer";
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.FillWeight = 80F;
            this.Column1.HeaderText = "Nazwa";
            this.Column1.MaxInputLength = 19;
            this.Column1.Name = "Column1";
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // daneUprawnien
            // 
            this.daneUprawnien.AllowUserToAddRows = false;
            this.daneUprawnien.AllowUserToDeleteRows = false;
            this.daneUprawnien.AllowUserToResizeColumns = false;
            this.daneUprawnien.AllowUserToResizeRows = false;
            this.daneUprawnien.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.daneUprawnien.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.kolumnaNazwa,
            this.kolumnaAktywne});
            this.daneUprawnien.Location = new System.Drawing.Point(253, 0);
            this.daneUprawnien.MultiSelect = false;
            this.daneUprawnien.Name = "daneUprawnien";
            this.daneUprawnien.RowHeadersVisible = false;
            this.daneUprawnien.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.daneUprawnien.ShowEditingIcon = false;
            this.daneUprawnien.Size = new System.Drawing.Size(362, 218);
            this.daneUprawnien.TabIndex = 1;
            // 
            // kolumnaNazwa
            // 
            this.kolumnaNazwa.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.kolumnaNazwa.FillWeight = 85F;
            this.kolumnaNazwa.HeaderText = "Nazwa";
            this.kolumnaNazwa.Name = "kolumnaNazwa";
            this.kolumnaNazwa.ReadOnly = true;
            this.kolumnaNazwa.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.kolumnaNazwa.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // kolumnaAktywne
            // 
            this.kolumnaAktywne.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.kolumnaAktywne.FillWeight = 15F;
            this.kolumnaAktywne.HeaderText = "Aktywne";
            this.kolumnaAktywne.Name = "kolumnaAktywne";
            this.kolumnaAktywne.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // bOdczyt
            // 
            this.bOdczyt.Location = new System.Drawing.Point(43, 244);
            this.bOdczyt.Name = "bOdczyt";
            this.bOdczyt.Size = new System.Drawing.Size(107, 23);
            this.bOdczyt.TabIndex = 2;
            this.bOdczyt.Text = "&Odczyt z kasy";
            this.bOdczyt.UseVisualStyleBackColor = true;
            this.bOdczyt.Click += new System.EventHandler(this.bOdczyt_Click);
            // 
            // bZapis
            // 
            this.bZapis.Location = new System.Drawing.Point(43, 277);
            this.bZapis.Name = "bZapis";
            this.bZapis.Size = new System.Drawing.Size(107, 23);
            this.bZapis.TabIndex = 3;
            this.bZapis.Text = "&Zapis do kasy";
            this.bZapis.UseVisualStyleBackColor = true;
            this.bZapis.Click += new System.EventHandler(this.bZapis_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bZamknij.Location = new System.Drawing.Point(488, 277);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new System.Drawing.Size(75, 23);
            this.bZamknij.TabIndex = 4;
            this.bZamknij.Text = "Z&amknij";
            this.bZamknij.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(281, 238);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Maksymalny rabat";
            // 
            // nMaxRabat
            // 
            this.nMaxRabat.Location = new System.Drawing.Point(379, 236);
            this.nMaxRabat.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nMaxRabat.Name = "nMaxRabat";
            this.nMaxRabat.Size = new System.Drawing.Size(51, 20);
            this.nMaxRabat.TabIndex = 2;
            // 
            // rodzajeKierowcow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.bZamknij;
            this.ClientSize = new System.Drawing.Size(619, 312);
            this.ControlBox = false;
            this.Controls.Add(this.nMaxRabat);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bZamknij);
            this.Controls.Add(this.bZapis);
            this.Controls.Add(this.bOdczyt);
            this.Controls.Add(this.daneUprawnien);
            this.Controls.Add(this.nazwyRodzajow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "rodzajeKierowcow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rodzaje kierowców";
            this.Load += new System.EventHandler(this.rodzajeKierowcow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nazwyRodzajow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.daneUprawnien)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMaxRabat)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
