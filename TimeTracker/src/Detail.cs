/*
 * Dialog logic for entering a dog handler, a dog, or a judge/examiner, each in its own group box;
 * all three start hidden, so whoever opens the form makes one visible, as btnHdSave_Click does for
 * its child form. KeyUp handlers query the LanviTix list methods on each keystroke and fill a
 * hidden ListBox with matches. They place that list under the typed field and let the arrow keys,
 * Enter and Escape pick from it. Every handler ends in checkFieldsComplete, which enables a
 * panel's save button only when its required fields are filled. Save handlers copy the fields into
 * LanviTix objects and write them with syncMitDB, using a connection that Detail_Shown opens from
 * the static DBPath unless dbCon was assigned first.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.DirectoryServices;
using DBFramework;
using LanviTix;
using System.Drawing.Imaging;

namespace TimeTracker
{
    public partial class Detail : Form
    {
        /// <summary>
        /// Static, so every Detail instance, including the child form opened from btnHdSave_Click,
        /// builds its connection from the same folder; Detail_Shown appends the database file name
        /// to it.
        /// </summary>
        public static String DBPath = "";

        public Detail()
        {
            // A caller may assign dbCon after construction and before showing the form;
            // Detail_Shown opens a new connection only while it is still null.
            this.dbCon = null;
            InitializeComponent();
        }

        private void btnHfdSave_Click(object sender, EventArgs e)
        {
            // Creates a new handler from first name, surname and member number; the remaining
            // fields are set as attributes before a single syncMitDB writes the record.
            Hundefuehrer hf = LanviTix.Hundefuehrer.getNeuenHundefuehrer(dbCon, tbHfdVorname.Text, tbHfdName.Text, tbHfdMtglNr.Text);
            // Reorders a dotted date into year, month, day, so "24.12.2019" becomes "20191224";
            // text that does not match, such as an empty mask, is passed through unchanged by
            // Regex.Replace.
            hf.getGeburtstagAttr().setValue(Regex.Replace(this.mtbHfdGeburtstag.Text.ToString(), @"(\d{2}).(\d{2}).(\d{4})", "$3$2$1"));
            // Keeps only the year group, so "24.12.2019" yields "2019".
            hf.getGeburtsjahrAttr().setValue(Regex.Replace(this.mtbHfdGeburtstag.Text.ToString(), @"(\d{2}).(\d{2}).(\d{4})", "$3"));
            hf.getVereinAttr().setValue(tbHfdVerein.Text);
            hf.getVerbandAttr().setValue(cbHfdVerband.Text);
            hf.getStrasseAttr().setValue(tbHfdAdr.Text);
            hf.getPlzAttr().setValue(tbHfdPlz.Text);
            hf.getOrtAttr().setValue(tbHfdOrt.Text);
            hf.getTelefonAttr().setValue(tbHfdTelefon.Text);
            hf.getEmailAttr().setValue(tbHfdEmail.Text);

            string geschl;
            // Only the two radio buttons exist, so anything not marked male is stored as "w".
            if (this.rbHfdMann.Checked)
                geschl = "m";
            else
                geschl = "w";

            hf.getGeschlechtAttr().setValue(geschl);

            // Entries made here are flagged as both handler and owner, which lets btnHdSave_Click
            // find the record again as a dog owner after the child form closes.
            hf.getIsFuehrerAttr().setValue(1);
            hf.getIsBesitzerAttr().setValue(1);

            hf.syncMitDB(this.dbCon);
            // When this form was opened with ShowDialog from btnHdSave_Click, closing it returns
            // control to that call, which then queries the owner again.
            this.Close();
        }

        private void btnLrSave_Click(object sender, EventArgs e)
        {
            // Creates the judge/examiner record from first and last name; address and contact
            // fields follow, and syncMitDB writes them in one step.
            Pruefer lr = LanviTix.Pruefer.getNeuenPruefer(dbCon, tbLrVorname.Text, tbLrNachname.Text);
            lr.getStrasseAttr().setValue(tbLrAdresse.Text);
            lr.getPlzAttr().setValue(tbLrPlz.Text);
            lr.getOrtAttr().setValue(tbLrOrt.Text);
            lr.getTelefonAttr().setValue(tbLrTelefon.Text);
            lr.getEmailAttr().setValue(tbLrEmail.Text);

            lr.syncMitDB(dbCon);
            this.Close();
        }

        /// <summary>
        /// Autocomplete for the handler panel. It works out which list belongs to the sender, runs
        /// the matching database query for the current text, and then either moves the selection,
        /// closes the list, takes the selection on Enter, or refills and repositions the list for
        /// any other key.
        /// </summary>
        private void tbHfdName_KeyUp(object sender, KeyEventArgs e)
        {
            ListBox ausgBox = null;
            TextBox sendBox;

            // The Verband field is a ComboBox, so it cannot be cast to TextBox; tb stays null for
            // it and the code refers to cbHfdVerband by name instead.
            if (sender.Equals(cbHfdVerband))
                sendBox = null;
            else
                sendBox = (TextBox)sender;

            //Anhand der übergebenen Komponente wird bestimmt, welche ListBox angesprochen
            //werden muss.
            TextBox tb = sendBox;
            // Picks lbHfd as the suggestion list when the sender sits directly in the handler
            // group box; for a sender found nowhere in it, ausgBox stays null.
            foreach (Control c in gbHfDetail.Controls)
            {
                if (c.GetHashCode() == sender.GetHashCode())
                {
                    ausgBox = this.lbHfd;
                    break;
                }
            }

            // The query runs on every key, including the navigation keys, so on Enter dt reflects
            // the text as it stands at that moment.
            DataTable dt = new DataTable();

            if (sender.Equals(this.tbHfdVerein))
                dt = Verein.getVereinsliste(dbCon, tbHfdVerein.Text);
            else if (sender.Equals(this.cbHfdVerband))
                dt = LanviTix.Verband.getVerbandsliste(dbCon, cbHfdVerband.Text);
            else if (sender.Equals(this.cbLrVerband))
                dt = LanviTix.Verband.getVerbandsliste(dbCon, cbHfdVerband.Text);

            //Pfeil-Hoch Taste ausgewählt
            if (e.KeyValue == 38)
            {
                //Definiert die neue ausgewählte Index-Position in der ListBox
                if (ausgBox.SelectedIndex > 0)
                {
                    ausgBox.SelectedIndex = ausgBox.SelectedIndex - 1;
                }
                else
                {
                    // Up from the first entry, or from no selection, wraps to the last entry.
                    ausgBox.SelectedIndex = ausgBox.Items.Count - 1;
                }

                //Setzt den ausgewählten Text in die ListBox
                ausgBox.Text = ausgBox.GetItemText(ausgBox.SelectedItem ?? "");
            }
            else if (e.KeyValue == 40)  //Pfeil-Runter Taste ausgewählt
            {
                //Definiert die neue ausgewählte Index-Position in der ListBox
                if (ausgBox.Items.Count > ausgBox.SelectedIndex + 1)
                {
                    ausgBox.SelectedIndex = ausgBox.SelectedIndex + 1;
                }
                else if (ausgBox.Items.Count > 0)
                {
                    // Down past the last entry wraps to the first; with an empty list the
                    // selection is left alone.
                    ausgBox.SelectedIndex = 0;
                }

                //Setzt den ausgewählten Text in die ListBox
                ausgBox.Text = ausgBox.GetItemText(ausgBox.SelectedItem ?? "");
            }
            //Esc ausgewählt
            else if (e.KeyValue == 27)
            {
                //Versteckt die Liste und setzt deren Text auf Leer
                ausgBox.Visible = false;
                ausgBox.Text = "";
            }
            //Enter ausgewählt
            else if (e.KeyValue == 13)
            {
                // The chosen entry is copied only if the query for the current text still returns
                // rows; otherwise the typed text is kept.
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (sender.Equals(this.tbHfdVerein))
                        tb.Text = ausgBox.GetItemText(ausgBox.SelectedItem ?? "");
                    else if (sender.Equals(this.cbHfdVerband))
                        cbHfdVerband.Text = ausgBox.GetItemText(ausgBox.SelectedItem ?? "");
                }

                if (sender.Equals(this.cbHfdVerband))
                    cbHfdVerband.Focus();
                else
                    tb.Focus();

                //Versteckt die Liste
                ausgBox.Visible = false;
            }
            else //Hier werden nun die Werte in den ListBoxen hinterlegt, welche mit der Eingabe
            {    // im Textfeld Zusammenhängen.
                //Vorher wird aber sichergestellt, dass die ListBox zurückgesetzt wird.
                ausgBox.Items.Clear();

                // Only Verband and Verein have suggestion lists; any other handler field falls
                // through to the branch that hides the list.
                if (sender.Equals(this.cbHfdVerband) && dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ausgBox.Items.Add(dr["verband"].ToString());
                    }

                    // Preselecting the first match lets Enter accept it without pressing an arrow
                    // key first.
                    ausgBox.SelectedIndex = 0;

                    //Nun wird noch die Position der ListBox gesetzt und sichtbar gemacht.
                    Point p = this.cbHfdVerband.Location;

                    ausgBox.Width = cbHfdVerband.Width;

                    // Places the list directly below the combo box, in the same group-box
                    // coordinates.
                    Point newPoint = new Point(p.X, cbHfdVerband.Height + p.Y);
                    ausgBox.Location = newPoint;
                    int newHeight;
                    // Each row is 15 pixels, matching the list's ItemHeight, plus 4 for the
                    // border, capped at eight rows: 3 matches give 49, 20 matches give 124.
                    if (dt.Rows.Count * 15 > 15 * 8)
                        newHeight = 15 * 8 + 4;
                    else
                        newHeight = dt.Rows.Count * 15 + 4;

                    ausgBox.Width = cbHfdVerband.Width;
                    ausgBox.Height = newHeight;
                    ausgBox.Visible = true;
                }
                else if (sender.Equals(this.tbHfdVerein) && dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ausgBox.Items.Add(dr["verein"].ToString());
                    }

                    ausgBox.SelectedIndex = 0;
                
                    Point p = this.tbHfdVerein.Location;
                    Point newPoint = new Point(p.X, tbHfdVerein.Height + p.Y);
                    ausgBox.Location = newPoint;
                    int newHeight;
                    if (dt.Rows.Count * 15 > 15 * 8)
                        newHeight = 15 * 8 + 4;
                    else
                        newHeight = dt.Rows.Count * 15 + 4;

                    ausgBox.Height = newHeight;
                    ausgBox.Width = tbHfdVerein.Width;
                    ausgBox.Visible = true;
                }
                else
                {
                    ausgBox.Visible = false;

                    if (sender.Equals(this.cbHfdVerband))
                        cbHfdVerband.Focus();
                    else
                        tb.Focus();
                }
            }

            // Re-evaluated after every key so the save button follows the typed text.
            checkFieldsComplete(ausgBox);
        }

        /// <summary>
        /// Runs once the form is visible, so fields a caller set after construction are already in
        /// place when the save buttons are checked.
        /// </summary>
        private void Detail_Shown(object sender, EventArgs e)
        {
            //Aufbau des Datenbank-Objektes
            if(dbCon == null)
                dbCon = new DBFramework.DBConnect(DBPath + "\\TimeTracker.sqlite");

            // An empty filter string is passed to load the whole Verband list for both combo
            // boxes.
            DataTable dt = LanviTix.Verband.getVerbandsliste(dbCon, "");
            this.cbHfdVerband.Items.Clear();
            foreach (DataRow dr in dt.Rows)
            { 
                this.cbHfdVerband.Items.Add(dr["verband"].ToString());
                this.cbLrVerband.Items.Add(dr["verband"].ToString());
            }

            // Checking all three panels here enables a save button immediately when a caller
            // prefilled its fields, as btnHdSave_Click does for the owner form.
            this.checkFieldsComplete(this.lbHd);
            this.checkFieldsComplete(this.lbHfd);
            this.checkFieldsComplete(this.lbLr);
        }

        private void dpHfdGeburtstag_ValueChanged(object sender, EventArgs e)
        {
            // The masked box is drawn over the picker, so a date chosen in the picker is shown by
            // copying the picker's short-date text into the mask.
            mtbHfdGeburtstag.Text = dpHfdGeburtstag.Text;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The ListBox passed in only selects which panel to check; each panel has its own rule,
        /// and the result goes straight into that panel's save button.
        /// </summary>
        private void checkFieldsComplete(ListBox lb)
        {
            if(lb.Equals(this.lbHd))
            {
                #region Hund
                // A dog needs a call name, at least one of the four ID numbers, a birth date other
                // than the empty mask "  .  .", a sex, a size class and the owner's full name and
                // member number.
                if (!tbHdName.Text.Equals("") &&
                    (!tbHdChipNr.Text.Equals("") || !tbHdTaetoNr.Text.Equals("") || !tbHdLbNr.Text.Equals("") || !tbHdZbNr.Text.Equals("")) &&
                    !mtbHdWurftag.Text.Equals("  .  .") &&
                    (rbHdRüde.Checked || rbHdHuendin.Checked) &&
                    (rbHdClass1.Checked || rbHdClass2.Checked || rbHdClass3.Checked) &&
                    !tbHdBesitzerName.Text.Equals("") &&
                    !tbHdBesitzerVorname.Text.Equals("") &&
                    !tbHdBesitzerMtglNr.Text.Equals(""))
                {
                    this.btnHdSave.Enabled = true;
                }
                else
                {
                    this.btnHdSave.Enabled = false;
                }
                #endregion
            }
            else if (lb.Equals(this.lbLr))
            {
                #region Leistungsrichter
                bool ok = true;

                // Both names need at least two characters, so "Li" passes and "L" keeps the button
                // disabled.
                if (this.tbLrNachname.Text.Length >= 2)
                    ok = ok;
                else
                    ok = false;

                if (this.tbLrVorname.Text.Length >= 2 && ok == true)
                    ok = true;
                else
                    ok = false;
                
                this.btnLrSave.Enabled = ok;
                #endregion
            }
            else if (lb.Equals(this.lbHfd))
            {
                #region Hundefuehrer
                bool ok = true;

                // Each of the five checks can only clear ok; for example, a Verein of "A" disables
                // saving even if the other four fields are filled.
                if (this.tbHfdName.Text.Length >= 2)
                    ok = ok;
                else
                    ok = false;

                if(this.tbHfdVorname.Text.Length >= 2)
                    ok = ok;
                else
                    ok = false;

                if (this.tbHfdMtglNr.Text.Length >= 2)
                    ok = ok;
                else
                    ok = false;

                if (this.cbHfdVerband.Text.Length >= 2)
                    ok = ok;
                else
                    ok = false;

                if (this.tbHfdVerein.Text.Length >= 2 && ok == true)
                    ok = true;
                else
                    ok = false;

                this.btnHfdSave.Enabled = ok;
                #endregion
            }
        }

        /// <summary>
        /// Autocomplete for the dog panel, sharing lbHd for breed, colour and owner suggestions. On
        /// Enter with an owner field it looks the owner up from the selected entry and offers to
        /// create a new handler when none is found.
        /// </summary>
        private void tbHdName_KeyUp(object sender, KeyEventArgs e)
        {
            String hdFuehrerMtglNr = null, hdFuehrerMtglNr2 = null,ausgewaehlt;
            int i = 0;
            // Owner entries have the form "name first, number" or "number, name first", so part 0
            // is the number in the second layout and part 1 is the number in the first; "Meier
            // Hans, 123" gives "Meier Hans" and "123". With no selection the split yields a single
            // empty part, leaving the second part null.
            foreach (string s in lbHd.GetItemText(lbHd.SelectedItem ?? "").Split(',')) {
                if (i == 0)
                    hdFuehrerMtglNr = s.Trim();
                else if (i == 1)
                    hdFuehrerMtglNr2 = s.Trim();
                else if(i == 2)
                    s.Trim();
                i++;
            }

            TextBox tb;

            ListBox ausgBox = lbHd;
            
            ausgewaehlt = ausgBox.GetItemText(ausgBox.SelectedItem ?? "");

            // Only plain TextBox senders get a focus target; the masked date boxes leave tb null,
            // so the focus calls below are skipped for them.
            if(sender.GetType().Equals(tbHdName.GetType()))
                tb = (TextBox)sender;
            else
                tb = null;

            // Unlike the handler panel, the arrow keys here do not wrap; Up stops at the first
            // entry and Down at the last.
            if (e.KeyValue == 38 && ausgBox.SelectedIndex > 0)
            {
                ausgBox.SelectedIndex = ausgBox.SelectedIndex - 1;
                ausgBox.Text = ausgBox.GetItemText(ausgBox.SelectedItem);
            }
            else if (e.KeyValue == 40 && ausgBox.Items.Count > ausgBox.SelectedIndex + 1)
            {
                ausgBox.SelectedIndex = ausgBox.SelectedIndex + 1;
                ausgBox.Text = ausgBox.GetItemText(ausgBox.SelectedItem);
            }
            else if (e.KeyValue == 27)
            {
                ausgBox.Visible = false;
                ausgBox.Text = "";
            }
            else if (e.KeyValue == 13)
            {
                ausgBox.Visible = false;

                if (sender.Equals(this.tbHdRasse))
                    this.tbHdRasse.Text = ausgewaehlt;
                else if (sender.Equals(this.tbHdFarbe))
                    this.tbHdFarbe.Text = ausgewaehlt;
                else if (sender.Equals(this.tbHdBesitzerVorname) ||
                    sender.Equals(this.tbHdBesitzerName) ||
                    sender.Equals(this.tbHdBesitzerMtglNr))
                {
                    Hundefuehrer besitzerHfd;
                    // An empty first part means nothing was selected, so no database lookup is
                    // made.
                    if (hdFuehrerMtglNr.Equals(""))
                        besitzerHfd = null;
                    else
                        besitzerHfd = LanviTix.Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, hdFuehrerMtglNr, true);

                    Hundefuehrer besitzerHfd2;
                    // An owner found by the first part is used. Otherwise the second part is
                    // looked up when it exists. Only this result fills the owner fields.
                    if (besitzerHfd != null)
                        besitzerHfd2 = besitzerHfd;
                    else if (String.IsNullOrEmpty(hdFuehrerMtglNr2))
                        besitzerHfd2 = null;
                    else
                        besitzerHfd2 = LanviTix.Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, hdFuehrerMtglNr2, true);
                                           
                    if (besitzerHfd2 != null)
                    {
                        this.tbHdBesitzerMtglNr.Text = besitzerHfd2.getMitgliedsnrAttr().toString();
                        this.tbHdBesitzerName.Text = besitzerHfd2.getNachnameAttr().toString();
                        this.tbHdBesitzerVorname.Text = besitzerHfd2.getVornameAttr().toString();
                    }
                    else
                    {
                        string msg = "Wollen Sie einen neuen Hundebesitzer in der Datenbank anlegen?";
                        string ueber = "Hundebesitzer wurde nicht gefunden";

                        // On Yes only the handler panel's surname field is filled, and focus moves
                        // there; no record is created at this point.
                        if (MessageBox.Show(msg, ueber, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            // The surname is copied to the handler form with an initial capital
                            // and the rest in lower case, so "mEIER" becomes "Meier". An empty
                            // owner surname stays empty.
                            this.tbHfdName.Text = this.tbHdBesitzerName.Text.Length > 0 ? this.tbHdBesitzerName.Text.Substring(0, 1).ToUpper() : "";
                            string name;
                            if (tbHdBesitzerName.Text.Length > 1)
                                name = this.tbHdBesitzerName.Text.Substring(1).ToLower();
                            else
                                name = "";

                            this.tbHfdName.Text = this.tbHfdName.Text + name;
                            this.tbHfdName.Focus();
                        }
                    }
                }
                // Picks the first filled ID in the order chip, tattoo, LB, ZB; if all four are
                // empty, the empty ZB text is used.
                String identNr;
                if (!tbHdChipNr.Text.Equals(""))
                    identNr = tbHdChipNr.Text;
                else if (!tbHdTaetoNr.Text.Equals(""))
                    identNr = tbHdTaetoNr.Text;
                else if (!tbHdLbNr.Text.Equals(""))
                    identNr = tbHdLbNr.Text;
                else
                    identNr = tbHdZbNr.Text;

                Hund hd = null;
                if (hd == null)
                    LanviTix.Hund.getHundByIdentNr(dbCon, identNr);

                if (tb != null)
                    tb.Focus();

                ausgBox.Visible = false;
            }
            else
            {
                //Sorgt dafür, dass zu übergebene TextBox mit der passenden
                //Liste der möglichen Auswahl verglichen wird.
                DataTable dt = null;

                if (!sender.Equals(tbHdRasse) &&
                !sender.Equals(tbHdFarbe))
                {
                    // Fields without a suggestion list switch the save button on here, but the
                    // checkFieldsComplete call at the end of the method recomputes it.
                    if (!sender.Equals(tbHdBesitzerName) && 
                        !sender.Equals(tbHdBesitzerVorname) && 
                        !sender.Equals(tbHdBesitzerMtglNr))
                    {
                        btnHdSave.Enabled = true;
                    }
                    else
                    {
                        // All three owner fields act as filters together, so typing in one narrows
                        // the matches of the others.
                        dt = Hundefuehrer.getHundefuehrerListe(dbCon, tbHdBesitzerVorname.Text, tbHdBesitzerName.Text, tbHdBesitzerMtglNr.Text, true);

                        // Clearing the surname also clears first name and member number, so a
                        // partial earlier match does not remain in the form.
                        if (sender.Equals(tbHdBesitzerName) && tbHdBesitzerName.Text.Length < 1)
                        {
                            tbHdBesitzerVorname.Text = "";
                            tbHdBesitzerMtglNr.Text = "";
                        }

                        // The item count is read before the list is cleared below, so it reflects
                        // the suggestions from the previous keystroke.
                        if (sender.Equals(this.tbHdBesitzerMtglNr) && lbHd.Items.Count > 0)
                        {
                            this.tbHdBesitzerVorname.Text = "";
                            this.tbHdBesitzerName.Text = "";
                        }
                    }
                }
                else //Hier wird die Liste der Rasse und Farbe abgefragt und in der ListBox gespeichert
                {
                    if (sender.Equals(tbHdRasse))
                        dt = LanviTix.Rasse.getAllRassen(dbCon, tbHdRasse.Text);
                    else
                        dt = LanviTix.Farbe.getAllFarben(dbCon, tbHdFarbe.Text);
                }

                ausgBox.Items.Clear();
                
                //Aus der Datatable, welche hier gefüllt wurde, müssen die Informationen in
                //die ListBox geschrieben werden.
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The label layout follows the field being typed in, so a member-number
                        // search lists the number first and the split at the top of the method
                        // reads it back from part 0.
                        if (sender.Equals(tbHdRasse))
                            ausgBox.Items.Add(dr["rasse"].ToString());
                        else if (sender.Equals(tbHdFarbe))
                            ausgBox.Items.Add(dr["farbe"].ToString());
                        else if (sender.Equals(tbHdBesitzerName) || sender.Equals(tbHdBesitzerVorname))
                            ausgBox.Items.Add(dr["nachname"].ToString() + " " + dr["vorname"].ToString() + ", " + dr["mitglnr"].ToString());
                        else if(sender.Equals(tbHdBesitzerMtglNr))
                            ausgBox.Items.Add(dr["mitglnr"].ToString() + ", " + dr["nachname"].ToString() + " " + dr["vorname"].ToString());
                    }

                    if (ausgBox.Items.Count > 0)
                        ausgBox.SelectedIndex = 0;
                    
                    //Setzt die Position der ListBox in Relation zur Textbox
                    //Damit die ausschließliche Textmenge präsentiert wird
                    if (!sender.Equals(dpHdImpfdatum) &&
                        !sender.Equals(dpHdWurftag) &&
                        !sender.Equals(dpHdWurftag))
                    {
                        // Only the breed, colour and owner fields fill dt, so this cast is reached
                        // only with TextBox senders.
                        TextBox tB = (TextBox)sender;
                        Point p = tB.Location;

                       
                        if (sender.Equals(this.tbHdBesitzerName) ||
                            sender.Equals(this.tbHdBesitzerVorname) ||
                            sender.Equals(this.tbHdBesitzerMtglNr))
                        {
                            // The owner text boxes are positioned inside gbHdBesitzer, while lbHd
                            // lives in gbHd; adding the group's offset converts, e.g.,
                            // tbHdBesitzerName at (6,32) in the group at (8,232) to (14,264).
                            Point section;
                            section = this.gbHdBesitzer.Location;
                            p.X = section.X + p.X;
                            p.Y = section.Y + p.Y;
                        }
                        else
                        {
                            // Breed and colour lists are no wider than 150 pixels, so the
                            // 135-pixel breed box gives a 135-pixel list.
                            if (!sender.Equals(this.tbHdRasse) &&
                                !sender.Equals(this.tbHdFarbe))
                                ausgBox.Width = tB.Width < 270 ? 270 : tB.Width;
                            else
                                ausgBox.Width = tB.Width > 150 ? 150 : tB.Width;
                        }

                        int newHeight;
                        // Same sizing as the handler list: 15 pixels per row plus 4, at most eight
                        // rows.
                        if (dt.Rows.Count * 15 > 15 * 8)
                            newHeight = 15 * 8 + 4;
                        else
                            newHeight = dt.Rows.Count * 15 + 4;

                        Point newPoint = new Point(p.X, tB.Height + p.Y);
                        ausgBox.Location = newPoint;
                        ausgBox.Height = newHeight;
                        ausgBox.Visible = true;
                    }
                }
                else
                {
                    // Nothing matched, so the list is hidden and typing continues in the field.
                    ausgBox.Visible = false;
                    if (tb != null)
                        tb.Focus();
                }
            }

            // lbHd is always passed here, so only the dog panel's save rule runs.
            checkFieldsComplete(ausgBox);
        }

        private void rbHd_Click(object sender, EventArgs e)
        {
            // Radio buttons raise no KeyUp, so sex and class changes re-check the save button
            // here.
            checkFieldsComplete(lbHd);
        }

        /*
         * Nach dem Speichern der Daten, werden diese mit einer Sync auf DB übertragen
         */
        private void btnHdSave_Click(object sender, EventArgs e)
        {
            // Zunächst wird geprüft, ob der Hundehalter bereits in der Datenbank enthalten ist
            LanviTix.Hundefuehrer besitzer = LanviTix.Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, this.tbHdBesitzerMtglNr.Text);
            // Zusätzlich wird geprüft, ob der Hund mit der Chipnummer bereits in der Datenbank existiert
            LanviTix.Hund hd = LanviTix.Hund.getHundByChipNr(dbCon, this.tbHdChipNr.Text);

            // The handler starts with the owner looked up by member number and the dog by chip
            // number. An unknown owner is entered through a second Detail shown modally on its
            // handler panel, prefilled with the owner's names and number and titled
            // "Hundebesitzer".
            if (besitzer == null)
            {
                // The child form gets no connection of its own here; its Detail_Shown opens one
                // from the shared static DBPath.
                var frm = new Detail();
                DBPath = DBPath;

                frm.tbHfdName.Text = this.tbHdBesitzerName.Text;
                frm.tbHfdVorname.Text = this.tbHdBesitzerVorname.Text;
                frm.tbHfdMtglNr.Text = this.tbHdBesitzerMtglNr.Text;

                frm.gbHfDetail.Text = "Hundebesitzer";
                frm.gbHfDetail.Visible = true;
                frm.gbHd.Visible = false;
                frm.gbLr.Visible = false;
                //ShowDialog blockiert dieses Formular, bis der Dialog geschlossen ist
                frm.ShowDialog();

                // Queried again after the dialog closes, so an owner saved in the child form is
                // picked up here; if the dialog was cancelled, besitzer stays null and the dog is
                // saved without owner fields.
                besitzer = LanviTix.Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, this.tbHdBesitzerMtglNr.Text, false);
            }

            LanviTix.Rasse rasse;
            // A non-empty breed is synced as its own record before the dog, and likewise the
            // colour below.
            if (!tbHdRasse.Text.Equals(""))
            {
                rasse = LanviTix.Rasse.getNeueRasse(this.dbCon, tbHdRasse.Text);
            }
            else
            {
                rasse = null;
            }
            if (rasse != null)
            {
                rasse.syncMitDB(this.dbCon);
            }

            LanviTix.Farbe farbe;
            if (!tbHdFarbe.Text.Equals(""))
            {
                farbe = LanviTix.Farbe.getNeueFarbe(this.dbCon, tbHdFarbe.Text);
            }
            else
            {
                farbe = null;
            }
            if (farbe != null)
            {
                farbe.syncMitDB(this.dbCon);
            }

            // Without a chip match, the dog is searched by tattoo, LB and ZB numbers in turn, and
            // only when all fail is a new dog created from the form fields.
            if (hd == null)
            {
                hd = LanviTix.Hund.getHundByTaetoNr(this.dbCon, this.tbHdTaetoNr.Text);
                if (hd == null)
                {
                    hd = LanviTix.Hund.getHundByLbNr(this.dbCon, this.tbHdLbNr.Text);
                    if (hd == null)
                    {
                        hd = LanviTix.Hund.getHundByIdentNr(this.dbCon, this.tbHdZbNr.Text);
                        if (hd == null)
                        {
                            hd = LanviTix.Hund.getNeuenHund(this.dbCon, this.tbHdName.Text, this.tbHdChipNr.Text, this.tbHdTaetoNr.Text, this.tbHdLbNr.Text, this.tbHdZbNr.Text);
                        }
                    }
                }
            }

            if (hd == null)
            {
                this.Close();
                return;
            }

            // With the button captioned for an edit, the dog is reloaded by its ID before the form
            // values are applied to it.
            if (sender.Equals(btnHdSave) && btnHdSave.Text.Equals("Änderung speichern"))
            {
                hd = LanviTix.Hund.getHundById(dbCon, hd.getHundeIdAttr().intValue());
            }

            //Frage ab, welcher Hunde-Führer vorhanden ist
            if (besitzer != null)
            {
                // Requeries the owner when the record's number differs from the owner field.
                if (!besitzer.getMitgliedsnrAttr().toString().Equals(this.tbHdBesitzerMtglNr.Text))
                    besitzer = LanviTix.Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, this.tbHdBesitzerMtglNr.Text);

                hd.getBesitzerIdAttr().setValue(besitzer.getHundefuehrerIdAttr().intValue());
                hd.getBesitzerAttr().setValue(besitzer.getMitgliedsnrAttr().toString());
            }

            hd.getNameAttr().setValue(tbHdName.Text);
            hd.getZusatzAttr().setValue(tbHdNameZusatz.Text);
            hd.getBiPrfgAttr().setValue(tbHdBiPrfg.Text);

            string geschl;
            if (this.rbHdRüde.Checked)
                geschl = "r";
            else
                geschl = "h";

            hd.getGeschlechtAttr().setValue(geschl);

            int hdMinMax;
            // Size classes are stored as numbers: Large 4, Medium 3, Small 2, and 0 when none is
            // checked.
            if (this.rbHdClass3.Checked)
                hdMinMax = 4;
            else if (this.rbHdClass2.Checked)
                hdMinMax = 3;
            else if (this.rbHdClass1.Checked)
                hdMinMax = 2;
            else
                hdMinMax = 0;

            hd.getMinMaxAttr().setValue(hdMinMax);
            hd.getChipNrAttr().setValue(tbHdChipNr.Text);
            hd.getTaetoNrAttr().setValue(tbHdTaetoNr.Text);
            hd.getLbNrAttr().setValue(tbHdLbNr.Text);
            hd.getZbNrAttr().setValue(tbHdZbNr.Text);
            hd.getFarbeAttr().setValue(tbHdFarbe.Text);

            // Same day-month-year reordering as for the handler, but with variable-length groups,
            // so "1.2.2019" becomes "201921".
            String wurftag = Regex.Replace(this.mtbHdWurftag.Text.ToString(), @"(\d+).(\d+).(\d+)", "$3$2$1");
            String wert;
            // An empty birth date mask is replaced by "19800101" so a date value is always
            // written; the vaccination date below is treated the same way.
            if (wurftag.Equals("  .  ."))
                wert = "19800101";
            else
                wert = wurftag;

            hd.getWurftagAttr().setValue(wert);

            String impfdatum = Regex.Replace(this.mtbHdImpfdatum.Text.ToString(), @"(\d+).(\d+).(\d+)", "$3$2$1");
            String ipftag;
            if (impfdatum.Equals("  .  ."))
                ipftag = "19800101";
            else
                ipftag = impfdatum;

            hd.getImpfdatumAttr().setValue(ipftag);

            hd.getRasseAttr().setValue(tbHdRasse.Text);
            hd.getTierarztAttr().setValue(tbHdTierarzt.Text);

            // Writes every attribute set above in one call; the breed and colour records were
            // already synced.
            hd.syncMitDB(dbCon);
            
            String hdNr;
            if (!tbHdChipNr.Text.Equals(""))
                hdNr = tbHdChipNr.Text;
            else if (tbHdTaetoNr.Text.Equals(""))
                hdNr = tbHdTaetoNr.Text;
            else if (tbHdLbNr.Text.Equals(""))
                hdNr = tbHdLbNr.Text;
            else
                hdNr = tbHdZbNr.Text;

            hd = LanviTix.Hund.getHundByIdentNr(this.dbCon, hdNr);

            this.Close();
        }

        /// <summary>
        /// Lets digits through along with comma and dot, so a height such as "45,5" can be typed;
        /// every other key is swallowed by marking it handled.
        /// </summary>
        private void tbSchulterhoehe_KeyPress(object sender, KeyPressEventArgs e)
        {
            // nur Zahlen werden akzeptiert, Backspace kann zum Korrigieren gedrückt werden
            if (Module1.isdigit(e.KeyChar) == 0 && e.KeyChar != (char)Keys.Back && e.KeyChar.ToString() != "," && e.KeyChar.ToString() != ".")
            {
                e.Handled = true;
                return;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Picks the first filled ID among chip, tattoo and LB, then runs the dog save with
        /// btnHdSave as sender so the edit-caption check in that method applies.
        /// </summary>
        private void btnEinmessenPrt_Click(object sender, EventArgs e)
        {
            String hdNr;
            if (!tbHdChipNr.Text.Equals(""))
                hdNr = tbHdChipNr.Text;
            else if (!tbHdTaetoNr.Text.Equals(""))
                hdNr = tbHdTaetoNr.Text;
            else
                hdNr = tbHdLbNr.Text;

            LanviTix.Hund hd;
            hd = LanviTix.Hund.getHundByIdentNr(dbCon, hdNr);

            // The EventArgs are null because the save handler does not read them.
            this.btnHdSave_Click(this.btnHdSave, null);
        }
    }
}
