using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DBFramework;
using LanviTix;

namespace TimeTracker
{
    /// <summary>
    /// Master data (Stammdaten) helpers of the main window: clearing and filling the handler, dog
    /// and judge detail groups, the completeness checks behind their save buttons, the lists of
    /// the master data tabs, and the club, regional group and association editor.
    /// </summary>
    public partial class Form1 : Form
    {
        private void clearFields(GroupBox gb)
        {
            clearFields(gb, gb);
        }

        /// <summary>
        /// Empties the input fields of a detail group, nested groups included. A text box that is
        /// the sender keeps its text, so typing in it can go on.
        /// </summary>
        private void clearFields(object sender, GroupBox gb)
        {
            Type type = tbHdName.GetType(), ts, tdate = dpHdWurftag.GetType();
            Type tgb = gbHd.GetType();
            for (int i = 0; i < gb.Controls.Count; i++)
            {
                ListBox lb = gb.Controls[i] as ListBox;
                if (lb != null)
                {
                    lb.Visible = false;
                }

                ts = gb.Controls[i].GetType();
                if (ts.Equals(tgb) && !gb.Controls[i].Equals(sender))
                {
                    GroupBox gbin = (GroupBox)gb.Controls[i];
                    clearFields(gbin, gbin);
                }
                if (ts.Equals(type) && !gb.Controls[i].Equals(sender))
                {
                    TextBox tb = (TextBox)gb.Controls[i];
                    tb.Text = "";
                    tb.Enabled = true;
                }
                if (ts.Equals(tdate))
                {
                    DateTimePicker dp = (DateTimePicker)gb.Controls[i];
                    dp.Value = DateTime.Now;
                }
            }
            if (gb.Equals(gbHd))
            {
                rbHdRüde.Checked = false;
                rbHdHuendin.Checked = false;
                rbHdMaxi.Checked = false;
                rbHdMini.Checked = false;
                tbHdBesitzerName.Text = "";
                tbHdBesitzerVorname.Text = "";
                tbHdBesitzerMtglNr.Text = "";
                tbHdTierarzt.Text = "";
                cbHdBiPrfg.Text = "";
                mtbHdWurftag.Text = "";
                mtbHdImpfdatum.Text = "";
            }
            if (gb.Equals(gbHfDetail))
            {
                rbHfdFrau.Checked = false;
                rbHfdMann.Checked = false;
                tbHfdVerein.Text = "";
                tbHfdVerband.Text = "";
                tbHfdTelefon.Text = "";
                tbHfdEmail.Text = "";
                mtbHfdGeburtstag.Text = "";
                // "0" marks that no handler, and so no age class, is loaded.
                lHfdAk.Text = "0";
            }
        }

        /// <summary>
        /// Shows a handler in the handler detail group. Without a handler object, the handler is
        /// looked up by the member number in the selected list entry: "number, name" when the
        /// search ran on the member number, "name, number" otherwise.
        /// </summary>
        private void setHfdFields(object sender, ListBox lb, Hundefuehrer hf)
        {
            if (hf == null)
            {
                // The entries are strings; Convert.ToString gives "" with nothing selected, where
                // Mono's GetItemText(null) throws.
                string helper = Convert.ToString(lb.SelectedItem);
                if (lb.Equals(lbHfd) && sender.Equals(tbHfdMtglNr))
                { helper = helper.Substring(0, helper.IndexOf(",")).Trim(); }
                else
                { helper = helper.Substring(helper.IndexOf(", ") + 1).Trim(); }

                hf = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, helper);
            }

            if (hf != null && lb.Equals(lbHfd))
            {
                int age = getAltersklasse(hf.getHundefuehrerIdAttr().intValue());
                Altersklasse ak = Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon, age, 1);
                lHfdAk.Text = (ak != null) ? ak.getBeschreibungAttr().toString() : "unbekannt";

                tbHfdName.Text = hf.getNachnameAttr().toString();
                tbHfdVorname.Text = hf.getVornameAttr().toString();
                tbHfdMtglNr.Text = hf.getMitgliedsnrAttr().toString();
                tbHfdAdr.Text = hf.getStrasseAttr().toString();
                tbHfdPlz.Text = hf.getPlzAttr().toString();
                tbHfdOrt.Text = hf.getOrtAttr().toString();
                // A stored yyyymmdd birthday is shown as dd.mm.yyyy.
                mtbHfdGeburtstag.Text = Regex.Replace(hf.getGeburtstagAttr().toString(), "(\\d{4})(\\d{2})(\\d{2})", "$3.$2.$1");
                dpHfdGeburtstag.Text = mtbHfdGeburtstag.Text;
                tbHfdTelefon.Text = hf.getTelefonAttr().toString();
                tbHfdEmail.Text = hf.getEmailAttr().toString();
                tbHfdVerein.Text = hf.getVereinAttr().toString();
                tbHfdVerband.Text = hf.getVerbandAttr().toString();

