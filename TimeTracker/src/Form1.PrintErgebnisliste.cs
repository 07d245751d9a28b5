/*
 * Builds a printable final-results list for the competition type chosen on the evaluation tab and
 * opens it in the print preview. It reads a text template from gesamtergebnis.rpc, cuts out the
 * header, the page footer and the section for the chosen discipline, and splits that section into
 * a page body, group and age-class header snippets, and a per-row snippet. It then walks the
 * matching result rows from the database and appends filled-in snippets to bufReport while
 * tracking posX/posY and a line count. Each full page is moved into report with its footer and a
 * "<morepages>" or "<lastpage>" marker, and the finished text goes to printBuf. fillWkElHeader
 * fills the page-level placeholders and getWkElTeamText formats one team as handler and dog for
 * the team-based disciplines.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DBFramework;
using LanviTix;

namespace TimeTracker
{
	public partial class Form1 : Form
	{
      /// <summary>
      /// Click handler that produces the whole results printout. It needs a successful print dialog
      /// and an existing template file; otherwise it returns without output. All layout state lives
      /// in the locals below, while the page text is built in the shared fields bufReport and
      /// report.
      /// </summary>
      private void btnPrtWkEl_Click(object sender, EventArgs e)
      {
        // stepX/stepY are per-row offsets and rowsPerPage is the page capacity, all read from the
        // template's repeat tag. posX/posY are the running print position, lineCnt counts lines on
        // the current page, and rowCnt counts the rows printed in the current run.
        int stepX = 0;
        int stepY = 0;
        int rowsPerPage = 0;
        int pageCnt = 0;
        int posX = 0;
        int posY = 0;
        int lineCnt = 0;
        int rowCnt = 0;
        int lastRun;
        int lastAk;
        Turnier tur;
        Verein vrn;
        string discipline;
        string gender;
        string lastGender;
        string lastGroup;
        string groupText;
        bool isVierkampf = false;
        bool isSprintVierkampf = false;
        bool isGeLa;
        bool isCaniCross;
        bool isBikeJoering;
        bool isDogScooter;
        // The tournament and its organising club supply the date and organiser text that fill the
        // page header.
        tur = Turnier.getTurnierById(dbCon, turnierId);
        vrn = Verein.getVereinById(dbCon, tur.getVeranstalterIdAttr().intValue());
        // The combo box text is only a starting value. Each tab check below that matches the
        // selected tab overwrites it with the exact name used for the template section and for
        // picking the query.
        discipline = cbWkDisziplin.Text.ToLower();
        if (tabAuswertung.SelectedTab.Equals(tabAuswVk))
        {
          discipline = "Vierkampf";
          isVierkampf = true;
        }
        if (tabAuswertung.SelectedTab.Equals(tabAuswSVk))
        {
          discipline = "Sprint Vierkampf";
          isSprintVierkampf = true;
        }
        if (tabAuswertung.SelectedTab.Equals(tabAuswDreikampf))
        {
          discipline = "Dreikampf";
        }
        if (tabAuswertung.SelectedTab.Equals(tabAuswCsc))
        {
          discipline = "CSC";
        }
        if (tabAuswertung.SelectedTab.Equals(tabAuswShy))
        {
          discipline = "Shorty";
        }
        if (tabAuswertung.SelectedTab.Equals(tabAuswHl))
        {
          discipline = "Hindernislauf";
        }
        // The four if/else pairs from here on set their flags to false when their tab is not
        // selected. These flags decide whether the run loop below makes several passes, per course
        // and per gender, or only one.
        if (tabAuswertung.SelectedTab.Equals(tabAuswGl))
        {
          discipline = "Geländelauf";
          isGeLa = true;
        }
        else
        {
          isGeLa = false;
        }
        if (tabAuswertung.SelectedTab.Equals(tabAuswCaniCross))
        {
          discipline = "CaniCross";
          isCaniCross = true;
        }
        else
        {
          isCaniCross = false;
        }
        if (tabAuswertung.SelectedTab.Equals(tabAuswBikeJoering))
        {
          discipline = "BikeJöring";
          isBikeJoering = true;
        }
        else
        {
          isBikeJoering = false;
        }
        if (tabAuswertung.SelectedTab.Equals(tabAuswDogScooter))
        {
          discipline = "DogScooter";
          isDogScooter = true;
        }
        else
        {
          isDogScooter = false;
        }
        // Portrait page with small left and top margins. The print dialog starts with pages 1 to
        // 10 preselected.
        prtDoc.DefaultPageSettings.Landscape = false;
        prtDoc.DefaultPageSettings.Margins = new Margins(10, 0, 10, 0);
        prtDoc.PrinterSettings.PrintRange = PrintRange.SomePages;
        prtDoc.PrinterSettings.MinimumPage = 1;
        prtDoc.PrinterSettings.MaximumPage = 10;
        prtDlgOrg.Document = prtDoc;
        // If the user cancels the print dialog, nothing is built or previewed.
        if (prtDlgOrg.ShowDialog() == DialogResult.OK)
        {
          // The template is rebuilt from disk on every click, so changes to the file take effect
          // without restarting the program.
          string reportFile = string.Concat(ReportPath, "gesamtergebnis.rpc");
          if (File.Exists(reportFile))
          {
            // FileShare.ReadWrite lets the file be read even while another process has it open for
            // writing.
            FileStream fileStream = new FileStream(reportFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            StreamReader streamReader = new StreamReader(fileStream);
            bufReport = "";
            // ReadLine drops line breaks, so the whole template ends up as one long line. This
            // lets the single-line regexes below match across what were separate lines in the
            // file.
            if (streamReader.Peek() != -1)
            {
              do
              {
                bufReport = string.Concat(bufReport, streamReader.ReadLine());
              }
              while (streamReader.Peek() != -1);
            }
            streamReader.Close();
            fileStream.Close();
            // Each extraction replaces the whole buffer with the text captured between a tag pair.
            // The IndexOf guards matter because Regex.Replace returns its input unchanged when
            // nothing matches, which would otherwise yield the whole file instead of an empty
            // string.
            string header = (bufReport.IndexOf("<header>") <= -1 ? "" : Regex.Replace(bufReport, ".*?<header>(.*?)</header>.*$", "$1"));
            string pagesFooter = Regex.Replace(bufReport, ".*?<pages>(.*?)</pages>.*$", "$1");
            // This picks the total page count from the row count of the entry grid: more than
            // 34 rows gives "2", otherwise "1". $pages is replaced in pagesFooter itself before any
            // page is written, so every page shows it and "$page" below does not also match it.
            pagesFooter = Regex.Replace(pagesFooter, "\\$pages", (dgvListenEingabe.Rows.Count > 34 ? "2" : "1"));
            // The section tag is the discipline name itself, for example
            // <Dreikampf>...</Dreikampf>. If the tab text has no matching section, section stays
            // empty and so do every snippet derived from it.
            string section = (bufReport.IndexOf(string.Concat(string.Concat("<", discipline), ">")) <= -1 ? "" : Regex.Replace(bufReport, string.Concat(string.Concat(string.Concat(string.Concat(".*?<", discipline), ">(.*?)</"), discipline), ">.*$"), "$1"));
            string sectionBody = section;
            // repeat1 is the group header snippet and repeat2 is the age-class header snippet.
            // Both are inserted with setPositionsInReport at the current position when the group
            // or the age class changes.
            string repeat1 = (section.IndexOf("<repeat1>") <= -1 ? "" : Regex.Replace(section, ".*?<repeat1>(.*?)</repeat1>.*$", "$1"));
            string repeat2 = (section.IndexOf("<repeat2>") <= -1 ? "" : Regex.Replace(section, ".*?<repeat2>(.*?)</repeat2>.*$", "$1"));
            // Captures the text between the first <repeat...> opening tag and </repeat>. After the
            // nested repeat1/repeat2 blocks are stripped from it below, it becomes the template
            // appended once per result row.
            string repeatRaw = (section.IndexOf("<repeat") <= -1 ? "" : Regex.Replace(section, ".*?<repeat.*?>(.*?)</repeat>.*$", "$1"));
            string repeatRow = repeatRaw;
            string lastPageFooter = Regex.Replace(section, ".*?</repeat>(.*$)", "$1");
            // Without a repeat block, stepX, stepY and rowsPerPage stay 0. In that case lineCnt >=
            // rowsPerPage is true after the first row, so every row triggers a page flush.
            if (!repeatRaw.Equals(""))
            {
              repeatRow = Regex.Replace(repeatRaw, "<repeat1>.*?</repeat1>", "");
              repeatRow = Regex.Replace(repeatRow, "<repeat2>.*?</repeat2>", "");
              // The x= and y= values must be digits followed by whitespace inside the tag, for
              // example <repeat x=0 y=3 r=40>. If a pattern does not match, the unchanged section
              // reaches Convert.ToInt32, which throws a FormatException.
              stepX = Convert.ToInt32(Regex.Replace(section, ".*?<repeat x=(\\d+)\\s.*?>.*$", "$1"));
              stepY = Convert.ToInt32(Regex.Replace(section, ".*?<repeat.*?y=(\\d+)\\s.*?>.*$", "$1"));
              // r= takes everything up to the closing '>', so it must be the last attribute in the
              // tag.
              rowsPerPage = Convert.ToInt32(Regex.Replace(section, ".*?<repeat.*?r=(.*?)>.*$", "$1"));
              // sectionBody is the section text before the repeat block. It is the per-page frame
              // that is combined with header and filled by fillWkElHeader.
              sectionBody = Regex.Replace(section, "(.*?)<repeat.*$", "$1");
            }
            // Each discipline uses its own sort order. The gender and group breaks below rely on
            // that order: rows of one gender, group and age class must come together, or the
            // headers would repeat.
            DataTable resultTable = null;
            if (discipline.Equals("Vierkampf"))
            {
              resultTable = VK.getVkResultsByTurnierId(dbCon, "gender desc, gruppe asc, ak asc, platz asc", turnierId, 0);
            }
            if (discipline.Equals("Sprint Vierkampf"))
            {
              resultTable = VK.getVkResultsByTurnierId(dbCon, "gender desc, gruppe asc, ak asc, platz asc", turnierId, 4);
            }
            if (discipline.Equals("Dreikampf"))
            {
              resultTable = DK.getDkResultsByTurnierId(dbCon, "gender desc, gruppe asc, ak asc, platz asc", turnierId, 0);
            }
            if (discipline.Equals("CSC"))
            {
              resultTable = CSC.getResultsByTurnierId(dbCon, "ak asc, disqualifiziert, gesamtms, platz asc", turnierId);
            }
            if (discipline.Equals("Shorty"))
            {
              resultTable = SHY.getResultsByTurnierId(dbCon, "ak asc, disqualifiziert, gesamtms, platz asc", turnierId);
            }
            if (discipline.Equals("Geländelauf"))
            {
              resultTable = GL.getResultsByTurnierId(dbCon, "gender desc, ak asc, zeit_gl1 asc, zeit_gl2 asc, zeit_gl5 asc, platz asc", turnierId);
            }
            if (discipline.Equals("CaniCross"))
            {
              resultTable = GL.getResultsByTurnierId(dbCon, "gender desc, ak asc, zeit_ccs asc, zeit_cck asc, zeit_ccl asc, platz asc", turnierId);
            }
            if (discipline.Equals("BikeJöring"))
            {
              resultTable = GL.getResultsByTurnierId(dbCon, "gender desc, ak asc, zeit_bjs asc, zeit_bjk asc, zeit_bjl asc, platz asc", turnierId);
            }
            if (discipline.Equals("DogScooter"))
            {
              resultTable = GL.getResultsByTurnierId(dbCon, "gender desc, ak asc, zeit_dss asc, zeit_dsk asc, zeit_dsl asc, platz asc", turnierId);
            }
            if (discipline.Equals("Hindernislauf"))
            {
              resultTable = HL.getResultsByTurnierId(dbCon, "gender desc, ak asc, gesamt asc, platz asc", turnierId);
            }
            // Filtering is done on this view per run, so the database is queried only once for all
            // runs and both genders.
            DataView resultView = new DataView(resultTable);
            lastAk = 0;
            lastRun = 0;
            lastGender = null;
            groupText = null;
            lastGroup = null;
            int maxRun;
            // The single-course disciplines make one pass, with maxRun 2 meaning run = 1 only.
            // Geländelauf, CaniCross, BikeJöring and DogScooter start with women ("w") and iterate
            // over the runs 1, 2 and 5.
            if (!isGeLa && !isCaniCross && !isBikeJoering && !isDogScooter)
            {
              maxRun = 2;
              gender = "";
            }
            else
            {
              maxRun = 6;
              gender = "w";
            }
            // The loop variable is changed inside the body. 3 jumps to 5, so the runs are 1, 2 and
            // 5. Resetting run to 0 at the gender switch restarts the loop at 1 for "m".
            for (int run = 1; run < maxRun; run++)
            {
              if (run == 3)
              {
                run = 5;
              }
              // The run maps to the course suffix 1 → "s", 2 → "k", 5 → "l". Geländelauf uses the
              // run number itself, so its columns are zeit_gl1, zeit_gl2 and zeit_gl5.
              string runSuffix = (run == 1 ? "s" : (run == 2 ? "k" : "l"));
              string timeColumn = null;
              if (isGeLa)
              {
                timeColumn = string.Concat("gl", run.ToString());
              }
              else if (isCaniCross)
              {
                timeColumn = string.Concat("cc", runSuffix);
              }
              else if (isBikeJoering)
              {
                timeColumn = string.Concat("bj", runSuffix);
              }
              else if (isDogScooter)
              {
                timeColumn = string.Concat("ds", runSuffix);
              }
              // For the multi-course disciplines, the filter keeps rows of the current gender with
              // a positive time on this course. For example, CaniCross run 2 for women gives
              // "zeit_cck > 0 AND gender ='w'". All other disciplines get an empty filter here.
              resultView.RowFilter = (timeColumn == null ? "" : string.Concat(string.Concat(string.Concat(string.Concat("zeit_", timeColumn), " > 0 AND gender ='"), gender), "'"));
              // The two Vierkampf variants replace that filter with a group condition on gruppe,
              // so both use the same VK query and differ only in the rows shown.
              if (isSprintVierkampf)
              {
                resultView.RowFilter = "gruppe = 4";
              }
              else if (isVierkampf)
              {
                resultView.RowFilter = "gruppe < 4";
              }
              // Each row first emits any group or age-class header it needs, then its own row
              // snippet. After that the page counters advance, and a page is flushed when it is
              // full.
              foreach (DataRowView row in resultView)
              {
                // CSC and Shorty pages have no gender or group breaks. They only build a fresh
                // page frame when lineCnt is 0, which happens at the start and after every page
                // flush.
                if (discipline.Equals("CSC"))
                {
                  if (lineCnt == 0)
                  {
                    // The first $disziplin is replaced with the discipline name through the lazy
                    // prefix capture, and the next line removes any further $disziplin
                    // placeholders. $gender is cleared because these lists are not split by
                    // gender.
                    bufReport = string.Concat(string.Concat(header, repeatRow), sectionBody);
                    bufReport = Regex.Replace(bufReport, "(^.*?)\\$disziplin(.*$)", "$1CSC$2");
                    bufReport = Regex.Replace(bufReport, "\\$disziplin", "");
                    bufReport = Regex.Replace(bufReport, "\\$veranstaltungsdatum", Regex.Replace(tur.getDatumAttr().toString(), "(\\d\\d\\d\\d)(\\d\\d)(\\d\\d)", "$3.$2.$1"));
                    bufReport = Regex.Replace(bufReport, "\\$veranstalter", vrn.getVereinAttr().toString());
                    bufReport = Regex.Replace(bufReport, "\\$gender", "");
                    bufReport = string.Concat(bufReport, setPositionsInReport(repeat1, posX, posY));
                    posY = posY + 2;
                    bufReport = string.Concat(bufReport, setPositionsInReport(repeat2, posX, posY));
                    bufReport = Regex.Replace(bufReport, "\\$disziplintyp", string.Concat(string.Concat(discipline, " "), groupText));
                  }
                  else
                  {
                    // Later CSC rows add another age-class header four units further down, using
                    // the position already advanced by the previous row.
                    posY = posY + 4;
                    bufReport = string.Concat(bufReport, setPositionsInReport(repeat2, posX, posY));
                  }
                }
                else if (discipline.Equals("Shorty"))
                {
                  if (lineCnt == 0)
                  {
                    bufReport = string.Concat(string.Concat(header, repeat1), sectionBody);
                    bufReport = Regex.Replace(bufReport, "(^.*?)\\$disziplin(.*$)", "$1Shorty$2");
                    bufReport = Regex.Replace(bufReport, "\\$disziplin", "");
                    bufReport = Regex.Replace(bufReport, "\\$veranstaltungsdatum", Regex.Replace(tur.getDatumAttr().toString(), "(\\d\\d\\d\\d)(\\d\\d)(\\d\\d)", "$3.$2.$1"));
                    bufReport = Regex.Replace(bufReport, "\\$veranstalter", vrn.getVereinAttr().toString());
                    bufReport = Regex.Replace(bufReport, "\\$gender", "");
                    bufReport = string.Concat(bufReport, setPositionsInReport(repeat1, posX, posY));
                    posY = posY + 2;
                    bufReport = string.Concat(bufReport, setPositionsInReport(repeat2, posX, posY));
                    bufReport = Regex.Replace(bufReport, "\\$disziplintyp", string.Concat(string.Concat(discipline, " "), groupText));
                  }
                }
                else if (!discipline.Equals("Vierkampf") && !isSprintVierkampf)
                {
                  // Dreikampf breaks on gender first and then on group. The gender break flushes
                  // the previous page if anything has been placed on it, which is checked with
                  // posY > 0.
                  if (discipline.Equals("Dreikampf"))
                  {
                    gender = (row["gender"] != null ? row["gender"].ToString() : "");
                    groupText = (row["gruppe"] != null ? row["gruppe"].ToString() : "");
                    DK.getDkResultsByTurnierAndTeamId(dbCon, turnierId, Convert.ToInt32(row["teamid"]), Convert.ToInt32(groupText));
                    // lastGender is null before the first row, so the first row always starts a
                    // page frame. posY is still 0 at that point, so no empty page is flushed.
                    if (!gender.Equals(lastGender))
                    {
                      if (posY > 0)
                      {
                        pageCnt = pageCnt + 1;
                        prtDoc.DocumentName = string.Concat(string.Concat(string.Concat("Endergebniss ", discipline), (lastGender.Equals("w") ? " Damen " : " Herren ")), pageCnt.ToString());
                        report = string.Concat(report, string.Concat(string.Concat(bufReport, Regex.Replace(pagesFooter, "\\$page", pageCnt.ToString())), "<morepages>"));
                        lineCnt = 0;
                        posY = 0;
                      }
                      bufReport = fillWkElHeader(string.Concat(header, sectionBody), discipline, tur, vrn, gender);
                      pageCnt = 0;
                    }
                    // The group header is placed four units plus one step below the last line.
                    // lastAk is reset so that the first age class of the new group always gets its
                    // header.
                    if (!groupText.Equals(lastGroup))
                    {
                      posY = stepY + posY + 4;
                      bufReport = string.Concat(bufReport, setPositionsInReport(repeat1, posX, posY));
                      bufReport = Regex.Replace(bufReport, "\\$disziplintyp", string.Concat(string.Concat(discipline, " "), groupText));
                      lastGroup = groupText;
                      lastAk = 0;
                    }
                  }
                  else if (discipline.Equals("Hindernislauf"))
                  {
                    // Hindernislauf breaks only on gender and has no group header, so its rows go
                    // straight under the age-class headers.
                    gender = (row["gender"] != null ? row["gender"].ToString() : "");
                    HL.getResultByTurnierAndTeamId(dbCon, turnierId, Convert.ToInt32(row["teamid"]));
                    if (!gender.Equals(lastGender))
                    {
                      if (posY > 0)
                      {
                        pageCnt = pageCnt + 1;
                        prtDoc.DocumentName = string.Concat(string.Concat(string.Concat("Endergebniss ", discipline), (lastGender.Equals("w") ? " Damen " : " Herren ")), pageCnt.ToString());
                        report = string.Concat(report, string.Concat(string.Concat(bufReport, Regex.Replace(pagesFooter, "\\$page", pageCnt.ToString())), "<morepages>"));
                        lineCnt = 0;
                        posY = 0;
                      }
                      bufReport = fillWkElHeader(string.Concat(header, sectionBody), discipline, tur, vrn, gender);
                      pageCnt = 0;
                    }
                  }
                  else if (isGeLa || isCaniCross || isBikeJoering || isDogScooter)
                  {
                    // groupText holds the run number, so the course header below is emitted once
                    // per run and gender. rowCnt is reset here and again in that header block, so
                    // after the loop it counts exactly the rows of this run and gender.
                    gender = (row["gender"] != null ? row["gender"].ToString() : "");
                    groupText = run.ToString();
                    GL.getResultByTurnierAndTeamId(dbCon, turnierId, Convert.ToInt32(row["teamid"]));
                    if (!gender.Equals(lastGender))
                    {
                      rowCnt = 0;
                      if (posY > 0)
                      {
                        prtDoc.DocumentName = string.Concat(string.Concat(string.Concat(string.Concat("Endergebniss ", discipline), " "), (lastGender.Equals("w") ? " Damen " : " Herren ")), pageCnt.ToString());
                        report = string.Concat(report, string.Concat(string.Concat(bufReport, Regex.Replace(pagesFooter, "\\$page", pageCnt.ToString())), "<morepages>"));
                        lineCnt = 0;
                        posY = 0;
                      }
                      bufReport = fillWkElHeader(string.Concat(header, sectionBody), discipline, tur, vrn, gender);
                      pageCnt = 0;
                    }
                    // The course length is found from which time column is positive. With the rows
                    // already filtered to this run, it gives the length of the current course.
                    // Geländelauf uses fixed 1000, 2000 or 5000 m, and the others read the lengths
                    // stored on the tournament. Convert.ToInt16 throws an OverflowException for
                    // values above 32767.
                    int distance = 0;
                    if (isGeLa)
                    {
                      distance = (Convert.ToInt16(row["zeit_gl1"].ToString()) > 0 ? 1000 : (Convert.ToInt16(row["zeit_gl2"].ToString()) > 0 ? 2000 : 5000));
                    }
                    if (isCaniCross)
                    {
                      if (Convert.ToInt16(row["zeit_ccs"].ToString()) > 0)
                      {
                        distance = tur.getCcSLengthAttr().intValue();
                      }
                      else
                      {
                        distance = (Convert.ToInt16(row["zeit_cck"].ToString()) > 0 ? tur.getCcKLengthAttr().intValue() : tur.getCcLLengthAttr().intValue());
                      }
                    }
                    if (isBikeJoering)
                    {
                      if (Convert.ToInt16(row["zeit_bjs"].ToString()) > 0)
                      {
                        distance = tur.getBjSLengthAttr().intValue();
                      }
                      else
                      {
                        distance = (Convert.ToInt16(row["zeit_bjk"].ToString()) > 0 ? tur.getBjKLengthAttr().intValue() : tur.getBjLLengthAttr().intValue());
                      }
                    }
                    if (isDogScooter)
                    {
                      if (Convert.ToInt16(row["zeit_dss"].ToString()) > 0)
                      {
                        distance = tur.getDsSLengthAttr().intValue();
                      }
                      else
                      {
                        distance = (Convert.ToInt16(row["zeit_dsk"].ToString()) > 0 ? tur.getDsKLengthAttr().intValue() : tur.getDsLLengthAttr().intValue());
                      }
                    }
                    // The course header also repeats when the gender changes within the same run
                    // number, because men restart at run 1 after the women have finished.
                    if (!groupText.Equals(lastGroup) || !gender.Equals(lastGender))
                    {
                      posY = stepY + posY + 4;
                      bufReport = string.Concat(bufReport, setPositionsInReport(repeat1, posX, posY));
                      string distanceText;
                      // Geländelauf labels the course by the run number in km, for example
                      // "Geländelauf 5 km". The others get the course name with the length from
                      // the tournament, for example "CaniCross - Kurzstrecke (3000m)" when the
                      // short course length is 3000.
                      if (isGeLa)
                      {
                        distanceText = string.Concat(run.ToString(), " km");
                      }
                      else
                      {
                        string courseText = (run == 1 ? "- Sprint" : (run == 2 ? "- Kurzstrecke" : "- Langstrecke"));
                        distanceText = string.Concat(string.Concat(string.Concat(courseText, " ("), distance.ToString()), "m)");
                      }
                      bufReport = Regex.Replace(bufReport, "\\$disziplintyp", string.Concat(string.Concat(discipline, " "), distanceText));
                      lastGroup = groupText;
                      lastAk = 0;
                      rowCnt = 0;
                    }
                  }
                }
                else
                {
                  // Vierkampf and Sprint Vierkampf break on gender and on gruppe. groupText must
                  // be numeric here because it is converted with Convert.ToInt32.
                  gender = (row["gender"] != null ? row["gender"].ToString() : "");
                  groupText = (row["gruppe"] != null ? row["gruppe"].ToString() : "");
                  VK.getVkResultsByTurnierAndTeamId(dbCon, turnierId, Convert.ToInt32(row["teamid"]), Convert.ToInt32(groupText));
                  // Unlike the other branches, a gender change after the first page flushes the
                  // page and immediately writes the new group header at stepY + 4. Setting
                  // lastGroup stops the group check below from adding a second header.
                  if (!gender.Equals(lastGender))
                  {
                    if (posY > 0)
                    {
                      pageCnt = pageCnt + 1;
                      prtDoc.DocumentName = string.Concat(string.Concat(string.Concat("Endergebniss ", discipline), (lastGender.Equals("w") ? " Damen " : " Herren ")), pageCnt.ToString());
                      report = string.Concat(report, string.Concat(string.Concat(bufReport, Regex.Replace(pagesFooter, "\\$page", pageCnt.ToString())), "<morepages>"));
                      bufReport = fillWkElHeader(string.Concat(header, sectionBody), discipline, tur, vrn, gender);
                      lineCnt = 0;
                      posY = stepY + 4;
                      bufReport = string.Concat(bufReport, setPositionsInReport(repeat1, posX, posY));
                      bufReport = Regex.Replace(bufReport, "\\$disziplintyp", string.Concat(string.Concat(discipline, " "), groupText));
                      lastGroup = groupText;
                      lastAk = 0;
                    }
                    else
                    {
                      bufReport = fillWkElHeader(string.Concat(header, sectionBody), discipline, tur, vrn, gender);
                      pageCnt = 0;
                    }
                  }
                  // A new group inside the same gender continues on the current page, below what
                  // is already there.
                  if (!groupText.Equals(lastGroup))
                  {
                    posY = stepY + posY + 4;
                    bufReport = string.Concat(bufReport, setPositionsInReport(repeat1, posX, posY));
                    bufReport = Regex.Replace(bufReport, "\\$disziplintyp", string.Concat(string.Concat(discipline, " "), groupText));
                    lastGroup = groupText;
                    lastAk = 0;
                  }
                }
                // An age-class change inserts the repeat2 header two units plus one step further
                // down. It counts as a line, so age-class headers also use up page capacity.
                int ak = Convert.ToInt32(row["ak"].ToString());
                if (ak != lastAk)
                {
                  posY = stepY + posY + 2;
                  lineCnt = lineCnt + 1;
                  bufReport = string.Concat(bufReport, setPositionsInReport(repeat2, posX, posY));
                  // The description is cut before two whitespace characters followed by "(". For
                  // example, "Name  (extra)" prints as "Name". An age class of 0, or one not
                  // found, prints empty.
                  Altersklasse altersklasse = Altersklasse.getAltersklasseById(dbCon, Convert.ToInt32(row["ak"].ToString()));
                  bufReport = Regex.Replace(bufReport, "\\$ak", (ak > 0 && altersklasse != null ? Regex.Replace(altersklasse.getBeschreibungAttr().toString(), "(.*?)\\s{2}\\(.*$", "$1") : ""));
                }
                // The row snippet is appended and setPositionsInReport is then applied to the
                // whole buffer at the current posX/posY. The placeholder replacements below change
                // the first occurrence onward across the whole bufReport.
                bufReport = string.Concat(bufReport, repeatRow);
                bufReport = setPositionsInReport(bufReport, posX, posY);
                lastAk = ak;
                lastGender = gender;
                // disqualifiziert controls the output. 0 prints the real values, 1 prints " dis",
                // and any other value prints "Abbruch", with places shown as dashes.
                int dis = Convert.ToInt16(row["disqualifiziert"].ToString());
                // Every branch except Vierkampf, Sprint Vierkampf and Dreikampf fills placeholders
                // specific to its discipline. Those three share the points layout in the final
                // else.
                if (!isVierkampf && !isSprintVierkampf && !discipline.Equals("Dreikampf"))
                {
                  if (discipline.Equals("Hindernislauf"))
                  {
                    Team team = Team.getTeamById(dbCon, Convert.ToInt32(row["teamid"].ToString()));
                    Hundefuehrer hundefuehrer = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
                    Hund hund = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());
                    string handlerName = string.Concat(string.Concat(hundefuehrer.getVornameAttr().toString(), " "), hundefuehrer.getNachnameAttr().toString());
                    string dogName = hund.getNameAttr().toString();
                    bufReport = Regex.Replace(bufReport, "\\$startnr", row["startnr"].ToString());
                    // A stored place of 999 is printed as "unv." rather than as a number.
                    bufReport = Regex.Replace(bufReport, "\\$platz", (dis != 0 ? "--" : (row["platz"].ToString().Equals("999") ? "unv." : row["platz"].ToString())));
                    bufReport = Regex.Replace(bufReport, "\\$hf", handlerName);
                    bufReport = Regex.Replace(bufReport, "\\$hund", dogName);
                    bufReport = Regex.Replace(bufReport, "\\$fehler1", (dis != 0 ? "0" : row["pkt_r1"].ToString()));
                    bufReport = Regex.Replace(bufReport, "\\$zeit1", (dis != 0 ? "0" : row["zeit_r1"].ToString()));
                    bufReport = Regex.Replace(bufReport, "\\$fehler2", (dis != 0 ? "0" : row["pkt_r2"].ToString()));
                    bufReport = Regex.Replace(bufReport, "\\$zeit2", (dis != 0 ? "0" : row["zeit_r2"].ToString()));
                    // $gesamt shows the total from the row only when there was no
                    // disqualification.
                    bufReport = Regex.Replace(bufReport, "\\$gesamt", (dis == 0 ? row["gesamt"].ToString() : (dis == 1 ? " dis" : "Abbruch")));
                  }
                  else if (discipline.Equals("CSC"))
                  {
                    Team team1 = Team.getTeamById(dbCon, Convert.ToInt32(row["teamid1"].ToString()));
                    string teamText1 = getWkElTeamText(team1);
                    Team team2 = Team.getTeamById(dbCon, Convert.ToInt32(row["teamid2"].ToString()));
                    string teamText2 = getWkElTeamText(team2);
                    Team team3 = Team.getTeamById(dbCon, Convert.ToInt32(row["teamid3"].ToString()));
                    string teamText3 = getWkElTeamText(team3);
                    // The CSC error count is the sum of both error columns and the false-start
                    // value. For example, 2 + 1 + 3 prints 6. A disqualified team prints 0.
                    int errors = Convert.ToInt16(row["pkt_r1"].ToString()) + (Convert.ToInt16(row["fruehstart"].ToString()) + Convert.ToInt16(row["pkt_r2"].ToString()));
                    Altersklasse altersklasse = Altersklasse.getAltersklasseById(dbCon, Convert.ToInt32(row["ak"].ToString()));
                    bufReport = Regex.Replace(bufReport, "\\$ak", (ak > 0 && altersklasse != null ? Regex.Replace(altersklasse.getBeschreibungAttr().toString(), "(.*?)\\s{2}\\(.*$", "$1") : ""));
                    bufReport = Regex.Replace(bufReport, "\\$startnr", row["startnr"].ToString());
                    bufReport = Regex.Replace(bufReport, "\\$platz", (dis != 0 ? "--" : (row["platz"].ToString().Equals("999") ? "unv." : row["platz"].ToString())));
                    bufReport = Regex.Replace(bufReport, "\\$platz", (dis != 0 ? "--" : row["platz"].ToString()));
                    bufReport = Regex.Replace(bufReport, "\\$mannschaft", team3.getCscMannschaftAttr().toString());
                    bufReport = Regex.Replace(bufReport, "\\$team1", teamText1);
                    bufReport = Regex.Replace(bufReport, "\\$team2", teamText2);
                    bufReport = Regex.Replace(bufReport, "\\$team3", teamText3);
                    bufReport = Regex.Replace(bufReport, "\\$fehler", (dis != 0 ? "0" : errors.ToString()));
                    // The total time is printed with two decimals, for example 41.5 → "41.50". The
                    // number format follows the current culture.
                    bufReport = Regex.Replace(bufReport, "\\$zeit", (dis == 0 ? string.Format("{0:f2}", Convert.ToSingle(row["gesamt"].ToString())) : (dis == 1 ? " dis" : "Abbruch")));
                  }
                  else if (discipline.Equals("Shorty"))
                  {
                    Team team1 = Team.getTeamById(dbCon, Convert.ToInt32(row["teamid1"].ToString()));
                    string teamText1 = getWkElTeamText(team1);
                    Team team2 = Team.getTeamById(dbCon, Convert.ToInt32(row["teamid2"].ToString()));
                    string teamText2 = getWkElTeamText(team2);
                    int errors = Convert.ToInt16(row["pkt_r1"].ToString()) + (Convert.ToInt16(row["fruehstart"].ToString()) + Convert.ToInt16(row["pkt_r2"].ToString()));
                    Altersklasse altersklasse = Altersklasse.getAltersklasseById(dbCon, Convert.ToInt32(row["ak"].ToString()));
                    bufReport = Regex.Replace(bufReport, "\\$ak", (ak > 0 && altersklasse != null ? Regex.Replace(altersklasse.getBeschreibungAttr().toString(), "(.*?)\\s{2}\\(.*$", "$1") : ""));
                    bufReport = Regex.Replace(bufReport, "\\$startnr", row["startnr"].ToString());
                    bufReport = Regex.Replace(bufReport, "\\$platz", (dis != 0 ? "--" : row["platz"].ToString()));
                    bufReport = Regex.Replace(bufReport, "\\$mannschaft", team2.getShyMannschaftAttr().toString());
                    bufReport = Regex.Replace(bufReport, "\\$team1", teamText1);
                    bufReport = Regex.Replace(bufReport, "\\$team2", teamText2);
                    bufReport = Regex.Replace(bufReport, "\\$fehler", (dis != 0 ? "0" : errors.ToString()));
                    bufReport = Regex.Replace(bufReport, "\\$zeit", (dis == 0 ? string.Format("{0:f2}", Convert.ToSingle(row["gesamt"].ToString())) : (dis == 1 ? " dis" : "Abbruch")));
                  }
                  else if (isGeLa || isCaniCross || isBikeJoering || isDogScooter)
                  {
                    Team team = Team.getTeamById(dbCon, Convert.ToInt32(row["teamid"].ToString()));
                    Hundefuehrer hundefuehrer = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
                    Hund hund = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());
                    string handlerName = string.Concat(string.Concat(hundefuehrer.getVornameAttr().toString(), " "), hundefuehrer.getNachnameAttr().toString());
                    string dogName = hund.getNameAttr().toString();
                    bufReport = Regex.Replace(bufReport, "\\$startnr", row["startnr"].ToString());
                    // Each multi-course discipline has its own place column (platzcc, platzbj,
                    // platzds). Geländelauf uses plain platz.
                    string placeColumn = string.Concat("platz", (isCaniCross ? "cc" : (isBikeJoering ? "bj" : (isDogScooter ? "ds" : ""))));
                    bufReport = Regex.Replace(bufReport, "\\$platz", (dis != 0 ? "--" : (row[placeColumn].ToString().Equals("999") ? "unv." : row[placeColumn].ToString())));
                    bufReport = Regex.Replace(bufReport, "\\$hf", handlerName);
                    bufReport = Regex.Replace(bufReport, "\\$hund", dogName);
                    // Times are whole seconds shown as m:ss. For example, 125 gives minutes 2 and
                    // remainder 5, which prints "2:05".
                    int seconds = Convert.ToInt16(row[string.Concat("zeit_", timeColumn)].ToString());
                    int minutes = seconds / 60;
                    string runTime = string.Format("{0}:{1:d02}", minutes, seconds - minutes * 60);
                    bufReport = Regex.Replace(bufReport, "\\$laufzeit", (dis == 0 ? runTime : (dis == 1 ? " dis" : "Abbruch")));
                    // lastRun becomes the highest run (1, 2 or 5) whose participant-count label on
                    // the form is above zero, because later checks overwrite earlier ones. The
                    // end-of-run test uses it to switch from women to men after their last course
                    // that has starters.
                    if (Convert.ToInt16(lTurG1Cnt.Text) > 0 && isGeLa)
                    {
                      lastRun = 1;
                    }
                    if (Convert.ToInt16(lTurG2Cnt.Text) > 0 && isGeLa)
                    {
                      lastRun = 2;
                    }
                    if (Convert.ToInt16(lTurG5Cnt.Text) > 0 && isGeLa)
                    {
                      lastRun = 5;
                    }
                    if (Convert.ToInt16(lTurCCSCnt.Text) > 0 && isCaniCross)
                    {
                      lastRun = 1;
                    }
                    if (Convert.ToInt16(lTurCCKCnt.Text) > 0 && isCaniCross)
                    {
                      lastRun = 2;
                    }
                    if (Convert.ToInt16(lTurCCLCnt.Text) > 0 && isCaniCross)
                    {
                      lastRun = 5;
                    }
                    if (Convert.ToInt16(lTurBJSCnt.Text) > 0 && isBikeJoering)
                    {
                      lastRun = 1;
                    }
                    if (Convert.ToInt16(lTurBJKCnt.Text) > 0 && isBikeJoering)
                    {
                      lastRun = 2;
                    }
                    if (Convert.ToInt16(lTurBJLCnt.Text) > 0 && isBikeJoering)
                    {
                      lastRun = 5;
                    }
                    if (Convert.ToInt16(lTurDSSCnt.Text) > 0 && isDogScooter)
                    {
                      lastRun = 1;
                    }
                    if (Convert.ToInt16(lTurDSKCnt.Text) > 0 && isDogScooter)
                    {
                      lastRun = 2;
                    }
                    if (Convert.ToInt16(lTurDSLCnt.Text) > 0 && isDogScooter)
                    {
                      lastRun = 5;
                    }
                  }
                }
                else
                {
                  Team team = Team.getTeamById(dbCon, Convert.ToInt32(row["teamid"].ToString()));
                  Hundefuehrer hundefuehrer = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
                  Hund hund = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());
                  string handlerName = string.Concat(string.Concat(hundefuehrer.getVornameAttr().toString(), " "), hundefuehrer.getNachnameAttr().toString());
                  string dogName = hund.getNameAttr().toString();
                  bufReport = Regex.Replace(bufReport, "\\$startnr", row["startnr"].ToString());
                  // In the points lists, both a disqualification and a place of 999 print "---" as
                  // the place.
                  bufReport = Regex.Replace(bufReport, "\\$platz", (dis != 0 ? "---" : (row["platz"].ToString().Equals("999") ? "---" : row["platz"].ToString())));
                  bufReport = Regex.Replace(bufReport, "\\$hf", handlerName);
                  bufReport = Regex.Replace(bufReport, "\\$hund", dogName);
                  // $punkte prints "unv." for a place of 999. Otherwise it prints the points, or
                  // the disqualification text when dis is not 0.
                  bufReport = Regex.Replace(bufReport, "\\$punkte", (dis == 0 ? (row["platz"].ToString().Equals("999") ? "unv." : row["punkte"].ToString()) : (dis == 1 ? " dis" : "Abbruch")));
                }
                // Each row moves the position by one step and counts as a line. stepX is also
                // added, so a nonzero x= in the template shifts each row further right.
                rowCnt = rowCnt + 1;
                posX = stepX + posX;
                posY = stepY + posY;
                lineCnt = lineCnt + 1;
                // When the page is full, the page gets its footer with the current page number and
                // a "<morepages>" marker and is moved to report. A fresh frame is started with the
                // current gender's header. Resetting lastAk and lastGroup makes the next row
                // repeat its group and age-class headers on the new page.
                if (lineCnt >= rowsPerPage)
                {
                  posY = 0;
                  pageCnt = pageCnt + 1;
                  prtDoc.DocumentName = string.Concat(string.Concat(string.Concat("Endergebniss ", discipline), (gender.Equals("w") ? " Damen " : " Herren ")), pageCnt.ToString());
                  report = string.Concat(report, string.Concat(string.Concat(bufReport, Regex.Replace(pagesFooter, "\\$page", pageCnt.ToString())), "<morepages>"));
                  bufReport = fillWkElHeader(string.Concat(header, sectionBody), discipline, tur, vrn, gender);
                  lineCnt = 0;
                  lastAk = 0;
                  lastGroup = "";
                }
              }
              // Women are finished when every filtered row of this run has been printed, or the
              // run had none, and this run is the last one with starters or run 5. The page is
              // closed, gender becomes "m", and run = 0 makes the loop continue with run 1.
              if (gender.Equals("w") && (resultView.Count == rowCnt || resultView.Count == 0) && (run == lastRun || run == 5))
              {
                run = 0;
                gender = "m";
                posY = 0;
                pageCnt = pageCnt + 1;
                prtDoc.DocumentName = string.Concat(string.Concat(string.Concat("Endergebniss ", discipline), ("w".Equals(lastGender) ? " Damen " : " Herren ")), pageCnt.ToString());
                report = string.Concat(report, string.Concat(string.Concat(bufReport, Regex.Replace(pagesFooter, "\\$page", pageCnt.ToString())), "<morepages>"));
                bufReport = fillWkElHeader(string.Concat(header, sectionBody), discipline, tur, vrn, gender);
                lineCnt = 0;
                lastAk = 0;
                lastGroup = "";
                continue;
              }
              // The final page gets lastPageFooter, the text after </repeat> in the section, and a
              // "<lastpage>" marker. This happens once for the single-pass disciplines and after
              // men's run 5 for the multi-course ones.
              if ((!isGeLa && !isCaniCross && !isBikeJoering && !isDogScooter) || (run == 5 && gender.Equals("m")) || discipline.Equals("CSC"))
              {
                pageCnt = pageCnt + 1;
                bufReport = string.Concat(bufReport, lastPageFooter);
                report = string.Concat(report, string.Concat(string.Concat(bufReport, Regex.Replace(pagesFooter, "\\$page", pageCnt.ToString())), "<lastpage>"));
                // lastGender is still null only when no row was processed at all. The document
                // name then carries no Damen or Herren part.
                if (lastGender == null)
                {
                  prtDoc.DocumentName = string.Concat(string.Concat(string.Concat("Endergebniss ", discipline), " "), pageCnt.ToString());
                }
                else
                {
                  prtDoc.DocumentName = string.Concat(string.Concat(string.Concat("Endergebniss ", discipline), (lastGender.Equals("w") ? " Damen " : " Herren ")), pageCnt.ToString());
                }
              }
            }
            // The collected report with its page markers is handed over in printBuf. The preview
            // dialog then shows prtDoc, whose name comes from the last flush.
            printBuf = report;
            printPreviewDlg.Document = prtDoc;
            printPreviewDlg.ShowDialog();
          }
        }
      }

      /// <summary>
      /// Fills a page frame's shared placeholders: discipline, the event date, the organiser and
      /// the gender heading. It is called at every page start and gender change.
      /// </summary>
      private string fillWkElHeader(string template, string discipline, Turnier tur, Verein vrn, string gender)
      {
        // Every $disziplin occurrence is replaced, not only the first as in the CSC and Shorty
        // frames.
        string page = Regex.Replace(template, "\\$disziplin", discipline);
        // The tournament date is expected as eight consecutive digits, year, month, day, and is
        // rewritten as day.month.year with dots.
        page = Regex.Replace(page, "\\$veranstaltungsdatum", Regex.Replace(tur.getDatumAttr().toString(), "(\\d\\d\\d\\d)(\\d\\d)(\\d\\d)", "$3.$2.$1"));
        page = Regex.Replace(page, "\\$veranstalter", vrn.getVereinAttr().toString());
        // Only "w" gives "Damen". Any other value, including an empty string, prints "Herren".
        return Regex.Replace(page, "\\$gender", (gender.Equals("w") ? "Damen" : "Herren"));
      }

      /// <summary>
      /// Formats a team as "handler first and last name / dog name" for the CSC and Shorty team
      /// slots, looking up both by the team's IDs.
      /// </summary>
      private string getWkElTeamText(Team team)
      {
        Hundefuehrer hundefuehrer = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
        Hund hund = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());
        // If the handler or the dog is no longer found, "gelöscht" is printed in its place so the
        // team line still appears.
        string handlerName = (hundefuehrer == null ? "gelöscht" : string.Concat(string.Concat(hundefuehrer.getVornameAttr().toString(), " "), hundefuehrer.getNachnameAttr().toString()));
        string dogName = (hund == null ? "gelöscht" : hund.getNameAttr().toString());
        return string.Concat(handlerName, string.Concat(" / ", dogName));
      }
	}
}
