using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DBFramework;
using LanviTix;

namespace TimeTracker
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        //Shortcuts für Bezeichner bei Prüfernamen in einer der list-Boxes, Parameter:  Sender= von welcher Liste kommt der Aufruf, e=was wurde eingegeben
        private void tbNpVorname_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Set before anything else, so later handlers can compare against the control that
            // last had a key released.
            lastSender = (System.Object)sender; //zum Vergleichen günstig: Wird immer, vor anderen Funktionen als erstes ausgeführt
            // Default list box that is never shown. Senders outside gbNewPrfl then work on this
            // empty box instead of lbPrf.
            System.Windows.Forms.ListBox listBox = new System.Windows.Forms.ListBox();
            global::LanviTix.Pruefer pruefer;  //einzelner Pruefer

            //Feststellen, wo der letzte KeyUp-Event war

            //Ist Sender vom Type Textbox?
            System.Windows.Forms.TextBox testBox = new System.Windows.Forms.TextBox();
            // A fresh GroupBox never equals gbNewPrfl. Any sender that is not a TextBox directly
            // inside a GroupBox therefore skips every gbNewPrfl branch.
            System.Windows.Forms.GroupBox parent = new System.Windows.Forms.GroupBox();
            // Exact type comparison, so a control derived from TextBox does not count as a TextBox
            // here.
            if (((Object)sender).GetType().Equals(testBox.GetType()))
            {
                testBox = (System.Windows.Forms.TextBox)sender;
                //sender ist Instanz von Textbox, dessen parent ist der Bereich
                if (testBox.Parent.GetType().Equals(parent.GetType()))
                {
                    parent = (GroupBox)testBox.Parent;
                }
            }
            if (parent.Equals(this.gbNewPrfl))
            {
                listBox = lbPrf;
            }

            //Lade alle Namen, die für die Sortierung der Listbox nötig sind
            System.String nachname1 = null, vorname1 = null, kennung1 = null,auswahl; //Speicher für momentanen 
            System.Data.DataTable dt;
            char[] delimiter = new char[] { ',' };                 //Delimiter
            string[] split1 = null;
            auswahl = listBox.GetItemText(listBox.SelectedItem ?? "");
            // Entries are built as "Nachname, Vorname", so "Meier, Anna" yields nachname1 "Meier"
            // and vorname1 "Anna". There is no third part, so kennung1 stays null.
            split1 = auswahl.Split(delimiter);
            int i = 0;
            //Schreibe den momentanen Eintrag in nachname1.. sortiert nach Nachname, Vorname, MitgliedNr
            foreach (String s in split1)
            {
                if (i == 0) nachname1 = s.Trim();
                else if (i == 1) vorname1 = s.Trim();
                else if (i == 2) kennung1 = s.Trim();
                i++;
            }

            /* Wenn Listbox Prüfer-Listbox ist:
             * 
             * Handelt es sich um eine Listbox, so führe in der Liste die Bewegungen aus, den Einfügenationen nach, oder
             * sonst trage die Daten für alle nötigen Textboxen ein.
             */

            //Pfeil hoch
            if ((e.KeyValue == 38) && (listBox.SelectedIndex > 0))
            {
                // The index > 0 guard keeps the selection from going above the first entry.
                listBox.SelectedIndex = listBox.SelectedIndex - 1;
                listBox.Text = listBox.GetItemText(listBox.SelectedItem);
            }
            //Pfeil runter
            else if ((e.KeyValue == 40) && (listBox.Items.Count > (listBox.SelectedIndex + 1)))
            {
                // Stops at the last entry; SelectedIndex + 1 must stay below Items.Count.
                listBox.SelectedIndex = listBox.SelectedIndex + 1;
                listBox.Text = listBox.GetItemText(listBox.SelectedItem);
            }
            //escape Taste
            else if (e.KeyValue == 27)
            {
                {  // close dropdown menu
                    listBox.Visible = false;
                    listBox.Text = "";
                }
            }
            //Return-Taste
            else if (e.KeyValue == 13)
            {
                listBox.Visible = false;
                //Unterschiedliche Aktion je nach Herkunft
                //Prüferanlegen aus Turniermenu
                if (parent.Equals(this.gbNewPrfl))
                {
                    // The lookup uses the trimmed parts of the highlighted entry, not the partly
                    // typed text.
                    pruefer = global::LanviTix.Pruefer.getPrueferByName(dbCon, vorname1, nachname1);
                    if (pruefer != null)
                    {
                        this.tbNpNachname.Text = pruefer.getNachnameAttr().toString();
                        this.tbNpVorname.Text = pruefer.getVornameAttr().toString();
                        this.tbNpStrasse.Text = pruefer.getStrasseAttr().toString();
                        this.tbNpHausnr.Text = pruefer.getHausnrAttr().toString();
                        this.tbNpPlz.Text = pruefer.getPlzAttr().toString();
                        this.tbNpOrt.Text = pruefer.getOrtAttr().toString();
                        this.tbNpTel.Text = pruefer.getTelefonAttr().toString();
                        this.tbNpPrfNr.Text = pruefer.getKennungAttr().toString();
                        this.tbNpEmail.Text = pruefer.getEmailAttr().toString();
                        this.btnNpSave.Text = "Änderung speichern";
                        this.btnNpCancel.Enabled = true;
                        int counter = 0;

                        //Suche in Datagridview Eintrag für Bildlauf
                        if (counter < this.dgvPrfListe.Rows.Count) //mindetens 1 daten
                        {
                            // The count check above guarantees row 0 exists. The loop ends on a
                            // match or after the last row.
                            while (true)
                            {
                                // This must match the "Nachname, Vorname" format of column 0 in
                                // dgvPrfListe. That same format is split again on double-click.
                                System.String nameVgl = this.tbNpNachname.Text + ", " + this.tbNpVorname.Text;//Vergleichsnamen zum Suchen
                                if (this.dgvPrfListe[0, counter].Value.ToString().Equals(nameVgl))
                                {
                                    {//DataGridview entsprechend markieren
                                        this.dgvPrfListe.Rows[counter].Selected = true;
                                        this.dgvPrfListe.CurrentCell = this.dgvPrfListe[0, counter];
                                        break;
                                    }
                                }
                                counter++;  //Zähler hochzählen
                                if (counter >= this.dgvPrfListe.Rows.Count) break;
                            }
                        }
                    }
                }
            }
            else
            {
                //Buchstaben ersten Buchstaben in Großbuchstaen:
                if (testBox.Text.Length == 1)
                {
                    testBox.Text = testBox.Text.ToUpper();
                    // Assigning Text moves the caret to position 0. Putting it back after the
                    // first character lets typing continue.
                    testBox.SelectionStart = 1;
                    testBox.SelectionLength = 0;
                }
                //Prüfer Liste im Turnier
                //initialisiere Parent für Positionierung der Listbox
                if (parent.Equals(this.gbNewPrfl))
                {

                    //neue Prüferliste laden beim Editieren
                    if (sender.Equals(this.tbNpNachname) || sender.Equals(this.tbNpVorname))
                    {
                        // btnNpCancel is enabled only after a judge was loaded. Cutting the name
                        // to fewer than 2 characters discards the loaded record's fields.
                        if ((this.btnNpCancel.Enabled) && (testBox.Text.Length < 2))
                        {
                            clearFields(sender, parent);
                        }
                    }
                    //geladene Daten in den Feldern überschreiben:
                    checkHdFieldsComplete(listBox);
                    //Prüfer mit allen bekannten Vorname-Nachname-Kombinationen laden
                    if (tbNpVorname.Text.Equals("") && tbNpNachname.Text.Equals(""))
                    {
                        // With both name fields empty there is nothing to search, and the list is
                        // hidden below.
                        dt = null;
                    }
                    else
                    {
                        dt = global::LanviTix.Pruefer.getAllPrueferByName(dbCon, tbNpVorname.Text, tbNpNachname.Text);
                    }

                    System.Windows.Forms.TextBox senderBox;
                    System.Data.DataTable lut;
                    lut = dt;
                    listBox.Items.Clear();
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        // This is only reached with parent == gbNewPrfl, which was set only for a
                        // TextBox sender, so the cast holds.
                        senderBox = (System.Windows.Forms.TextBox)sender; //.. in TextBox konvertieren (kann auch die HfNr. sein!)

                        //Lege Listbox unter TextBox für die Darstellung an
                        Point sourceLoc = senderBox.Location;  //Position des Senders
                        int lenght;                 //Länge der Listbox, Hälfte des GroupBoxParent
                        int height;                 //Listbox soll bei x Einträgen x mal Einzeilenhöhe als Höhe haben

                        //Prüferliste laden beim Anlegen neuer Prüfer:
                        if (sender.Equals(this.tbNpVorname) || sender.Equals(this.tbNpNachname))
                        {
                            {
                                foreach (DataRow dr in dt.Rows) //gefundene Datensätz durchlaufen und entstprechend in der Liste darstellen
                                {
                                    listBox.Items.Add(dr["nachname"].ToString() + ", " + dr["vorname"].ToString());
                                }
                                //Marker auf den ersten Eintrag setzen
                                if (listBox.Items.Count > 0) listBox.SelectedIndex = 0;
                            }

                            //Berechnung der Listboxbreite:
                            if (senderBox.Width < 270)
                            {
                                // The list is never narrower than 270 px, even under a narrow name
                                // field.
                                lenght = 270; //mindestens halbe Groupbox breit
                            }
                            else
                            {
                                lenght = senderBox.Width;   //sonst Senderbreite
                            }
                            listBox.Width = lenght;

                            //max. 10 Einträge anzeigen:
                            if ((lut.Rows.Count * 15) > 120)
                            {
                                height = 124;//wenn mehr als 10 Einträge: zeige nur 10 und ein Scrollbar an
                            }
                            else
                            {
                                // Each row is 15 px plus 4 px of border. Five judges give 5*15+4 =
                                // 79. Up to 8 rows fit, since 8*15 = 120 is not above 120. From 9
                                // rows on, the height stays at 124 and the box scrolls.
                                height = ((lut.Rows.Count * 15) + 4);      //Mehr als keine 10 Einträge gefunden
                            }


                            //Position und anzuzeigende Einträge bestimmen
                            Point location = new Point(sourceLoc.X,
                                                        senderBox.Height + sourceLoc.Y);
                            // The offsets come from the text box's Location, so the list sits
                            // directly under it in the parent's coordinates.
                            listBox.Location = location;        //Listbox an Eingabefeld anpassen
                            listBox.Height = height;
                            listBox.Visible = true;
                        }
                    }
                    else
                    {
                        listBox.Visible = false;
                    }
                }
            }
        }

        //Prüfersuchliste einklappen, wenn Focus auf ein andere Textbox gelegt wird/anderes Control Focus bekommt
        private void closeListboxes(object sender, System.EventArgs e)
        {
            //alle Einträge aller ListBoxen löschen
            if (tabControlStamm.SelectedTab.Equals(this.tabStammHf))
            {
                // Only the list box of the tab currently shown is hidden; the others keep their
                // state.
                this.lbHfd.Visible = false;
            }
            if (tabControlStamm.SelectedTab.Equals(this.tabStammHund))
            {
                this.lbHd.Visible = false;
            }
            if (tabControlStamm.SelectedTab.Equals(this.tabStammPrfLtg))
            {
                // lbPrf is hidden only while tabStammPrfLtg is the selected tab.
                this.lbPrf.Visible = false;
            }


            //allen Text markieren, wenn Combobox für Disziplin oder Name-TextBox
            if (sender.GetType().Equals(this.tbNpNachname.GetType()))
            {
                ((System.Windows.Forms.TextBox)sender).SelectAll();
            }
            else if (sender.GetType().Equals(cbWkDisziplin.GetType()))
            {
                ((System.Windows.Forms.ComboBox)sender).SelectAll();
            }

        }

        //DoppleKlick in einen der Datagridviews:
        private void DataGrid_DoubleClick(System.Object sender, System.EventArgs e)
        {
            System.Windows.Forms.DataGridView dataGridView = (System.Windows.Forms.DataGridView)sender;
            if (dataGridView.SelectedRows.Count == 0) return;

            //Hundeführer übernehmen
            if (sender.Equals(this.dgvHfListe))
            {
                //HfdMtglNr
                dataGridView = (System.Windows.Forms.DataGridView)sender;
                // Column 1 of the handler grid holds the member number used for the lookup. This
                // reads the first selected row.
                String hfMtglNrStr = dataGridView.SelectedRows[0].Cells[1].Value.ToString();
                Hundefuehrer hf = global::LanviTix.Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, hfMtglNrStr, false);
                if (hf != null)
                {
                    this.setHfdFields(this.tbHfdMtglNr, this.lbHfd, hf);
                }
                // A loaded handler can be deleted at once. Save stays off and carries the "change"
                // label.
                this.btnHfdDelete.Enabled = true;
                this.btnHfdSave.Enabled = false;
                this.btnHfdSave.Text = "Änderung speichern";
            }
            //Prüfer übernehmen
            else if (sender.Equals(this.dgvPrfListe))
            {
                // Column 0 holds the full name, which serves as the key here.
                String prfNrStr = dataGridView.SelectedRows[0].Cells[0].Value.ToString();     //Komplettname ist for Schlüssel

                //Nachname und Vorname am Komma trennen
                String nachnameStr = prfNrStr.Substring(0, prfNrStr.IndexOf(","));
                // The grid's column 0 holds "Nachname, Vorname", so the first name starts two
                // characters after the comma: "Meier, Anna" gives "Meier" and "Anna". A name
                // without a comma makes IndexOf return -1 and Substring throws.
                String vornameStr = prfNrStr.Substring(prfNrStr.IndexOf(",") + 2);

                Pruefer pruefer = global::LanviTix.Pruefer.getPrueferByName(dbCon, vornameStr, nachnameStr);
                if (pruefer != null)
                {
                    this.tbNpNachname.Text = pruefer.getNachnameAttr().toString();
                    this.tbNpVorname.Text = pruefer.getVornameAttr().toString();
                    this.tbNpStrasse.Text = pruefer.getStrasseAttr().toString();
                    this.tbNpHausnr.Text = pruefer.getHausnrAttr().toString();
                    this.tbNpPlz.Text = pruefer.getPlzAttr().toString();
                    this.tbNpOrt.Text = pruefer.getOrtAttr().toString();
                    this.tbNpTel.Text = pruefer.getTelefonAttr().toString();
                    this.tbNpPrfNr.Text = pruefer.getKennungAttr().toString();
                    this.tbNpEmail.Text = pruefer.getEmailAttr().toString();
                    this.btnNpCancel.Enabled = true;

                    //Button-Text je nach Prgrammverwendung einstellen
                    this.btnNpSave.Text = (this.gbTurnierNeu.Enabled) ? "Änderung speichern" : "Prüfer übernehmen";
                    // Saving directly is allowed only while gbTurnierNeu is disabled. Otherwise
                    // the button just relabels and waits.
                    this.btnNpSave.Enabled = (!this.gbTurnierNeu.Enabled) ? true : false;
                }
            }
            //Hund übernehmen
            else if (sender.Equals(dgvHundeListe))
            {
                // Column 1 of the dog grid is read as the chip number.
                String hdRegNrStr = dataGridView.SelectedRows[0].Cells[1].Value.ToString();     //Chipnummer als Schlüssel
                Hund hund = global::LanviTix.Hund.getHundByChipNr(dbCon, hdRegNrStr);
                if (hund != null)
                {
                    this.tbHdName.Text = hund.getNameAttr().toString();
                    this.tbHdNameZusatz.Text = hund.getZusatzAttr().toString();
                    this.tbHdChipNr.Text = hund.getChipNrAttr().toString();
                    this.tbHdTaetoNr.Text = hund.getTaetoNrAttr().toString();
                    this.tbHdZbNr.Text = hund.getZbNrAttr().toString();
                    this.tbHdLbNr.Text = hund.getLbNrAttr().toString();
                    //Werftag in die GUI:
                    if (Regex.Matches(hund.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null)
                    {
                        // Turns "yyyyMMdd" into "dd.MM.yyyy": "20190315" becomes "15.03.2019". The
                        // last group takes all remaining digits. Replace returns text with no
                        // match unchanged.
                        this.dpHdWurftag.Text = Regex.Replace(hund.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)", @"$3.$2.$1");
                    }
                    else
                    {
                        this.dpHdWurftag.Text = hund.getWurftagAttr().toString();
                    }
                    //Impfdatum setzen
                    if (Regex.Matches(hund.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null)
                    {
                        // Same date reformatting as the birth date.
                        this.dpHdImpfdatum.Text = Regex.Replace(hund.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)", @"$3.$2.$1");
                    }
                    else
                    {
                        this.dpHdImpfdatum.Text = hund.getImpfdatumAttr().toString();
                    }
                    this.tbHdFarbe.Text = hund.getFarbeAttr().toString();
                    this.tbHdTierarzt.Text = hund.getTierarztAttr().toString();
                    this.tbHdRegNr.Text = hund.getRegNrAttr().toString();
                    this.tbHdRasse.Text = hund.getRasseAttr().toString();
                    // MinMax above 0 means Maxi, and 0 or below means Mini, so exactly one of the
                    // two is checked.
                    this.rbHdMaxi.Checked = (hund.getMinMaxAttr().intValue() > 0) ? true : false;
                    this.rbHdMini.Checked = (hund.getMinMaxAttr().intValue() <= 0) ? true : false;
                    // Only "r" and "h" are recognised. Any other value leaves both gender buttons
                    // unchecked.
                    this.rbHdRüde.Checked = (hund.getGeschlechtAttr().toString().Equals("r")) ? true : false;
                    this.rbHdHuendin.Checked = (hund.getGeschlechtAttr().toString().Equals("h")) ? true : false;
                    //Besitzerdaten laden
                    int hundId = hund.getBesitzerIdAttr().intValue();
                    // The owner is looked up by BesitzerId, and its fields are filled only if a
                    // record exists.
                    Hundefuehrer hfd = global::LanviTix.Hundefuehrer.getHundefuehrerById(dbCon, hundId);
                    if (hfd != null)
                    {
                        this.tbHdBesitzerName.Text = hfd.getNachnameAttr().toString();
                        this.tbHdBesitzerVorname.Text = hfd.getVornameAttr().toString();
                        this.tbHdBesitzerMtglNr.Text = hfd.getMitgliedsnrAttr().toString();
                    }
                    //Button-Text einstellen
                    this.btnHdDelete.Enabled = true;
                    // Same button state as after loading a handler.
                    this.btnHdSave.Enabled = false;
                    this.btnHdSave.Text = "Änderung speichern";
                }
            }
        }
    }
}
