/*
 * Shows a dialog where up to eight VAT rates (A to G and R) are entered, along with the letter
 * that R maps to. Each rate is checked and then packed into a byte array. The constructor fills
 * the fields from integer rates held in hundredths of a percent; 16384 means exempt and any value
 * from 32768 up means unused. Key handlers filter what can be typed, and each checkbox greys out
 * its field. pZapisz_Click parses every field, checks its range, writes the results to the public
 * fields sA..sR, numerR and dane, and closes the form. Cancelling instead leaves stawkaR empty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace TorbeRa
{
	/// <summary>
	/// Ustalenie i sprawdzenie stawek podatku VAT.
	/// </summary>
	public class stawkiPodatku : System.Windows.Forms.Form
	{
		/// <summary>
		/// Marks an exempt rate. It lies above every percentage that sprawdzStawke accepts (at most
		/// 9999), so it cannot clash with a real rate.
		/// </summary>
		public const int stawkaZwolniona = 16384;
		/// <summary>
		/// Marks an unused rate. The constructor and txt treat any value at or above this one as
		/// undefined.
		/// </summary>
		public const int stawkaNiezdefiniowna = 32768;
		private tetasw owner;
		private const string zwolniona="Zwolniona";
		
		/// <summary>
		/// Parallel arrays indexed 0..7 for A..G and then R. stawka_CheckedChanged and
		/// pZapisz_Click depend on the same index pairing each text box with its checkbox.
		/// </summary>
		private System.Windows.Forms.TextBox[] stawkiVAT;
		private System.Windows.Forms.CheckBox[] zaznaczenia;
		private Color nieaktywna;
		
		/// <summary>
		/// Set only by a successful pZapisz_Click, in hundredths of a percent; for example "23,00"
		/// becomes 2300.
		/// </summary>
		public int sA,sB,sC,sD,sE,sF,sG,sR; //stawki VAT do ustalenia
		/// <summary>
		/// One-based position of the letter chosen in cStawki, so A=1 through G=7.
		/// </summary>
		public int numerR; 			//numer stawki dla kwoty rozliczenia
		/// <summary>
		/// Thirty bytes, of which only indexes 2..18 are written here; the rest stay zero.
		/// </summary>
		public byte[] dane;				//tablica przekazywana do funkcji przesylajacej dane do kasy 
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox cStawki;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox wStA;
		private System.Windows.Forms.TextBox wStB;
		private System.Windows.Forms.TextBox wStC;
		private System.Windows.Forms.TextBox wStD;
		private System.Windows.Forms.TextBox wStE;
		private System.Windows.Forms.TextBox wStF;
		private System.Windows.Forms.TextBox wStG;
		private System.Windows.Forms.TextBox wStR;
		private System.Windows.Forms.CheckBox stAn;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.CheckBox stBn;
		private System.Windows.Forms.CheckBox stCn;
		private System.Windows.Forms.CheckBox stDn;
		private System.Windows.Forms.CheckBox stEn;
		private System.Windows.Forms.CheckBox stFn;
		private System.Windows.Forms.CheckBox stGn;
		private System.Windows.Forms.CheckBox stRn;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button pAnuluj;
		private System.Windows.Forms.Button pZapisz;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Button button1;
		
		/// <summary>
		/// Runs the main constructor first, then sets the flag that stawkiPodatku_Shown reads to
		/// relabel the save button.
		/// </summary>
		public stawkiPodatku(tetasw o, int stA, int stB, int stC, int stD, 
		                     int stE, int stF, int stG, int stR, byte nrstR, 
		                     bool fiskalizacja)
		         :this(o, stA, stB, stC, stD, stE, stF, stG, stR,nrstR)
		{
			this.fiskalizacja=true;
		}
		
		bool fiskalizacja=false;  // ustawia opis przycisku zatwierdzającego na "Kontynuuj fiskalizację"
		
		/// <summary>
		/// Set by KeyDown through czyCyfra, then read and reset by the KeyPress that follows for
		/// the same key.
		/// </summary>
		bool cyfra=false;						// cyfra jest wpisywana
		/// <summary>
		/// Holds the letter chosen for R after a save. It is left empty on cancel and when a rate
		/// is rejected as too large.
		/// </summary>
		public string stawkaR="";				// R dla stawki ryczałtowej
		private System.ComponentModel.IContainer components = null;
		
		public stawkiPodatku(tetasw o, int stA, int stB, int stC, int stD, 
		                     int stE, int stF, int stG, int stR, byte nrstR)
		{
			// Must run first, because the controls used below are created there.
			InitializeComponent();
			dane=new byte[30];
			
			owner=o;
			wStA.Focus();
			wStA.Update();
			stawkiVAT=new TextBox[8];
			zaznaczenia=new CheckBox[8];
			
			stawkiVAT[0]=wStA; 
			stawkiVAT[1]=wStB; 
			stawkiVAT[2]=wStC; 
			stawkiVAT[3]=wStD; 
			stawkiVAT[4]=wStE; 
			stawkiVAT[5]=wStF; 
			stawkiVAT[6]=wStG; 
			stawkiVAT[7]=wStR;
			
			// The arrays are filled before any checkbox is changed below. Ticking one raises
			// stawka_CheckedChanged, which looks the sender up in these arrays.
			zaznaczenia[0]=stAn;
			zaznaczenia[1]=stBn;
			zaznaczenia[2]=stCn;
			zaznaczenia[3]=stDn;
			zaznaczenia[4]=stEn;
			zaznaczenia[5]=stFn;
			zaznaczenia[6]=stGn;
			zaznaczenia[7]=stRn;
			
			nieaktywna=Color.LightGray;
			// When every incoming rate is unused, a default set is loaded: A 23, B 8, C 5, R 4, G
			// exempt, D to F unused, and D as the letter for R.
			if(stA>=stawkaNiezdefiniowna && stB>=stawkaNiezdefiniowna &&
			   stC>=stawkaNiezdefiniowna && stD>=stawkaNiezdefiniowna &&
			   stE>=stawkaNiezdefiniowna && stF>=stawkaNiezdefiniowna &&
			   stG>=stawkaNiezdefiniowna && stR>=stawkaNiezdefiniowna )
			{
				wStA.Text="23,00";
				wStB.Text="8,00"; // dla kasy MELVIRIA
				wStC.Text="5,00";
				wStR.Text="4,00";
				
				wStD.Enabled=false;
					stDn.Checked=true;
				wStE.Enabled=false;
					stEn.Checked=true;
				wStF.Enabled=false;
					stFn.Checked=true;
				wStG.Text=zwolniona;
					stGn.Enabled=true;
					stGn.Checked=false;
				wStR.Enabled=true;
					stRn.Checked=false;
				cStawki.Text="D";
			}
			else
			{
				// Otherwise each rate below the unused marker is shown through txt and its field
				// enabled. A rate at or above the marker gets a disabled field and a ticked
				// checkbox.
				if(stA<stawkaNiezdefiniowna)
				{
					wStA.Enabled=true;
					wStA.Text=txt(stA);  
					stAn.Checked=false;
				}
				else
				{
					wStA.Enabled=false; 
					stAn.Checked=true; 
				}	
				
				if(stB<stawkaNiezdefiniowna)
				{
					wStB.Enabled=true;
					wStB.Text=txt(stB);  
					stBn.Checked=false;
				}
				else
				{
					wStB.Enabled=false; 
					stBn.Checked=true; 
				}	
				
				if(stC<stawkaNiezdefiniowna)
				{
					wStC.Enabled=true;
					wStC.Text=txt(stC);  
					stCn.Checked=false;
				}
				else
				{
					wStC.Enabled=false;
					stCn.Checked=true; 
				}	
				
				if(stD<stawkaNiezdefiniowna)
				{
					wStD.Enabled=true;
					wStD.Text=txt(stD);  
					stDn.Checked=false;
				}
				else
				{
					wStD.Enabled=false; 
					stDn.Checked=true; 
				}	
				
				if(stE<stawkaNiezdefiniowna)
				{
					wStE.Enabled=true;
					wStE.Text=txt(stE);  
					stEn.Checked=false;
				}
				else
				{
					wStE.Enabled=false; 
					stEn.Checked=true; 
				}	
				
				if(stF<stawkaNiezdefiniowna)
				{
					wStF.Enabled=true;
					wStF.Text=txt(stF);  
					stFn.Checked=false;
				}
				else
				{
					wStF.Enabled=false; 
					stFn.Checked=true; 
				}	
				
				if(stG<stawkaNiezdefiniowna)
				{
					wStG.Enabled=true;
					wStG.Text=txt(stG);  
					stGn.Checked=false;
				}
				else
				{
					wStG.Enabled=false;
					stGn.Checked=true; 
				}	
				
				if(stR>=stawkaNiezdefiniowna)
				{
					wStR.Enabled=false; 
					stRn.Checked=true;
			
					// An nrstR outside 1..7 falls back to index 1, which is "B". For example,
					// nrstR=3 selects index 2, which is "C".
					if(nrstR<1 || nrstR>7) cStawki.SelectedIndex=1;
					else cStawki.SelectedIndex=nrstR-1;
				}
				else
				{
					wStR.Enabled=true; 
					stRn.Checked=false;
					wStR.Text=txt(stR); 
				
					if(nrstR<1 || nrstR>7) cStawki.SelectedIndex=1;
					else cStawki.SelectedIndex=nrstR-1;
					// An exempt R has no letter to choose, so the list is locked.
					if(stR==stawkaZwolniona) cStawki.Enabled=false;
				}
			}
		}
		
		/**
		 * Sprawdza czy znak jest cyfra lub inny niedozwolony
		 * @sender obiekt wysylajacy zapytanie
		 * @znak kod klawisza
		 */
		private void czyCyfra(object sender, Keys znak)
		{
			// Accepts top-row and keypad digits and Backspace. KeyData includes modifier bits, so
			// Shift+1 falls outside both ranges and is rejected.
			cyfra=true;
			if(znak<Keys.D0 || znak>Keys.D9)
				if(znak<Keys.NumPad0 || znak>Keys.NumPad9)
					cyfra=false;
			if(znak==Keys.Back) cyfra=true;
			
			// A decimal or comma key is accepted only while the text has no comma yet, so "8,5"
			// cannot get a second comma.
			if(((TextBox) sender).Text.IndexOf(',') < 0)
				if(znak==Keys.Decimal || znak == Keys.Oemcomma) cyfra=true;
			
			// If the field shows the exempt word, an accepted key or Delete clears it first so the
			// typed digit replaces the word.
			if(znak==Keys.Delete || znak==Keys.Back || cyfra) // znak dozwolony lub kasowanie
			{
				if(((TextBox) sender).Text==zwolniona) 
					((TextBox ) sender).Text="";	
			}			
		}
		
		/// <summary>
		/// Sprawdzenie czy wcisnieto cyfre (dobre do reagowania na Delete)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void wStKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			czyCyfra(sender,e.KeyData);
		}
		
		/// <summary>
		/// Sprawdzenie czy wcisnieto cyfre (dobre do sprawdzania leftarrow i rightarrow)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void wStKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// KeyPress follows KeyDown for the same key, so a character that czyCyfra did not
			// approve is swallowed. Resetting the flag means each later key must be approved
			// again.
			if(!cyfra) e.Handled=true; // znak nieuznany, anuluj obsluge
				cyfra=false;
			// 'z' is swallowed as a character but replaces the whole text with the exempt word. In
			// the R field, this also locks the letter choice, and any other key unlocks it.
			if(e.KeyChar=='z' || e.KeyChar=='Z')
			{
				((TextBox)sender).Text=zwolniona;
				if(sender==wStR) cStawki.Enabled=false;
			}
			else if(sender==wStR) cStawki.Enabled=true;
		}

		/// <summary>
		/// Ustawienie aktualnych stawek VAT
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			// Loads a fixed set: D is 0, E is exempt, F and G are unused, and F is the letter for
			// R. Changing the checkboxes raises stawka_CheckedChanged, which enables or greys each
			// field to match.
			wStA.Text="23,00";
			stAn.Checked=false;
			
			wStB.Text="8,00";
			stBn.Checked=false;
			
			wStC.Text="5,00";
			stCn.Checked=false;
			
			wStD.Text="0,00";
			stDn.Checked=false;
			
			wStE.Text=zwolniona;
			stEn.Checked=false;
			
			wStF.Text="";
			stFn.Checked=true;
			
			wStG.Text="";
			stGn.Checked=true;
			
			wStR.Text="4,00";
			stRn.Checked=false;
			
			cStawki.Text="F";
		}

		/// <summary>
		/// Dezaktywacja/aktywacja pola stawki po zaznaczeniu
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void stawka_CheckedChanged(object sender, System.EventArgs e)
		{
			// Finds the sender's index by reference. A sender not in the array is ignored.
			int n=0;
			for(;n<zaznaczenia.Length;n++)
				if(sender==zaznaczenia[n]) break;
			if(n==zaznaczenia.Length) return;
		
			
			if(zaznaczenia[n].Checked)
			{
				stawkiVAT[n].Enabled=false;
				stawkiVAT[n].BackColor=nieaktywna;
			}
			else
			{
				stawkiVAT[n].Enabled=true;
				stawkiVAT[n].BackColor=Color.White;
			}
			// The letter for R can be chosen only while R is in use.
			if(sender==stRn) cStawki.Enabled=!stRn.Checked;
		}
		
		private void pZapisz_Click(object sender, System.EventArgs e)
		{
			// Saving goes no further when owner.pokazStatus returns false.
			if(!owner.pokazStatus(owner.protokol,true)) return;
			for(int i=0; i<stawkiVAT.Length; i++)
			{
				// Only enabled (unchecked) fields must be filled, with a number or the exempt text;
				// a checked field is sent as stawkaNiezdefiniowna whatever its text.
				if(!zaznaczenia[i].Checked)
					if(stawkiVAT[i].Text=="" || stawkiVAT[i].Text!=zwolniona && !double.TryParse(stawkiVAT[i].Text, out double d))
				{
					// The message depends on whether the field is empty. After the field blinks,
					// the form stays open for correction.
					owner.blad(stawkiVAT[i].Text=="" ? "Brak wpisanej wartości" : "Błędna wartość stawki");
					stawkiVAT[i].Focus();
					blink(stawkiVAT[i],2);
					return;
				}
			}
			
			stawkaR=cStawki.Text;
			// A ticked box gives the unused marker; otherwise wart converts the text. The exempt
			// word gives 10000, which is then replaced by stawkaZwolniona. A typed "100,00" also
			// gives 10000 and ends up the same way.
			sA=stAn.Checked ? stawkaNiezdefiniowna : wart(wStA.Text);
				if(sA==10000) sA=stawkaZwolniona;  // wymóg PTI
			sB=stBn.Checked ? stawkaNiezdefiniowna : wart(wStB.Text);
				if(sB==10000) sB=stawkaZwolniona; 
			sC=stCn.Checked ? stawkaNiezdefiniowna : wart(wStC.Text);
				if(sC==10000) sC=stawkaZwolniona; 
			sD=stDn.Checked ? stawkaNiezdefiniowna : wart(wStD.Text);
				if(sD==10000) sD=stawkaZwolniona; 
			sE=stEn.Checked ? stawkaNiezdefiniowna : wart(wStE.Text);
				if(sE==10000) sE=stawkaZwolniona;
			sF=stFn.Checked ? stawkaNiezdefiniowna : wart(wStF.Text);
				if(sF==10000) sF=stawkaZwolniona;
			sG=stGn.Checked ? stawkaNiezdefiniowna : wart(wStG.Text);
				if(sG==10000) sG=stawkaZwolniona;
			sR=stRn.Checked ? stawkaNiezdefiniowna : wart(wStR.Text);
				if(sR==10000) sR=stawkaZwolniona;
			// The first rate that is too large gets focus. sprawdzStawke has already shown the
			// message, and the form stays open because Close is not reached.
			if(!sprawdzStawke(sA)) 
				wStA.Focus(); 
			else if(!sprawdzStawke(sB)) 
				wStB.Focus();
			else if(!sprawdzStawke(sC)) 
				wStC.Focus();
			else if(!sprawdzStawke(sD)) 
				wStD.Focus();
			else if(!sprawdzStawke(sE)) 
				wStE.Focus();
			else if(!sprawdzStawke(sF)) 
				wStF.Focus();
			else if(!sprawdzStawke(sG)) 
				wStG.Focus();
			else if(!sprawdzStawke(sR)) 
				wStR.Focus();
			else
			{
				// Takes the first character of the chosen letter; for example "D" gives 'D'-'A'+1
				// = 4.
				numerR=stawkaR.ToCharArray()[0]-'A'+1;
				//tablica dla stawek 16 bajtow i stawki R 2 bajty
				dane[2]=(byte) (sA / 256);
				// Each rate takes two bytes, high byte first. For example, 2300 gives 8 and 252
				// (8*256=2048, 2300-2048=252), exempt 16384 gives 64 and 0, and unused 32768 gives
				// 128 and 0.
				dane[3]=(byte) (sA % 256);
				dane[4]=(byte) (sB / 256);
				dane[5]=(byte) (sB % 256);
				dane[6]=(byte) (sC / 256);
				dane[7]=(byte) (sC % 256);
				dane[8]=(byte) (sD / 256);
				dane[9]=(byte) (sD % 256);
				dane[10]=(byte) (sE / 256);
				dane[11]=(byte) (sE % 256);
				dane[12]=(byte) (sF / 256);
				dane[13]=(byte) (sF % 256);
				dane[14]=(byte) (sG / 256);
				dane[15]=(byte) (sG % 256);
				dane[16]=(byte) (sR / 256);
				dane[17]=(byte) (sR % 256);
				dane[18]=(byte) numerR;
				// Close is reached only when every check has passed. The results stay in the
				// public fields for the caller.
				Close();
			}
		}
		
		/**
		 * Zwraca tesktna reprezentacje zadanej stawki
		 * @stawka iczba stawka VAT
		 */
		string txt(int stawka)
		{
			// Undoes wart for display. For example, 2300 becomes 23.0f and is formatted with two
			// decimals in the current culture, such as "23,00".
			if(stawka>=stawkaNiezdefiniowna) return "Niezdefiniowana";
			else if(stawka==stawkaZwolniona) return zwolniona;
			else return string.Format("{0:f}",stawka/100.0f);
		}
		
		private void pAnuluj_Click(object sender, System.EventArgs e)
		{
			// An empty stawkaR marks a cancelled dialog.
			stawkaR="";
			Close();
		}
		
		/**
		 * Konwertuje tekst na wartość liczby
		 * @s tekst zawierający stawkę
		 */
		int wart(string s)
		{
			if(s==zwolniona) return 10000; // 10000 ==> zwolniona od podatku
			else
			{
				// double.Parse follows the current culture, so the comma in "23,00" is read as the
				// decimal separator only under a culture that uses it; text that does not parse
				// is stopped by pZapisz_Click. Rounded, since 100.0 * 8.2 is just below 820.
				return (int) Math.Round(100.0 * double.Parse(s));
			}
		}
		
		/**
		 * Sprawdza czy stawka nie jest większa od 9999 dla kasy typu E,
		 * dla pozostałych - większa od 9983
		 */
		private bool sprawdzStawke(int x)
		{
			// The two markers are not percentages, so they skip the range check.
			if(x==stawkaNiezdefiniowna || x==stawkaZwolniona) return true;
			bool e=false;
			// Limit is 9999 (99,99%) for the E variant and 9983 otherwise; comm.kasaMelviriaE
			// selects which applies.
			if(comm.kasaMelviriaE && x>9999) e=true;
			if(!comm.kasaMelviriaE && x>9983) e=true;
			if(e)
			{
				MessageBox.Show(this,"Zbyt duża wartość stawki","Błąd",
																      MessageBoxButtons.OK,MessageBoxIcon.Error);
				// Emptying stawkaR here leaves the same state as a cancel until a later save
				// succeeds.
				stawkaR="";
				return false;
			}
			else return true;
		}
		
		/**
		 * Miga na czerwono zadanym edytorem (po 200ms)
		 * @t textbox do zrobienia
		 * @ile liczba mignięć
		 */
		private void blink(TextBox t, int ile)
		{
			// Blocks the UI thread for 400 ms per blink, so two blinks take about 0.8 s. Update
			// forces a repaint because no messages are processed during Sleep, and the original
			// colour is restored at the end.
			Color k=t.BackColor;
			while(ile>0)
			{
				t.BackColor=Color.Red;
				t.Update();
				
				Thread.Sleep(200);
				
				t.BackColor=k;
				t.Update();
				
				Thread.Sleep(200);
				ile--;
			}
		}

		/// <summary>
		/// Ew. zmiana opisu przycisku zatwierdzającego
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void stawkiPodatku_Shown(object sender, System.EventArgs e)
		{
			// The label is changed at Shown time, using the flag set by the fiskalizacja
			// constructor.
			if(fiskalizacja) pZapisz.Text="&Kontynuuj fiskalizację";
		}

		/// <summary>
		/// Disposes the designer's component container, which holds the tooltip, before the base
		/// form is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(stawkiPodatku));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.cStawki = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.wStA = new System.Windows.Forms.TextBox();
			this.wStB = new System.Windows.Forms.TextBox();
			this.wStC = new System.Windows.Forms.TextBox();
			this.wStD = new System.Windows.Forms.TextBox();
			this.wStE = new System.Windows.Forms.TextBox();
			this.wStF = new System.Windows.Forms.TextBox();
			this.wStG = new System.Windows.Forms.TextBox();
			this.wStR = new System.Windows.Forms.TextBox();
			this.stAn = new System.Windows.Forms.CheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.stBn = new System.Windows.Forms.CheckBox();
			this.stCn = new System.Windows.Forms.CheckBox();
			this.stDn = new System.Windows.Forms.CheckBox();
			this.stEn = new System.Windows.Forms.CheckBox();
			this.stFn = new System.Windows.Forms.CheckBox();
			this.stGn = new System.Windows.Forms.CheckBox();
			this.stRn = new System.Windows.Forms.CheckBox();
			this.label12 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pAnuluj = new System.Windows.Forms.Button();
			this.pZapisz = new System.Windows.Forms.Button();
			this.label14 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label1.Location = new System.Drawing.Point(161, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(256, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Wprowadź stawki podatku PTU";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(25, 150);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(39, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "PTU A";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(25, 198);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(39, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "PTU B";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(25, 245);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(39, 13);
			this.label4.TabIndex = 3;
			this.label4.Text = "PTU C";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(24, 290);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 13);
			this.label5.TabIndex = 4;
			this.label5.Text = "PTU D";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(270, 150);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(39, 13);
			this.label6.TabIndex = 5;
			this.label6.Text = "PTU E";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(271, 198);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(38, 13);
			this.label7.TabIndex = 6;
			this.label7.Text = "PTU F";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(270, 245);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(40, 13);
			this.label8.TabIndex = 7;
			this.label8.Text = "PTU G";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(271, 284);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(29, 13);
			this.label9.TabIndex = 8;
			this.label9.Text = "PTU";
			// 
			// cStawki
			// 
			this.cStawki.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cStawki.FormattingEnabled = true;
			this.cStawki.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G"});
			this.cStawki.Location = new System.Drawing.Point(309, 280);
			this.cStawki.Name = "cStawki";
			this.cStawki.Size = new System.Drawing.Size(41, 21);
			this.cStawki.TabIndex = 15;
			this.toolTip1.SetToolTip(this.cStawki, "Wybierz R dla stawki ryczałtowej");
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(356, 283);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(15, 13);
			this.label10.TabIndex = 10;
			this.label10.Text = "R";
			// 
			// wStA
			// 
			this.wStA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.wStA.Location = new System.Drawing.Point(89, 147);
			this.wStA.MaxLength = 5;
			this.wStA.Name = "wStA";
			this.wStA.Size = new System.Drawing.Size(79, 22);
			this.wStA.TabIndex = 1;
			this.wStA.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wStKeyDown);
			this.wStA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wStKeyPress);
			// 
			// wStB
			// 
			this.wStB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.wStB.Location = new System.Drawing.Point(89, 191);
			this.wStB.MaxLength = 5;
			this.wStB.Name = "wStB";
			this.wStB.Size = new System.Drawing.Size(79, 22);
			this.wStB.TabIndex = 3;
			this.wStB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wStKeyDown);
			this.wStB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wStKeyPress);
			// 
			// wStC
			// 
			this.wStC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.wStC.Location = new System.Drawing.Point(89, 238);
			this.wStC.MaxLength = 5;
			this.wStC.Name = "wStC";
			this.wStC.Size = new System.Drawing.Size(79, 22);
			this.wStC.TabIndex = 5;
			this.wStC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wStKeyDown);
			this.wStC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wStKeyPress);
			// 
			// wStD
			// 
			this.wStD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.wStD.Location = new System.Drawing.Point(89, 281);
			this.wStD.MaxLength = 5;
			this.wStD.Name = "wStD";
			this.wStD.Size = new System.Drawing.Size(79, 22);
			this.wStD.TabIndex = 7;
			this.wStD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wStKeyDown);
			this.wStD.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wStKeyPress);
			// 
			// wStE
			// 
			this.wStE.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.wStE.Location = new System.Drawing.Point(338, 147);
			this.wStE.MaxLength = 5;
			this.wStE.Name = "wStE";
			this.wStE.Size = new System.Drawing.Size(79, 22);
			this.wStE.TabIndex = 9;
			this.wStE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wStKeyDown);
			this.wStE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wStKeyPress);
			// 
			// wStF
			// 
			this.wStF.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.wStF.Location = new System.Drawing.Point(338, 191);
			this.wStF.MaxLength = 5;
			this.wStF.Name = "wStF";
			this.wStF.Size = new System.Drawing.Size(79, 22);
			this.wStF.TabIndex = 11;
			this.wStF.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wStKeyDown);
			this.wStF.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wStKeyPress);
			// 
			// wStG
			// 
			this.wStG.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.wStG.Location = new System.Drawing.Point(338, 238);
			this.wStG.MaxLength = 5;
			this.wStG.Name = "wStG";
			this.wStG.Size = new System.Drawing.Size(79, 22);
			this.wStG.TabIndex = 13;
			this.wStG.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wStKeyDown);
			this.wStG.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wStKeyPress);
			// 
			// wStR
			// 
			this.wStR.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.wStR.Location = new System.Drawing.Point(377, 280);
			this.wStR.MaxLength = 5;
			this.wStR.Name = "wStR";
			this.wStR.Size = new System.Drawing.Size(79, 22);
			this.wStR.TabIndex = 16;
			this.wStR.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wStKeyDown);
			this.wStR.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wStKeyPress);
			// 
			// stAn
			// 
			this.stAn.AutoSize = true;
			this.stAn.Location = new System.Drawing.Point(184, 150);
			this.stAn.Name = "stAn";
			this.stAn.Size = new System.Drawing.Size(15, 14);
			this.stAn.TabIndex = 2;
			this.stAn.UseVisualStyleBackColor = true;
			this.stAn.CheckedChanged += new System.EventHandler(this.stawka_CheckedChanged);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(164, 116);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(65, 13);
			this.label11.TabIndex = 20;
			this.label11.Text = "Nieużywana";
			// 
			// stBn
			// 
			this.stBn.AutoSize = true;
			this.stBn.Location = new System.Drawing.Point(184, 191);
			this.stBn.Name = "stBn";
			this.stBn.Size = new System.Drawing.Size(15, 14);
			this.stBn.TabIndex = 4;
			this.stBn.UseVisualStyleBackColor = true;
			this.stBn.CheckedChanged += new System.EventHandler(this.stawka_CheckedChanged);
			// 
			// stCn
			// 
			this.stCn.AutoSize = true;
			this.stCn.Location = new System.Drawing.Point(184, 241);
			this.stCn.Name = "stCn";
			this.stCn.Size = new System.Drawing.Size(15, 14);
			this.stCn.TabIndex = 6;
			this.stCn.UseVisualStyleBackColor = true;
			this.stCn.CheckedChanged += new System.EventHandler(this.stawka_CheckedChanged);
			// 
			// stDn
			// 
			this.stDn.AutoSize = true;
			this.stDn.Location = new System.Drawing.Point(184, 288);
			this.stDn.Name = "stDn";
			this.stDn.Size = new System.Drawing.Size(15, 14);
			this.stDn.TabIndex = 8;
			this.stDn.UseVisualStyleBackColor = true;
			this.stDn.CheckedChanged += new System.EventHandler(this.stawka_CheckedChanged);
			// 
			// stEn
			// 
			this.stEn.AutoSize = true;
			this.stEn.Location = new System.Drawing.Point(441, 149);
			this.stEn.Name = "stEn";
			this.stEn.Size = new System.Drawing.Size(15, 14);
			this.stEn.TabIndex = 10;
			this.stEn.UseVisualStyleBackColor = true;
			this.stEn.CheckedChanged += new System.EventHandler(this.stawka_CheckedChanged);
			// 
			// stFn
			// 
			this.stFn.AutoSize = true;
			this.stFn.Location = new System.Drawing.Point(441, 198);
			this.stFn.Name = "stFn";
			this.stFn.Size = new System.Drawing.Size(15, 14);
			this.stFn.TabIndex = 12;
			this.stFn.UseVisualStyleBackColor = true;
			this.stFn.CheckedChanged += new System.EventHandler(this.stawka_CheckedChanged);
			// 
			// stGn
			// 
			this.stGn.AutoSize = true;
			this.stGn.Location = new System.Drawing.Point(441, 244);
			this.stGn.Name = "stGn";
			this.stGn.Size = new System.Drawing.Size(15, 14);
			this.stGn.TabIndex = 14;
			this.stGn.UseVisualStyleBackColor = true;
			this.stGn.CheckedChanged += new System.EventHandler(this.stawka_CheckedChanged);
			// 
			// stRn
			// 
			this.stRn.AutoSize = true;
			this.stRn.Location = new System.Drawing.Point(471, 282);
			this.stRn.Name = "stRn";
			this.stRn.Size = new System.Drawing.Size(15, 14);
			this.stRn.TabIndex = 17;
			this.stRn.UseVisualStyleBackColor = true;
			this.stRn.CheckedChanged += new System.EventHandler(this.stawka_CheckedChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(421, 116);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(65, 13);
			this.label12.TabIndex = 28;
			this.label12.Text = "Nieużywana";
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 5000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.ReshowDelay = 100;
			this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip1.ToolTipTitle = "Informacja";
			// 
			// pAnuluj
			// 
			this.pAnuluj.AutoSize = true;
			this.pAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pAnuluj.Location = new System.Drawing.Point(359, 353);
			this.pAnuluj.Name = "pAnuluj";
			this.pAnuluj.Size = new System.Drawing.Size(75, 23);
			this.pAnuluj.TabIndex = 19;
			this.pAnuluj.Text = "&Anuluj";
			this.pAnuluj.UseVisualStyleBackColor = true;
			this.pAnuluj.Click += new System.EventHandler(this.pAnuluj_Click);
			// 
			// pZapisz
			// 
			this.pZapisz.AutoSize = true;
			this.pZapisz.Location = new System.Drawing.Point(104, 353);
			this.pZapisz.Name = "pZapisz";
			this.pZapisz.Size = new System.Drawing.Size(75, 23);
			this.pZapisz.TabIndex = 18;
			this.pZapisz.Text = "&Zapisz";
			this.pZapisz.UseVisualStyleBackColor = true;
			this.pZapisz.Click += new System.EventHandler(this.pZapisz_Click);
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(214, 86);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(148, 13);
			this.label14.TabIndex = 32;
			this.label14.Text = "Wpisz Z dla stawki zwolnionej";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(204, 390);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(123, 23);
			this.button1.TabIndex = 33;
			this.button1.Text = "&Ustaw aktualne stawki";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.Button1_Click);
			// 
			// stawkiPodatku
			// 
			this.AcceptButton = this.pZapisz;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.CancelButton = this.pAnuluj;
			this.ClientSize = new System.Drawing.Size(574, 438);
			this.ControlBox = false;
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.pZapisz);
			this.Controls.Add(this.pAnuluj);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.stRn);
			this.Controls.Add(this.stGn);
			this.Controls.Add(this.stFn);
			this.Controls.Add(this.stEn);
			this.Controls.Add(this.stDn);
			this.Controls.Add(this.stCn);
			this.Controls.Add(this.stBn);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.stAn);
			this.Controls.Add(this.wStR);
			this.Controls.Add(this.wStG);
			this.Controls.Add(this.wStF);
			this.Controls.Add(this.wStE);
			this.Controls.Add(this.wStD);
			this.Controls.Add(this.wStC);
			this.Controls.Add(this.wStB);
			this.Controls.Add(this.wStA);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.cStawki);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "stawkiPodatku";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Stawki podatku VAT";
			this.Shown += new System.EventHandler(this.stawkiPodatku_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