                rbHfdFrau.Checked = hf.getGeschlechtAttr().toString() == "w";
                rbHfdMann.Checked = hf.getGeschlechtAttr().toString() == "m";

                tbHfdId.Text = hf.getHundefuehrerIdAttr().toString();

                // Picking an existing handler turns saving off until something is changed.
                btnHfdSave.Enabled = false;
                return;
            }

            lHfdAk.Text = "0";
            tbHfdId.Text = "";
            checkHfbdFieldsComplete(lb);
        }

        /// <summary>
        /// A handler can be saved once surname, first name, member number, association and club
        /// hold at least 2 characters each.
        /// </summary>
        private void checkHfbdFieldsComplete(ListBox lb)
        {
            if (lb == lbHfd)
            {
                btnHfdSave.Enabled = tbHfdName.Text.Length >= 2 && tbHfdVorname.Text.Length >= 2
                    && tbHfdMtglNr.Text.Length >= 2 && tbHfdVerband.Text.Length >= 2
                    && tbHfdVerein.Text.Length >= 2;
            }
        }

        /// <summary>
        /// Dog list: the dog save button needs a name, one identification number, a litter date,
        /// sex, size and the owner. Judge list: the judge save button needs surname and first name
        /// of at least 2 characters.
        /// </summary>
        private void checkHdFieldsComplete(ListBox lb)
        {
            if (lb == lbHd)
            {
                // The litter date counts as empty while its mask shows only "  .  .".
                btnHdSave.Enabled = !tbHdName.Text.Equals("") &&
                    (!tbHdChipNr.Text.Equals("") || !tbHdTaetoNr.Text.Equals("") || !tbHdLbNr.Text.Equals("") || !tbHdZbNr.Text.Equals("")) &&
                    !mtbHdWurftag.Text.Equals("  .  .") &&
                    (rbHdRüde.Checked || rbHdHuendin.Checked) &&
                    (rbHdMini.Checked || rbHdMaxi.Checked) &&
                    !tbHdBesitzerName.Text.Equals("") &&
                    !tbHdBesitzerVorname.Text.Equals("") &&
                    !tbHdBesitzerMtglNr.Text.Equals("");
            }
            else if (lb == lbPrf)
            {
                btnNpSave.Enabled = tbNpNachname.Text.Length >= 2 && tbNpVorname.Text.Length >= 2;
            }
        }

        /// <summary>
        /// Lists all handlers. Column 0 holds "Nachname, Vorname" and column 1 the member number;
        /// the list handlers search and read the rows by these two columns.
        /// </summary>
        private void fillHfbDataGrid(DataGridView dgv)
        {
            DataTable tabelle = new DataTable("hfb");
            tabelle.Columns.Add("Name", typeof(string));
            tabelle.Columns.Add("Mtgl-Nr", typeof(string));
            tabelle.Columns.Add("Verein", typeof(string));
            tabelle.Columns.Add("Ort", typeof(string));
            foreach (DataRow dr in Hundefuehrer.getHundefuehrerFullListe(dbCon, false).Rows)
            {
                tabelle.Rows.Add(dr["nachname"] + ", " + dr["vorname"], dr["mitglnr"].ToString(),
                                 dr["verein"].ToString(), dr["ort"].ToString());
            }
            bindStammdatenGrid(dgv, navHfListe, tabelle, new int[] { 180, 120, 140, 100 });
        }

        /// <summary>
        /// Fills the dog list, or the judge list when dgvPrfListe is given. Dogs: column 1 holds
        /// the chip number, or the tattoo number when the dog has no chip. Judges: column 0 holds
        /// "Nachname, Vorname".
        /// </summary>
        private void fillHdDataGrid(DataGridView dgv)
        {
            DataTable tabelle;
            if (dgv.Equals(dgvPrfListe))
            {
                tabelle = new DataTable("pruefer");
                tabelle.Columns.Add("Name", typeof(string));
                tabelle.Columns.Add("Kennnummer", typeof(string));
                tabelle.Columns.Add("Ort", typeof(string));
                tabelle.Columns.Add("Telefon", typeof(string));
                DataView dv = new DataView(Pruefer.getAllPrueferByName(dbCon, "", ""));
                dv.Sort = "nachname, vorname";
                foreach (DataRowView dr in dv)
                {
                    tabelle.Rows.Add(dr["nachname"] + ", " + dr["vorname"], dr["nummer"].ToString(),
                                     dr["ort"].ToString(), dr["telefon"].ToString());
                }
                bindStammdatenGrid(dgv, navPrfListe, tabelle, new int[] { 180, 120, 140, 100 });
                return;
            }

            tabelle = new DataTable("hund");
            tabelle.Columns.Add("Name", typeof(string));
            tabelle.Columns.Add("Chip-Nr", typeof(string));
            tabelle.Columns.Add("Rasse", typeof(string));
            tabelle.Columns.Add("Wurftag", typeof(string));
            tabelle.Columns.Add("Besitzer", typeof(string));
            foreach (DataRow dr in Hund.getHundeListe(dbCon, "", "", "", "", "").Rows)
            {
                string ident = dr["chipnr"].ToString().Equals("") ? dr["taetonr"].ToString() : dr["chipnr"].ToString();
                tabelle.Rows.Add(dr["name"].ToString(), ident, dr["rasse"].ToString(),
                                 Regex.Replace(dr["wurftag"].ToString(), @"(\d\d\d\d)(\d\d)(\d+)", "$3.$2.$1"),
                                 dr["besitzer"].ToString());
            }
            bindStammdatenGrid(dgv, navHdListe, tabelle, new int[] { 130, 120, 100, 80, 100 });
        }

        /// <summary>
        /// Shows the fees of the current tournament when "Turniergebühren" is chosen, otherwise
        /// the default fees stored under tournament 0.
        /// </summary>
        private void fillGebuehrenDataGrid(DataGridView dgv)
        {
            int id = rbExtrasTurnierGebuehren.Checked ? turnierId : 0;
            DataTable tabelle = Gebuehr.getGebuehrenTabelle(dbCon, id);
            BindingSource bs = new BindingSource();
            bs.DataSource = tabelle.DefaultView;
            navStartgebuehren.BindingSource = bs;
            dgv.DataSource = bs;
            dgv.Columns["gebuehrid"].Visible = false;
            dgv.Columns["turnierid"].Visible = false;
            dgv.Columns["disziplin"].DisplayIndex = 0;
            dgv.Columns["disziplin"].HeaderText = "Disziplin";
            dgv.Columns["disziplin"].MinimumWidth = 200;
            dgv.Columns["disziplin"].Width = 200;
            dgv.Columns["standard"].HeaderText = "Standard";
            dgv.Columns["standard"].DefaultCellStyle.Format = "f2";
            dgv.Columns["standard"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgv.Columns["ermaessigt"].HeaderText = "Ermäßigt";
            dgv.Columns["ermaessigt"].DefaultCellStyle.Format = "f2";
            dgv.Columns["ermaessigt"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        /// <summary>
        /// Binds a master data list and its navigator to one BindingSource; the minimum widths are
        /// the ones the grid's Resize handler adds the spare width to.
        /// </summary>
        private void bindStammdatenGrid(DataGridView dgv, BindingNavigator nav, DataTable tabelle, int[] breiten)
        {
            BindingSource bs = new BindingSource();
            bs.DataSource = tabelle.DefaultView;
            nav.BindingSource = bs;
            dgv.DataSource = bs;
            for (int i = 0; i < breiten.Length; i++)
            {
                dgv.Columns[i].MinimumWidth = breiten[i];
                dgv.Columns[i].Width = breiten[i];
            }
        }

        /// <summary>
        /// Empties one area of the club editor: "Verein", "Verband" or "Kg". The id label goes back
        /// to "0", the value the editor reads as "nothing loaded".
        /// </summary>
        private void clearAllStammdatenFields(string what)
        {
            if (what.Equals("Verein"))
            {
                lVereinId.Text = "0";
                cbVereinName.Text = "";
                tbVereinName.Text = "";
                cbVereinKg.Text = "";
                cbVereinVerband.Text = "";
                tbVereinKg.Text = "";
                tbVereinVerband.Text = "";
                tbVereinAnsprechpartner.Text = "";
                tbVereinTelefon.Text = "";
                tbVereinEmail.Text = "";
                tbVereinWeb.Text = "";
            }
            else if (what.Equals("Verband"))
            {
                lVerbandId.Text = "0";
                cbVerbandBezeichnung.Text = "";
                tbVerbandBezeichnung.Text = "";
            }
            else if (what.Equals("Kg"))
            {
                lKgId.Text = "0";
                cbKgBezeichnung.Text = "";
                tbKgBezeichnung.Text = "";
            }
        }

        /// <summary>
        /// Saves the area of the club editor that is being edited (lastEditField): the club with
        /// its regional group, association and contact data, an association, or a regional group
        /// entered as "number name". A shown id updates that record, id 0 creates a new one.
        /// </summary>
        private void tsBtnVereinSave_Click(object sender, EventArgs e)
        {
            if (this.lastEditField.Equals("Verein"))
            {
                if (this.tbVereinName.Text.Equals(""))
                    return;
                Verein verein = LanviTix.Verein.getVereinById(dbCon, Convert.ToInt32(this.lVereinId.Text));
                if (verein == null)
                    verein = LanviTix.Verein.getNeuenVerein(dbCon, this.tbVereinName.Text);
                if (verein == null)
                    verein = LanviTix.Verein.getVereinByName(dbCon, this.tbVereinName.Text);
                verein.getVereinAttr().setValue(this.tbVereinName.Text);
                // The club keeps only the number of its regional group ("12 Nord" is stored as
                // "12"), as cbStammVerein_SelectedIndexChanged reads it back.
                verein.getKgAttr().setValue(Regex.Match(this.tbVereinKg.Text, @"^\d+").Value);
                verein.getVerbandAttr().setValue(this.tbVereinVerband.Text);
                verein.getAnsprechpartnerAttr().setValue(this.tbVereinAnsprechpartner.Text);
                verein.getTelefonAttr().setValue(this.tbVereinTelefon.Text);
                verein.getEmailAttr().setValue(this.tbVereinEmail.Text);
                verein.getWebAttr().setValue(this.tbVereinWeb.Text);
                verein.syncMitDB(dbCon);
                this.lVereinId.Text = verein.getVereinIdAttr().intValue().ToString();
                string name = this.tbVereinName.Text;
                this.fillComboBoxes(LanviTix.Verein.getVereinsliste(dbCon, ""), this.cbVereinName);
                this.cbVereinName.SelectedItem = name;
            }
            else if (this.lastEditField.Equals("Verband"))
            {
                if (this.tbVerbandBezeichnung.Text.Equals(""))
                    return;
                Verband verband = LanviTix.Verband.getVerbandById(dbCon, Convert.ToInt32(this.lVerbandId.Text));
                if (verband == null)
                    verband = LanviTix.Verband.getNeuenVerband(dbCon, this.tbVerbandBezeichnung.Text);
                if (verband == null)
                    verband = LanviTix.Verband.getVerbandByName(dbCon, this.tbVerbandBezeichnung.Text);
                verband.getVerbandAttr().setValue(this.tbVerbandBezeichnung.Text);
                verband.syncMitDB(dbCon);
                this.lVerbandId.Text = verband.getVerbandIdAttr().intValue().ToString();
                this.fillComboBoxes(LanviTix.Verband.getVerbandsliste(dbCon, ""), this.cbVereinVerband);
            }
            else if (this.lastEditField.Equals("Kg"))
            {
                string kgNr = Regex.Match(this.tbKgBezeichnung.Text, @"^\d+").Value;
                string kgName = Regex.Replace(this.tbKgBezeichnung.Text, @"^\d*\s*", "");
                if (kgName.Equals(""))
                    return;
                KG kg = LanviTix.KG.getKreisgruppeById(dbCon, Convert.ToInt32(this.lKgId.Text));
                if (kg == null)
                    kg = LanviTix.KG.getNeueKreisgruppe(dbCon, kgNr.Equals("") ? 0 : Convert.ToInt32(kgNr), kgName);
                if (kg == null)
                    kg = LanviTix.KG.getKreisgruppeByName(dbCon, kgName);
                kg.getKgNrAttr().setValue(kgNr.Equals("") ? 0 : Convert.ToInt32(kgNr));
                kg.getKgAttr().setValue(kgName);
                kg.syncMitDB(dbCon);
                this.lKgId.Text = kg.getKgIdAttr().intValue().ToString();
                this.fillComboBoxes(LanviTix.KG.getKreisgruppenliste(dbCon, ""), this.cbVereinKg);
            }
            this.tsBtnVereinSave.Enabled = false;
            this.tsBtnVereinDelete.Enabled = true;
        }
    }
}
