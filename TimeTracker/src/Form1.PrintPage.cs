/*
 * Draws a report onto printed pages from a tag string such as <text>, <rectangle>, <line> and
 * <img>, and renumbers the start numbers of a tournament's teams. The PrintPage handler shares its
 * input across pages through the report, printBuf and morePagesBuf fields. Each element is read
 * and then cut off the front of report, so a page ends when report is empty or a <morepages> tag
 * hands the rest to the next call. The renumbering methods write each changed team back through
 * dbCon and turnierId and drive the pBarLoadTurnier progress bar. The last method clears bits of
 * the tournament's printed bitfield and sets a button image from the result.
 */
using DBFramework;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LanviTix;


namespace TimeTracker
{
    public partial class Form1 : Form
    {
        #region Drucken
        /// <summary>
        /// Handles one printed page. It takes the report text, or the text left over from the
        /// previous page, and runs a loop that reads the first tag, draws it and then removes it
        /// from report, until report is empty or a page break ends the loop.
        /// </summary>
        private void prtDoc_PrintPage(Object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            bool LANDSCAPE = true;
            // A new page with no pending report is filled from morePagesBuf, which holds the rest
            // after a <morepages> break, before printBuf. morePagesBuf is only cleared by
            // <lastpage>.
            if (report.Equals(""))
            {
                if (!morePagesBuf.Equals("") || !printBuf.Equals(""))
                {
                    String buf;
                    if (!morePagesBuf.Equals(""))
                    {
                        buf = morePagesBuf;
                    }
                    else
                    {
                        buf = printBuf;
                    }
                    report = buf;
                }
            }

            // X-Seitversatz Einzelkartenansicht (positiv, wenn nach rechts zu bewegen ist)
            Single seitversatzX = 0f;
            // Y-Seitversatz Einzelkartenansicht (positiv, wenn nach unten zu bewegen ist)
            Single seitversatzY = 0f;

            // Position of the current card on the page, read from <cardinpage>. Zero means no card
            // tag has been seen on this page.
            int cardInPage = 0;
            // With no report at all, the page shows the text of rtbAuswVkD in rtbAuswDkD's font at
            // a fixed point.
            if (report.Equals(""))
            {
                String strg;
                Font ft = rtbAuswDkD.Font;
                rtbAuswVkD.SelectAll();
                strg = rtbAuswVkD.SelectedText;
                e.Graphics.DrawString(strg, ft, System.Drawing.Brushes.Black, 210, 270);
            }
            else
            {
                // No RegexOptions are passed, so '.' does not match a line break and every
                // extraction pattern below works as intended only on report text without newlines.
                // If a pattern does not match, Regex.Replace returns its input unchanged.
                while (!report.Trim().Equals(""))
                {
                    report = report.Trim();
                    // Takes the name of the first tag in the remaining text. Only the branches
                    // below act on it; any other tag is skipped.
                    String command = Regex.Replace(report, ".*?<(.*?)>.*$", "$1");
                    Single bufWidth = 0f;
                    Single X, IMGW, IMGH, IMGH2, IMGW2, IMGBUF, IMGBUF2;
                    Double dversVerh, dversVerb;
                    // A card tag only sets the offset for the second card: down by 149 in
                    // portrait, right by 146.2 in landscape. The values are in tag units, before
                    // the division by inch. A card tag sets these offsets but never clears them.
                    if (command.Equals("card"))
                    {
                        // The pattern takes a single digit, so only card numbers 0 to 9 are
                        // recognised.
                        String cardNo = Regex.Replace(report, ".*?<cardinpage>(\\d)</cardinpage>.*$", "$1");
                        cardInPage = Convert.ToInt16(cardNo);
                        if (cardNo.Equals("2") && !prtDoc.DefaultPageSettings.Landscape)
                        {
                            seitversatzY = 149f;
                        }
                        if (cardNo.Equals("2") && prtDoc.DefaultPageSettings.Landscape == LANDSCAPE)
                        {
                            seitversatzX = 146.2f;
                        }
                        // Cuts off everything up to </cardinpage> and then the first </card>. The
                        // card's inner elements stay in report and are drawn in later passes with
                        // the offsets set above.
                        report = Regex.Replace(report, ".*?<card>.*?</cardinpage>(.*$)", "$1");
                        report = Regex.Replace(report, "(.*?)</card>(.*$)", "$1$2");
                    }

                    // This branch starts a new if; the ones below form an else-if chain. A card
                    // command matches none of them and is excluded from the final skip branch, so
                    // it does not consume any text twice.
                    if (command.Equals("text"))
                    {
                        // Default font: the form's font family at size 10, regular.
                        System.Drawing.Font fontNormal = new System.Drawing.Font(this.Font.FontFamily.ToString(), 10f, System.Drawing.FontStyle.Regular);
                        String strg = Regex.Replace(report, ".*?<text>(.*?)</text>.*$", "$1");
                        // Family, style and size are read from the first matching tags anywhere in
                        // report, not only in this text element. If <font> is present, <font-size>
                        // must be present and numeric, or Convert.ToSingle throws.
                        if (strg.IndexOf("<font>") > -1)
                        {
                            System.String neueFont;
                            if (strg.IndexOf("<font-family>") > -1)
                            {
                                neueFont = Regex.Replace(report, ".*?<font-family>(.*?)</font-family>.*$", "$1");
                            }
                            else
                            {
                                neueFont = this.Font.FontFamily.ToString();
                            }
                            if (neueFont.Equals("")) neueFont = this.Font.FontFamily.ToString();
                            String bold = Regex.Replace(report, ".*?<font-style>(.*?)</font-style>.*$", "$1");
                            bufWidth = Convert.ToSingle(Regex.Replace(report, ".*?<font-size>(.*?)</font-size>.*$", "$1"));
                            // Any style value other than "Regular" or an empty string gives a bold
                            // font. No other styles are applied.
                            if (!bold.Equals("Regular") && !bold.Equals(""))
                            {
                                fontNormal = new System.Drawing.Font(neueFont, bufWidth, FontStyle.Bold);
                            }
                            else
                            {
                                fontNormal = new System.Drawing.Font(neueFont, bufWidth, FontStyle.Regular);
                            }
                        }
                        Single bufPosX = 0f;
                        Single bufPosY = 0f;
                        StringFormat sFormt = new StringFormat();
                        sFormt.Alignment = StringAlignment.Near;
                        // These are substring tests on the element's whole text, so a word such as
                        // "width" inside the content also triggers them. They run in order, and a
                        // later match overwrites bufPosX, bufPosY and the alignment set by an
                        // earlier one.
                        if (strg.IndexOf("align") > -1)
                        {

                            String action = Regex.Replace(report, ".*?<align>(.*?)</align>.*$", "$1").Trim();
                            // Only a value made of digits converts here. Other values leave the
                            // pattern unmatched and the whole report is passed to
                            // Convert.ToSingle.
                            X = Convert.ToSingle(Regex.Replace(report, ".*?<align>(\\d+)</align>.*$", "$1"));
                            bufPosX = (Single)(X / inch);
                            sFormt.Alignment = StringAlignment.Far;
                        }
                        if (strg.IndexOf("center") > -1)
                        {

                            String action = Regex.Replace(report, ".*?<center>(.*?)</center>.*$", "$1").Trim();
                            X = Convert.ToSingle(Regex.Replace(report, ".*?<center>(\\d+)</center>.*$", "$1"));
                            bufPosX = (Single)(X / inch);
                            sFormt.Alignment = StringAlignment.Center;
                        }
                        if (strg.IndexOf("width") > -1)
                        {
                            X = Convert.ToSingle(Regex.Replace(report, ".*?<width>(.*?)</width>.*$", "$1"));
                            bufPosX = (Single)(X / inch);
                            // The box height is 1.7 times the font size from <font-size>. It is 0
                            // when no <font> was given, and then the page fallback height below is
                            // used.
                            bufPosY = (Single)(bufWidth * 1.7);
                        }
                        // <area>x;y</area> gives the width and height of a centred box. For
                        // example, <area>50;10</area> gives a box 50/inch wide and 10/inch high.
                        if (strg.IndexOf("area") > -1)
                        {
                            sFormt.Alignment = StringAlignment.Center;
                            String areaX = Regex.Replace(strg, ".*?<area>([^;]+);(.*?)</area>.*$", "$1").Trim();
                            bufPosX = Convert.ToSingle(Regex.Replace(strg, ".*?<area>([^;]+);(.*?)</area>.*$", "$1").Trim());
                            bufPosX = (Single)(bufPosX / inch);
                            String areaY = Regex.Replace(strg, ".*?<area>([^;]+);(.*?)</area>.*$", "$2").Trim();
                            bufPosY = Convert.ToSingle(Regex.Replace(strg, ".*?<area>([^;]+);(.*?)</area>.*$", "$2").Trim());
                            bufPosY = (Single)(bufPosY / inch);
                        }

                        // Text position is the margin origin plus (tag value + card offset) /
                        // inch. The offset is added before the division, so it is in the same
                        // units as the tag values.
                        Single printX = (Single)(e.MarginBounds.X + (Convert.ToSingle(Regex.Replace(report, ".*?<txtpos-x>(.*?)</txtpos-x>.*$", "$1")) + seitversatzX) / inch);
                        Single printY = (Single)(e.MarginBounds.Y + (Convert.ToSingle(Regex.Replace(report, ".*?<txtpos-y>(.*?)</txtpos-y>.*$", "$1")) + seitversatzY) / inch);
                        // A box size of zero or less falls back to the distance from the text
                        // origin to a fixed edge. In portrait that is 200 across and 287 down,
                        // both divided by inch.
                        Single areaWidth = (bufPosX > 0) ? (Single)bufPosX : Convert.ToSingle(200 / inch - printX);
                        Single areaHeigth = (bufPosY > 0) ? (Single)bufPosY : Convert.ToSingle(287 / inch - printY);

                        // In landscape the two fallback edges swap, so the wider one runs across
                        // the page.
                        if (prtDoc.DefaultPageSettings.Landscape == LANDSCAPE)
                        {
                            areaWidth = (bufPosX > 0) ? (Single)bufPosX : Convert.ToSingle(287 / inch - printX);
                            areaHeigth = (bufPosY > 0) ? (Single)bufPosY : Convert.ToSingle(200 / inch - printY);
                        }
                        String content = Regex.Replace(report, ".*?<content>(.*?)</content>.*$", "$1").Trim();
                        // Runs of two or more whitespace characters are deleted entirely, not
                        // reduced to one space. This runs before <CRLF> is replaced, so the
                        // inserted line breaks survive.
                        content = Regex.Replace(content, "\\s\\s+", "");// mehrfache Leerstellen entfernen
                        content = Regex.Replace(content, "<CRLF>", "\r\n");// gekennzeichneten Zeilen-Umbruch einfügen
                        // The element is removed before drawing. The pattern keeps any text in
                        // front of <text> and everything after </text>.
                        report = Regex.Replace(report, "<text>.*?</text>(.*$)", "$1");
                        // The box is 10 units wider than the computed width.
                        RectangleF rectText = new RectangleF(printX, printY, 10.0F + areaWidth, areaHeigth);
                        e.Graphics.DrawString(content, fontNormal, System.Drawing.Brushes.Black, rectText, sFormt);
                    }
                    else if (command.Equals("rectangle"))
                    {
                        //  <rectangle> <pencolor>Black</pencolor> <penwidth>2</penwidth> <rtpos-x>-1</rtpos-x> <rtpos-y>28</rtpos-y> <rtwidth>29</rtwidth> <rtheight>12</rtheight></rectangle>
                        Pen pen1 = new Pen(Color.Black, 1);
                        // <pencolor> is read, but the pen is always black.
                        String rectInput = Regex.Replace(report, ".*?<rectangle>(.*?)</rectangle>.*$", "$1");
                        if (rectInput.IndexOf("<pencolor>") > -1)
                        {
                            String pencolor = Regex.Replace(rectInput, ".*?<pencolor>(.*?)</pencolor>.*$", "$1");
                        }
                        int penwidth;
                        if (rectInput.IndexOf("<penwidth>") > -1)
                        {
                            // The width is taken from the first <penwidth> in the whole report,
                            // not only in this rectangle, and must be an integer.
                            penwidth = Convert.ToInt32(Regex.Replace(report, ".*?<penwidth>(.*?)</penwidth>.*$", "$1"));
                        }
                        else
                        {
                            penwidth = 1;
                        }
                        Pen pen2 = new Pen(Color.Black, penwidth);
                        Double pos_x = Convert.ToSingle(Regex.Replace(report, ".*?<rtpos-x>(.*?)</rtpos-x>.*$", "$1"));
                        Single posX = (Single)((pos_x + seitversatzX) / inch);
                        Double pos_y = Convert.ToSingle(Regex.Replace(report, ".*?<rtpos-y>(.*?)</rtpos-y>.*$", "$1"));
                        Single posY = (Single)((pos_y + seitversatzY) / inch);
                        Double width = Convert.ToSingle(Regex.Replace(report, ".*?<rtwidth>(.*?)</rtwidth>.*$", "$1"));
                        Single SPwidth = (Single)(width / inch);
                        Double heigth = Convert.ToSingle(Regex.Replace(report, ".*?<rtheight>(.*?)</rtheight>.*$", "$1"));
                        Single SPheigth = (Single)(heigth / inch);
                        // Each offset is truncated to an integer before it is added to the margin,
                        // and width and height are truncated too. Values smaller than one unit
                        // therefore vanish.
                        int pRandX = e.MarginBounds.X + (int)posX;
                        int pRandY = e.MarginBounds.Y + (int)posY;
                        report = Regex.Replace(report, "<rectangle>.*?</rectangle>(.*$)", "$1");
                        e.Graphics.DrawRectangle(pen2, pRandX, pRandY, (int)SPwidth, (int)SPheigth);
                    }
                    else if (command.Equals("line"))
                    {
                        //  <line><pen><pencolor>Black</pencolor><penwidth>1</penwidth></pen><poss-x>134</poss-x><poss-y>0</poss-y><pose-x>134</pose-x><pose-y>286</pose-y></line>
                        Pen pen1 = new Pen(Color.Black, 1);
                        // The pen width is read only when the line has a <pen> block; otherwise
                        // the line is black and one unit wide.
                        String line = Regex.Replace(report, ".*?<line>(.*?)</line>.*$", "$1");
                        if (line.IndexOf("<pen>") > -1)
                        {
                            if (line.IndexOf("<pencolor>") > -1)
                            {
                                String pencolor = Regex.Replace(report, ".*?<pencolor>(.*?)</pencolor>.*$", "$1");
                            }
                            Single penwidth;
                            if (line.IndexOf("<penwidth>") > -1)
                            {
                                penwidth = Convert.ToSingle(Regex.Replace(report, ".*?<penwidth>(.*?)</penwidth>.*$", "$1"));
                            }
                            else
                            {
                                penwidth = 1;
                            }
                            pen1 = new Pen(Color.Black, penwidth);
                        }

                        // Start (poss) and end (pose) points each get the card offset and the
                        // division by inch. They are truncated only after being added to the
                        // margin origin.
                        Double pos_x = Convert.ToSingle(Regex.Replace(report, ".*?<poss-x>(.*?)</poss-x>.*$", "$1"));
                        Single poss_x = (Single)((pos_x + seitversatzX) / inch);
                        Double pos_y = Convert.ToSingle(Regex.Replace(report, ".*?<poss-y>(.*?)</poss-y>.*$", "$1"));
                        Single poss_y = (Single)((pos_y + seitversatzY) / inch);
                        Double pose_x = Convert.ToSingle(Regex.Replace(report, ".*?<pose-x>(.*?)</pose-x>.*$", "$1"));
                        Single pose_x2 = (Single)((pose_x + seitversatzX) / inch);
                        Double pose_y = Convert.ToSingle(Regex.Replace(report, ".*?<pose-y>(.*?)</pose-y>.*$", "$1"));
                        Single pose_y2 = (Single)((pose_y + seitversatzY) / inch);
                        int pRandX = (int)(e.MarginBounds.X + poss_x);
                        int pRandY = (int)(e.MarginBounds.Y + poss_y);
                        int pRandX2 = (int)(e.MarginBounds.X + pose_x2);
                        int pRandY2 = (int)(e.MarginBounds.Y + pose_y2);
                        Point punktP1 = new Point(pRandX, pRandY);
                        Point punktP2 = new Point(pRandX2, pRandY2);
                        report = Regex.Replace(report, "<line>.*?</line>(.*$)", "$1");
                        e.Graphics.DrawLine(pen1, punktP1, punktP2);
                    }
                    else if (command.Equals("img"))
                    {
                        // An img element without <name> loads ReportPath itself as the file name.
                        // <backcolor> is read but does not affect the drawing.
                        String bildInput = Regex.Replace(report, ".*?<img>(.*?)</img>.*$", "$1");
                        String bildName;
                        if (bildInput.IndexOf("<name>") > -1)
                        {
                            bildName = Regex.Replace(bildInput, ".*?<name>(.*?)</name>.*$", "$1");
                        }
                        else
                        {
                            bildName = "";
                        }
                        if (bildInput.IndexOf("<backcolor>") > -1)
                        {
                            String backColor = Regex.Replace(bildInput, ".*?<backcolor>(.*?)</backcolor>.*$", "$1");
                        }
                        Double bild_x = Convert.ToSingle(Regex.Replace(report, ".*?<imgpos-x>(.*?)</imgpos-x>.*$", "$1"));
                        Single imgPosX = (Single)((bild_x + seitversatzX) / inch);
                        Double bild_y = Convert.ToSingle(Regex.Replace(report, ".*?<imgpos-y>(.*?)</imgpos-y>.*$", "$1"));
                        Single imgPosY = (Single)((bild_y + seitversatzY) / inch);
                        Double imgWidth = Convert.ToSingle(Regex.Replace(report, ".*?<imgwidth>(.*?)</imgwidth>.*$", "$1"));
                        IMGW = (Single)(imgWidth / inch);
                        Double imgHeight = Convert.ToSingle(Regex.Replace(report, ".*?<imgheight>(.*?)</imgheight>.*$", "$1"));
                        IMGH = (Single)(imgHeight / inch);
                        // Image.FromFile throws if the file is missing or is not a valid image,
                        // and the exception ends the page.
                        Image bild = Image.FromFile(ReportPath + bildName);
                        report = Regex.Replace(report, "<img>.*?</img>(.*$)", "$1");
                        Rectangle rectImgS = new Rectangle((int)((float)e.MarginBounds.X + imgPosX), (int)((float)e.MarginBounds.Y + imgPosY), (int)(IMGW + 10), (int)IMGH);
                        Rectangle rectImg = rectImgS;
                        // Fit factors of the margin box to the image. With a margin of 700×1000
                        // and an image of 1400×1000, dversVerb = 0.5 + 0.05 = 0.55 and dversVerh =
                        // 1.0. Only the width rule applies, giving 770×550.
                        dversVerb = e.MarginBounds.Width / (float)(IMGW) +0.05;
                        dversVerh = e.MarginBounds.Height / (float)(IMGH);
                        // This changes the document's default page settings, so later landscape
                        // checks on this page and following pages depend on the last image.
                        // Landscape is set only when the image is wider than it is tall and wider
                        // than the printable area.
                        prtDoc.DefaultPageSettings.Landscape = (IMGW > IMGH && IMGW > prtDoc.DefaultPageSettings.PrintableArea.Width) ? true : false;
                        // The image is scaled by the smaller factor, and only when that factor is
                        // below 1. If the two factors are equal, neither rule applies and the
                        // image keeps its tag size.
                        if (dversVerb < 1f && dversVerb < dversVerh)
                        {
                            rectImg.Height = (Int32)Math.Round(IMGH * dversVerb);
                            rectImg.Width = (Int32)Math.Round(IMGW * dversVerb);
                        }
                        if (dversVerh < 1f && dversVerh < dversVerb)
                        {
                            rectImg.Height = (Int32)Math.Round(IMGH * dversVerh);
                            rectImg.Width = (Int32)Math.Round(IMGW * dversVerh);
                        }
                        // The image is drawn only outside a card or on the first card, so an image
                        // on card 2 is read and removed but not drawn.
                        if (cardInPage == 0 || cardInPage == 1)
                        {
                            e.Graphics.DrawImage(bild, rectImg);
                            if (cardInPage == 1)
                            {
                                Single printPosX, printPosY, printWidth, printHeight;
                                // For card 1 the values are read from the img element; in portrait
                                // the x/y and width/height pairs are read swapped. The landscape
                                // setting is then computed again from the bitmap's own pixel size,
                                // overriding the value just set from the tag sizes.
                                Boolean printLandscape = prtDoc.DefaultPageSettings.Landscape;
                                if (printLandscape)
                                {
                                    // These values are read from the current img element.
                                    printPosX = Convert.ToSingle(Regex.Replace(bildInput, ".*?<imgpos-x>(.*?)</imgpos-x>.*$", "$1"));
                                    printPosY = Convert.ToSingle(Regex.Replace(bildInput, ".*?<imgpos-y>(.*?)</imgpos-y>.*$", "$1"));
                                    printWidth = Convert.ToSingle(Regex.Replace(bildInput, ".*?<imgwidth>(.*?)</imgwidth>.*$", "$1"));
                                    printHeight = Convert.ToSingle(Regex.Replace(bildInput, ".*?<imgheight>(.*?)</imgheight>.*$", "$1"));
                                    IMGW2 = (Single)(bild.Width);
                                    IMGH2 = (Single)(bild.Height);
                                }
                                else
                                {
                                    printPosX = Convert.ToSingle(Regex.Replace(bildInput, ".*?<imgpos-y>(.*?)</imgpos-y>.*$", "$1"));
                                    printPosY = Convert.ToSingle(Regex.Replace(bildInput, ".*?<imgpos-x>(.*?)</imgpos-x>.*$", "$1"));
                                    printWidth = Convert.ToSingle(Regex.Replace(bildInput, ".*?<imgheight>(.*?)</imgheight>.*$", "$1"));
                                    printHeight = Convert.ToSingle(Regex.Replace(bildInput, ".*?<imgwidth>(.*?)</imgwidth>.*$", "$1"));
                                    IMGW2 = (Single)(bild.Height);
                                    IMGH2 = (Single)(bild.Width);
                                }
                                IMGBUF = (Single)(e.MarginBounds.Y + printPosX / inch);
                                IMGBUF2 = (Single)(e.MarginBounds.X + printPosY / inch);
                                Rectangle rectImgS2 = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y, bild.Width + 100, bild.Height); // 100px dazu
                                Rectangle rectImg2 = rectImgS2;
                                dversVerb = e.MarginBounds.Width / (float)bild.Width + 0.05;
                                dversVerh = e.MarginBounds.Height / (float)bild.Height;
                                prtDoc.DefaultPageSettings.Landscape = (bild.Width > bild.Height && bild.Width > prtDoc.DefaultPageSettings.PrintableArea.Width) ? true : false;
                                if (dversVerb < 1f && dversVerb < dversVerh)
                                {
                                    rectImg2.Height = (Int32)Math.Round(bild.Height * dversVerb);
                                    rectImg2.Width = (Int32)Math.Round(bild.Width * dversVerb);
                                }
                                if (dversVerh < 1f && dversVerh < dversVerb)
                                {
                                    rectImg2.Height = (Int32)Math.Round(bild.Height * dversVerh);
                                    rectImg2.Width = (Int32)Math.Round(bild.Width * dversVerh);
                                }
                            }
                            // Because card tags never clear the offsets, this is the only place
                            // they return to zero within a page.
                            seitversatzX = 0f;
                            seitversatzY = 0f;
                        }
                    }
                    else if (command.Equals("morepages"))
                    {
                        // Keeps everything after <morepages>. If anything remains, it is parked in
                        // morePagesBuf and the loop ends. The framework then calls this handler
                        // again and the code at the top picks the rest up.
                        report = Regex.Replace(report, "<morepages>(.*$)", "$1");
                        if (report.Length > 0)
                        {
                            e.HasMorePages = true;
                            morePagesBuf = report;
                            report = "";
                        }
                    }
                    else if (command.Equals("lastpage"))
                    {
                        // Ends the print job: the pending text is dropped and no further page is
                        // requested.
                        morePagesBuf = "";
                        report = "";
                        e.HasMorePages = false;
                    }
                    else if (!command.Equals("card"))
                    {
                        // Skips an unknown tag; text without any tag is dropped.
                        String rest = Regex.Replace(report, "^.*?<[^>]*>(.*$)", "$1");
                        report = rest.Equals(report) ? "" : rest;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gives new consecutive start numbers, after newStartNo, to every team whose current
        /// number is above refNo. Teams are taken in age class order, and each change is saved to
        /// the database. Returns the last number assigned, or newStartNo unchanged if no team
        /// qualified.
        /// </summary>
        private int setNewStartNoForVk3(DataTable teams, int refNo, int newStartNo)
        {
            // Columns.Add throws if the table already has an "ak" column, so a table can pass
            // through this method only once.
            DataColumn akColumn = teams.Columns.Add("ak", typeof(String));
            akColumn.AllowDBNull = true;
            akColumn.Unique = false;
            foreach (DataRow row in teams.Rows)
            {
                int hundefuehrerId = Convert.ToInt32(row["hundefuehrerid"].ToString());
                int altersklasse = getAltersklasse(hundefuehrerId);
                Hundefuehrer hundefuehrer = Hundefuehrer.getHundefuehrerById(dbCon, hundefuehrerId);
                // The age class goes into a String column, so the sort below compares text: "10"
                // comes before "9".
                row["ak"] = altersklasse;
            }
            DataView sortedTeams = new DataView(teams);
            sortedTeams.Sort = "ak ASC";
            // The maximum is the row count plus the starting number. newStartNo rises at most once
            // per row, so the Value set below never exceeds it.
            pBarLoadTurnier.Maximum = sortedTeams.Table.Rows.Count + newStartNo;
            foreach (DataRowView rowView in sortedTeams)
            {
                int startNo = Convert.ToInt32(rowView["startnummer"]);
                // Teams at or below refNo keep their numbers. The team is looked up by its old
                // start number before the new one is written.
                if (startNo > refNo)
                {
                    newStartNo = newStartNo + 1;
                    pBarLoadTurnier.Value = newStartNo;
                    Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, startNo, turnierId);
                    ((DBAttrInt)team.getStartnrAttr()).setValue(newStartNo);
                    ((DBAttrInt)team.getStartPosAttr()).setValue(newStartNo);
                    team.syncMitDB(dbCon);
                }
            }
            return newStartNo;
        }

        /// <summary>
        /// Same renumbering as setNewStartNoForVk3, but in table row order and without sorting by
        /// age class. The result can be moved up to a gap before the next block of five.
        /// </summary>
        private int setNewStartNo(DataTable teams, int refNo, int newStartNo)
        {
            foreach (DataRow row in teams.Rows)
            {
                // The maximum is raised on every row to the row count plus the current number, so
                // the Value set below stays within range.
                pBarLoadTurnier.Maximum = teams.Rows.Count + newStartNo;
                // The start number is read from column index 4 of the row, not by column name.
                int startNo = Convert.ToInt32(row.ItemArray[4].ToString());
                if (startNo > refNo)
                {
                    newStartNo = newStartNo + 1;
                    pBarLoadTurnier.Value = newStartNo;
                    Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, startNo, turnierId);
                    ((DBAttrInt)team.getStartnrAttr()).setValue(newStartNo);
                    ((DBAttrInt)team.getStartPosAttr()).setValue(newStartNo);
                    team.syncMitDB(dbCon);
                }
            }
            // Leerraum bis zum nächsten Fünferblock lassen
            if (teams.Rows.Count > 0 && cbLerrraum.Checked)
            {
                // The gap is applied whenever the table has rows and the checkbox is set, even if
                // no team was renumbered. If n is a multiple of 5, n + 4 is returned; otherwise
                // the block start + 9. Examples: 10 gives 14, so the next team gets 15; 12 gives
                // 19, so the next team gets 20.
                int blockStart = newStartNo / 5 * 5;
                if (newStartNo - blockStart == 0)
                {
                    newStartNo = newStartNo + 4;
                }
                else
                {
                    newStartNo = blockStart + 9;
                }
            }
            return newStartNo;
        }

        /// <summary>
        /// Clears the given bits of the tournament's printed bitfield, saves it, and shows one of
        /// two button images depending on bit 0.
        /// </summary>
        private void clearPrintedFlags(int flag)
        {
            Turnier turnier = Turnier.getTurnierById(dbCon, turnierId);
            Image buttonImage;
            // (255 - flag) & printed keeps every bit of printed that flag does not set, for flag
            // in 0..255, and also clears any bit above the low eight. For example, flag 1 and
            // printed 5 give 254 & 5 = 4.
            int printed = ((DBAttrInt)turnier.getPrintedAttr()).intValue();
            ((DBAttrInt)turnier.getPrintedAttr()).setValue((255 - flag) & printed);
            turnier.syncMitDB(dbCon);
            // Bit 0 is read back after the save. A cleared bit selects image 9 of imageList1; a
            // set bit selects image 10.
            if ((((DBAttrInt)turnier.getPrintedAttr()).intValue() & 1) == 0)
            {
                buttonImage = imageList1.Images[9];
            }
            else
            {
                buttonImage = imageList1.Images[10];
            }
            btnStartNoNeuvergabe.Image = buttonImage;
        }

    }
}
