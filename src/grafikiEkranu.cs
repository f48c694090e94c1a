/*
 * A dialog that manages bitmap files through the comm class. It lists the remote files in a
 * one-column grid, shows a selected remote file or an 8-bit indexed .bmp picked from disk, and can
 * write the current image back through comm or save it to disk. It can also rename or delete the
 * selected remote file. Both read paths fill the shared fields daneBitmapy and nazwaPliku, and
 * both save buttons use them, which is why those buttons start disabled. Load calls
 * comm.zamontujSystem and closing calls comm.odmontujSystem, so every other comm call happens
 * between the two. Transfers run on a worker thread while a modal oknoPostepu is shown.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Imaging;
using System.IO;

namespace TorbeRa
{
    public partial class grafikiEkranu : Form
    {
        /// <summary>
        /// The raw bytes of the current image, exactly as read from comm or from disk. They stay
        /// null until a read succeeds.
        /// </summary>
        private byte[] daneBitmapy=null;
        /// <summary>
        /// The name of the current image. Writing to comm uses it as the target name, and the save
        /// dialog offers it as the default. A disk read stores only the file name, without its
        /// folder.
        /// </summary>
        private string nazwaPliku="";

        public void blad (string s) //Pokazuje okno błędu
        {
            MessageBox.Show (this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        public void info (string s) //Pokazuje okno informacji
        {
            MessageBox.Show (this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// No is the default button, so pressing Enter declines, and callers act only on Yes.
        /// </summary>
        public DialogResult pytanie (string s) //Pokazuje okno pytania
        {
            return MessageBox.Show (this, s, "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
        }

        public grafikiEkranu() //Konstruktor
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing happens without a selection. A successful delete reloads the list, and a failure
        /// shows comm.bladPolaczenia.
        /// </summary>
        private void bUsunPlik_Click(object sender, EventArgs e)
        {
            string nazwa =wybranyPlik();
            if (nazwa == "") return;
            if (pytanie("Na pewno usunąć wybrany plik?")==DialogResult.Yes)
            {
                if (comm.usunPlik (nazwa))
                {
                    info ("Plik został usunięty");
                    pokazListePlikow();
                } else blad ("Błąd usuwania:\n"+ comm.bladPolaczenia);
            }
        }

        /// <summary>
        /// Returns the current grid cell's text, or "" when it is null. When there is no current
        /// cell, the access throws and the catch also returns "". Every caller treats "" as
        /// "nothing selected".
        /// </summary>
        string wybranyPlik()
        {
            string nazwa="";
            
            try
            {
                object o=listaNazw.CurrentCell.Value;
                if (o!=null) nazwa=o.ToString();
            } catch {
                nazwa="";
            }
            return nazwa;
        }

        /// <summary>
        /// Gets the file size first to allocate the buffer, then reads on a worker thread while the
        /// progress dialog is open. The local nazwaPliku hides the field, which is updated only
        /// after the bytes decode as a bitmap.
        /// </summary>
        private void bOdczytZKasy_Click(object sender, EventArgs e)
        {
            string nazwaPliku=wybranyPlik();

            if (nazwaPliku=="") return;
            long d=0;
            byte[] dane=null;
            if (comm.rozmiarPliku(nazwaPliku,ref d,false))
            {
                // The buffer is sized from the length reported by the device; comm.odczytPliku
                // fills it by reference and may replace it. It replaces daneBitmapy only once it
                // holds a valid bitmap.
                dane=new byte[d];
            } else {
                blad ("Błąd:\n"+comm.bladPolaczenia);
                return;
            }
            if (!String.IsNullOrEmpty(nazwaPliku))
            {
                // Cleared before each transfer starts, as it is again before the write in
                // bZapiszDoDkasy_Click.
                comm.opEnd=false;
                using (var progress = new oknoPostepu("odczyt"))
                {
                    bool wynik=false;
                    // The delegate assigns the captured wynik and dane. They are read only after
                    // ShowDialog returns with a result other than Abort.
                    new System.Threading.Thread (delegate() {
                        wynik=comm.odczytPliku(nazwaPliku, ref dane, false);
                    }).Start();
                    // An abort leaves the image, the shared fields and the button states as they
                    // were.
                    if (progress.ShowDialog(this) == DialogResult.Abort) {
                        blad("Odczyt został przerwany");
                        return;
                    }
                
                    if (wynik)
                    {
                        // GDI+ keeps the source file open for the life of a Bitmap built from a
                        // path, so the image is copied from a temporary file of the downloaded
                        // bytes, which is then deleted.
                        string p = System.IO.Path.GetTempFileName();
                        File.WriteAllBytes(p, dane);
                    
                        // Set before decoding, and cleared again in the catch so a failed decode
                        // does not leave the new name on screen.
                        lNazwaPliku.Text = nazwaPliku;
                        try
                        {
                            // The previous image is disposed before it is replaced, so its GDI+
                            // resources are released.
                            if (pictureBox.Image!=null) pictureBox.Image.Dispose();
                            using (Bitmap bmp = new Bitmap(p)) pictureBox.Image = new Bitmap(bmp);
                        } catch {
                            pictureBox.Image=null;
                            lNazwaPliku.Text="";
                            blad ("Pobrany plik nie jest prawidłową bitmapą.");
                            return;
                        } finally { File.Delete(p); }
                        this.nazwaPliku=nazwaPliku;
                        daneBitmapy=dane;
                        info("Plik został odczytany prawidłowo");
                    } else { blad ("Błąd odczytu pliku:\n"+comm.bladPolaczenia); return; }
                }
                // Reached only after a valid bitmap has been read.
                bZapisDoPliku.Enabled=bZapiszDoDkasy.Enabled=true;
            }
        }

        private void bOdczytZPliku_Click(object sender, EventArgs e)
        {
            // Allows one existing .bmp file, starting in the application folder.
            var openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = "Pliki bitmap (*.bmp)|*.bmp";
            openFileDialog.Multiselect = false;
            openFileDialog.InitialDirectory = Application.StartupPath;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Title = "Wybierz plik bitmapy...";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Loaded from the bytes, not the path, so the file is not kept open.
                    Bitmap bmp = new Bitmap (new MemoryStream (File.ReadAllBytes (openFileDialog.FileName)));
                    // Only 8-bit indexed images are accepted. For example, a 24-bit .bmp is
                    // rejected and the previous image stays.
                    if (bmp.PixelFormat!=System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
                    {
                        blad ("Należy wybrać bitmapę 8-bitową (256 kolorów)!");
                        return;
                    }
                    pictureBox.Image = bmp;
                    // The file is read a second time so the exact on-disk bytes, not a re-encoding
                    // of the decoded image, are kept for upload and saving.
                    daneBitmapy=File.ReadAllBytes (openFileDialog.FileName);
                    nazwaPliku=Path.GetFileName (openFileDialog.FileName);
                    lNazwaPliku.Text=nazwaPliku;
                    bZapiszDoDkasy.Enabled=true;
                    bZapisDoPliku.Enabled=true;
                }
                catch (Exception ex)
                {
                    // The full exception text goes to comm.loguj, and only the message is shown to
                    // the user.
                    comm.loguj (ex.ToString());
                    blad (ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends daneBitmapy under nazwaPliku. Both are set by whichever read enabled this button.
        /// On success, the list is reloaded so the new file appears.
        /// </summary>
        private void bZapiszDoDkasy_Click(object sender, EventArgs e)
        {
            comm.opEnd=false;
            using (var progress = new oknoPostepu("zapis"))
            {
                bool wynik=false;
                new System.Threading.Thread (delegate() {
                    wynik=comm.zapisPliku (nazwaPliku,daneBitmapy,false);
                }).Start();
                if (progress.ShowDialog(this) == DialogResult.Abort) {
                    blad("Zapis został przerwany");
                    return;
                }
                
                if (wynik)
                {
                    info ("Plik został zapisany prawidłowo");
                    pokazListePlikow();
                }
                else
                {
                    blad ("Błąd zapisu pliku:\n"+ comm.bladPolaczenia);
                }
                
            }
        }

        /// <summary>
        /// Runs the two comm preparation calls before filling the list, then gives focus to the
        /// button for reading from disk.
        /// </summary>
        private void grafikiEkranu_Load(object sender, EventArgs e)
        {
            comm.zamontujSystem();
            comm.utworzKatalog ("taxi");
            pokazListePlikow();
            bOdczytZPliku.Select();
        }

        /// <summary>
        /// If fetching the names fails, the grid keeps its old rows. Otherwise it is rebuilt,
        /// sorted ascending by name, and its first row is made current so wybranyPlik has a cell.
        /// For example, names "b.bmp" and "a.bmp" end with "a.bmp" selected.
        /// </summary>
        private void pokazListePlikow ()
        {
            var nazwyPlikow = new List <infoOpliku>();
            if (!comm.infooPlikach(ref nazwyPlikow, false)) {
                blad ("Błąd pobierania nazw plików\n"+comm.bladPolaczenia);
                return;
            }
            listaNazw.Rows.Clear();
            foreach (var plik in nazwyPlikow) listaNazw.Rows.Add (new object [] {plik.nazwa});
            listaNazw.Sort(listaNazw.Columns[0], ListSortDirection.Ascending);
            if (listaNazw.RowCount>0) listaNazw.CurrentCell=listaNazw[0,0];
        }

        /// <summary>
        /// Writes daneBitmapy unchanged to the chosen path, after asking before overwriting. Write
        /// errors show their message and skip the success notice.
        /// </summary>
        private void bZapisDoPliku_Click(object sender, EventArgs e)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "bmp";
            saveFileDialog.FileName = nazwaPliku;
            saveFileDialog.Filter = "Pliki bitmap|*.bmp";
            saveFileDialog.InitialDirectory = Application.StartupPath;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Title = "Zapisz plik bitmapy...";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    File.WriteAllBytes (saveFileDialog.FileName,daneBitmapy);
                } catch (Exception ex) {
                    blad (ex.Message);
                    return;
                }
                info ("Plik został zapisany");

            }
        }

        /// <summary>
        /// For example, with "logo.bmp" selected the dialog shows "logo". Entering "start" calls
        /// comm.zmianaNazwyPliku("logo.bmp", "start.bmp"). A file with any other extension also
        /// ends up as .bmp.
        /// </summary>
        private void bZmienNazwe_Click(object sender, EventArgs e)
        {
            string nazwa=wybranyPlik();
            if (nazwa=="") return;
            // The user edits only the stem, without the extension, and ".bmp" is added back.
            zmianaNazwy z=new zmianaNazwy(Path.GetFileNameWithoutExtension (nazwa));
            if (z.ShowDialog (this)==DialogResult.OK)
            {
                if (comm.zmianaNazwyPliku (nazwa,z.nazwa+".bmp"))
                {
                    info ("Nazwa pliku została zmieniona");
                    pokazListePlikow();
                }
                else blad ("Błąd zmiany:\n"+comm.bladPolaczenia);
            }
        }

        /// <summary>
        /// Runs on every close, including the Zamknij button, which is the form's CancelButton.
        /// </summary>
        private void grafikiEkranu_FormClosing(object sender, FormClosingEventArgs e)
        {
            comm.odmontujSystem();
        }

    }
}
