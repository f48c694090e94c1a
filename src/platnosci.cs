/*
 * Lets a user view and edit the names of the till's payment methods and pick one default, then
 * read them from or write them to the till through comm. The grid always holds ILOSCPLATNOSCI
 * rows, and row index r stands for payment number r + 1. Row 0 is the fixed cash entry: its name
 * is set here, made read-only and never sent to the till. The cell handlers keep exactly one
 * default box ticked and move the default back to row 0 whenever a default row loses its name.
 * Loading the form triggers a read from the till.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorbeRa
{
    public partial class platnosci : Form
    {
        public const int ILOSCPLATNOSCI = 7;
        public platnosci()
        {
            InitializeComponent();
            for (int i = 1; i <= ILOSCPLATNOSCI; i++)
            {
                // Each row starts as number, empty name, not default.
                danePlatnosci.Rows.Add(new object[] { i, "", false });
            }
            danePlatnosci[1, 0].Value = "GOTÓWKA";
            danePlatnosci[1, 0].ReadOnly = true;
            danePlatnosci[2, 0].Value = true;
        }


        // ***************** ODCZYT DANYCH Z KASY ***************
        private void odczytPlatnosci()
        {
            // Payment 1 is cash and is not read. A failure stops the loop, so rows read before it
            // keep their new names.
            for (int i = 2; i <= ILOSCPLATNOSCI; i++)
            {
                string nazwa = "";
                if (comm.odczytPlatnosci(i, ref nazwa))
                {
                    danePlatnosci[1, i - 1].Value = nazwa;
                }
                else
                {
                    blad("Błąd odczytu:\n" + comm.bladPolaczenia);
                    return;
                }
            }
            // If the default read fails, the default boxes shown before the call are kept.
            int domyslna=1;

            if (comm.odczytDomyslnejPlatnosci(ref domyslna))
            {
                for (int i = 0; i < danePlatnosci.RowCount; i++)
                    danePlatnosci[2, i].Value = false;
                // domyslna is used as a 1-based payment number, so 3 ticks row index 2.
                danePlatnosci[2, domyslna-1].Value = true;
            }
            else
            {
                blad("Błąd odczytu domyślnej płatności:\n" + comm.bladPolaczenia);
             }
        }
        private void bOdczyt_Click(object sender, EventArgs e)
        {
            odczytPlatnosci();
        }

        // ***************** ZAPIS DANYCH DO KASY ***************
        private void bZapis_Click(object sender, EventArgs e)
        {
            int domyslna = 1;
            // Starts at row index 1, so payments 2 to 7 are written and cash is not. If several
            // boxes are ticked, the last one wins, and with none ticked the default stays 1.
            for (int i = 1; i < ILOSCPLATNOSCI; i++)
            {
                if (Convert.ToBoolean(danePlatnosci[2, i].Value))
                    domyslna = i + 1;

                object o = danePlatnosci[1, i].Value;
                // A name that was never edited can be null and is sent as an empty string.
                if (o == null) o = "";

                if (!comm.zapisPlatnosci(i + 1, o.ToString()))
                {
                    blad("Błąd zapisu płatności:\n" + comm.bladPolaczenia);
                    return;
                }
            }

            // The default is written only after all six names have been saved.
            if (!comm.zapisDomyslnejPlatnosci(domyslna))
            {
                blad("Błąd zapisu domyślnej płatności:\n" + comm.bladPolaczenia);
            }
            else info("Dane zostały zapisane prawidłowo");
        }

        private void bZamknij_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void blad(string s)
        {
            MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        public void info(string s)
        {
            MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        private void danePlatnosci_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridViewCell cel = danePlatnosci.CurrentCell;
            // Runs when a default box is clicked. A row with an empty or null name cannot
            // become the default.
            if (cel.ColumnIndex == 2)
            {
                int wiersz = cel.RowIndex;
                object o = danePlatnosci[1, wiersz].Value;
                // A null name unticks the box. An empty name drops the pending change instead, so
                // the box keeps its earlier state.
                if (o != null)
                {
                    if (String.IsNullOrEmpty(o.ToString()))
                    {
                        danePlatnosci.NotifyCurrentCellDirty(false);
                        danePlatnosci.EndEdit();
                        return;
                    }
                }
                else
                {
                    cel.Value = false;
                    danePlatnosci.EndEdit();
                    return;
                }

                // Clearing every box before ticking this one keeps a single default.
                for (int i = 0; i < danePlatnosci.RowCount; i++)
                    danePlatnosci[2, i].Value = false;
                cel.Value = true;
                danePlatnosci.EndEdit();
            }
        }

        private void platnosci_Load(object sender, EventArgs e)
        {
            odczytPlatnosci();
        }

        private void danePlatnosci_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                object o = danePlatnosci[1, e.RowIndex].Value;
                bool pusta=(o==null);
                if (o != null) if (String.IsNullOrEmpty(o.ToString())) pusta = true;
                // When a default row's name is cleared, the default moves back to cash in row 0.
                if (pusta)
                    if (Convert.ToBoolean(danePlatnosci[2, e.RowIndex].Value))
                    {
                        for (int i = 1; i < danePlatnosci.RowCount; i++)
                            danePlatnosci[2, i].Value = false;
                        danePlatnosci[2, 0].Value = true;
                    }
            }
        }

        private void danePlatnosci_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The default column is read-only, so a click on its content is routed here to apply
            // the same single-default rule.
            danePlatnosci_CurrentCellDirtyStateChanged(sender, e);
        }

        private void danePlatnosci_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicking the number button on any row but cash erases that payment. If it was the
            // default, cash becomes the default again; for example, clearing row 3 while it is
            // ticked leaves row 0 ticked.
            if (e.RowIndex > 0 && e.ColumnIndex == 0)
            {
                bool domyslna = Convert.ToBoolean(danePlatnosci[2, e.RowIndex].Value);
                danePlatnosci[1, e.RowIndex].Value = "";
                danePlatnosci[2, e.RowIndex].Value = false;
                if (domyslna)
                    danePlatnosci[2, 0].Value = true;
            }
        }

    }
}
