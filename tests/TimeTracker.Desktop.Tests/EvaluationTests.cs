/*
 * Checks the evaluation tabs against result rows written straight into the vk, hl, dk, gl, csc and
 * shy tables of one Tournament fixture. The constructor opens the evaluation view and empties vk.
 * Each test then inserts rows for tournament 3 and calls Show, which selects a tab or, if that tab
 * is already selected, clicks the recalculate button. It reads back the places and points the
 * evaluation wrote, joined into one string by Places, and the ranking text in the tab's rich text
 * boxes. Dispose releases the fixture.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace TimeTracker.Desktop.Tests
{
    /// <summary>
    /// The evaluation tabs: results stored as the competition tab stores them, the tab chosen (or
    /// "Neu berechnen"), then the places calcAuswertung wrote and the ranking lists shown.
    /// Handlers 1, 3, 5 are men, 2, 4, 6 women; team 4 is in AK 40, the others in AK 30.
    /// </summary>
    public class EvaluationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets its own
        /// fixture and tables.
        /// </summary>
        readonly Tournament t = new Tournament();

        public EvaluationTests()
        {
            // Raises the navigation click handler as the btnAuswertung button would, so the
            // evaluation view is up before any tab is chosen.
            t.Raise("buttonNavigation_Click", "btnAuswertung");
            t.Sql("DELETE FROM vk");   // the row the competition tab made for its first starter
        }

        public void Dispose() { t.Dispose(); }

        /// <summary>
        /// Selecting the tab that is already selected raises no selection change, so the
        /// recalculate button is clicked instead. The Hindernislauf test relies on this when it
        /// shows the same tab twice.
        /// </summary>
        void Show(string tab)
        {
            TabControl tabs = t.Get<TabControl>("tabAuswertung");
            if (tabs.SelectedTab == t.Get<TabPage>(tab))
                t.Get<Button>("btnAwRecalc").PerformClick();
            else
                tabs.SelectedTab = t.Get<TabPage>(tab);
        }

        string Places(string sql)
        {
            // The inner query must name its single output column x, and its ORDER BY sets the
            // order of the joined values: rows '3:1' and '1:2' give '3:1 1:2'.
            return t.Value("SELECT group_concat(x, ' ') FROM (" + sql + ")");
        }

        /// <summary>
        /// Start number is the team id and the group is 1. Fixed times are 12 s hurdle, 20 + 20 s
        /// slalom and 30 + 30 s obstacle, with bonuses 10 + 5 + 5 = 20. A non-empty reason also
        /// sets the disqualified flag. Example: team 1 with 50 obedience and no faults gets 255 +
        /// 50 + 20 - 100 = 225.
        /// </summary>
        void Vk(int team, int gehorsam, int faults, string disgrund = "")
        {
            // age class 0: the evaluation takes it from the handler's age in the tournament year
            t.Sql("INSERT INTO vk (turnierid, teamId, startnr, gruppe, gender, ak, platz, punkte, pkt_gehorsam, pkt_huerde1, zeit_huerde1, bonus_huerden, "
                + "pkt_slalom1, pkt_slalom2, zeit_slalom1, zeit_slalom2, bonus_slalom1, bonus_slalom2, pkt_hindernis1, pkt_hindernis2, zeit_hindernis1, zeit_hindernis2, "
                + "zeit_sprintvk, disqualifiziert, disgrund) VALUES (3, @p0, @p0, 1, '', 0, 0, 0, @p1, @p2, 12, 10, 0, 0, 20, 20, 5, 5, 0, 0, 30, 30, 0, @p3, @p4)",
                team, gehorsam, faults, disgrund == "" ? 0 : 1, disgrund);
        }

        [Fact]
        public void Vierkampf_HigherPointsFirst_TiesShare_DisqualifiedListed_ByGenderAndAgeClass()
        {
            // 255 + obedience + 20 bonus - (100 s slalom and obstacle runs + faults)
            Vk(1, 50, 0);
            Vk(3, 55, 0);
            // Two faults cancel the two extra obedience points: 255 + 52 + 20 - 102 = 225, the
            // same total as team 1.
            Vk(5, 52, 2);
            Vk(2, 50, 0);
            // The reason makes this row disqualified, so it is listed as 'dis.' with place 0 and 0
            // points.
            Vk(6, 58, 0, "Abbruch");
            Vk(4, 40, 0);
            Show("tabAuswVk");
            // Men come first because gender = 'w' is false for them; then rows sort by age class
            // and disqualification. Teams 1 and 5 tie at 225 and share place 2.
            Assert.Equal("1:3:230 2:1:225 2:5:225 1:2:225 0:6:0 1:4:215",
                Places("SELECT platz || ':' || teamId || ':' || punkte AS x FROM vk ORDER BY gender = 'w', ak, disqualifiziert, platz, teamId"));
            // Carriage returns are dropped so the expected text can use line feeds alone.
            string herren = t.Text("rtbAuswVkH").Replace("\r", "");
            Assert.StartsWith("VK 1  AK 30  (30-39)\n1.\t3\tKlein Peter / Rex\t230\n", herren);
            Assert.Contains("2.\t5\tLang Karl / Max\t225", herren);
            // Each age class forms its own block under a 'VK 1 AK' heading, separated by an empty
            // line. The disqualified team follows the placed ones of its class.
            Assert.Equal("VK 1  AK 30  (30-39)\n1.\t2\tSchmidt Anna / Luna\t225\ndis.\t6\tWeiß Lena / Emma\t0\n\nVK 1  AK 40  (40-49)\n1.\t4\tGroß Eva / Kira\t215\n",
                t.Text("rtbAuswVkD").Replace("\r", ""));
        }

        [Fact]
        public void Vierkampf_MissingObedienceOrRunIsNotPlaced()
        {
            // Obedience 0 counts as a missing result.
            Vk(1, 0, 0);
            Vk(3, 50, 0);
            // A second slalom time of 0 counts as a missing run.
            t.Sql("UPDATE vk SET zeit_slalom2 = 0 WHERE teamId = 3");
            Vk(5, 50, 0);
            Show("tabAuswVk");
            // Rows without a complete result get place 999, which sorts them after team 5, the
            // only placed team.
            Assert.Equal("5:1 1:999 3:999", Places("SELECT teamId || ':' || platz AS x FROM vk ORDER BY platz, teamId"));
        }

        [Fact]
        public void SprintVierkampf_SprintTimeScaledByTheCourse()
        {
            Vk(1, 0, 0);
            Vk(3, 0, 0);
            // Sprint VK (gruppe 4): 340 + 20 bonus - (100 s + sprint per 100 m of the 2000 m course + faults)
            t.Sql("UPDATE vk SET gruppe = 4, zeit_sprintvk = 400.5 WHERE teamId = 1");
            // Team 3: 300 / 20 = 15, so 340 + 20 - 115 = 245. Team 1: 400.5 / 20 = 20.025, so 360
            // - 120.025 = 239.975, which is stored as 240.
            t.Sql("UPDATE vk SET gruppe = 4, zeit_sprintvk = 300 WHERE teamId = 3");
            Show("tabAuswSVk");
            Assert.Equal("3:1:245 1:2:240", Places("SELECT teamId || ':' || platz || ':' || punkte AS x FROM vk ORDER BY platz"));
            Assert.StartsWith("AK 30  (30-39)\n1.\t3\tKlein Peter / Rex\t245", t.Text("rtbAuswSVkH").Replace("\r", ""));
        }

        [Fact]
        public void Hindernislauf_LowerTotalFirst_FractionalTiesShare()
        {
            // Each tuple holds team, first-run time and faults. They are passed as team, faults,
            // time to match pkt_r1 coming before zeit_r1, and every second run is 31 s.
            foreach (var r in new[] { Tuple.Create(1, 30.5, 2), Tuple.Create(3, 28.0, 0), Tuple.Create(5, 31.0, 1), Tuple.Create(2, 29.0, 0) })
                t.Sql("INSERT INTO hl (turnierid, teamId, startnr, gender, ak, platz, punkte, pkt_r1, pkt_r2, zeit_r1, zeit_r2, gesamt, disqualifiziert, disgrund) "
                    + "VALUES (3, @p0, @p0, '', 0, 0, 0, @p1, 0, @p2, 31, 0, 0, '')", r.Item1, r.Item3, r.Item2);
            Show("tabAuswHl");
            // time of both runs plus faults: 28 + 31, 31 + 31 + 1, 30.5 + 31 + 2
            Assert.Equal("3:1:59.0 5:2:63.0 1:3:63.5 2:1:60.0", Places("SELECT teamId || ':' || platz || ':' || gesamt AS x FROM hl ORDER BY gender = 'w', platz"));
            t.Sql("UPDATE hl SET zeit_r1 = 31.5 WHERE teamId = 5");   // now 63.5 as well
            Show("tabAuswHl");
            // Equal totals share place 2, and within one place this query orders by team id.
            Assert.Equal("3:1 1:2 5:2", Places("SELECT teamId || ':' || platz AS x FROM hl WHERE teamId IN (1, 3, 5) ORDER BY platz, teamId"));
            // Totals are printed with a decimal comma.
            Assert.Contains("2.\t5\tLang Karl / Max\t63,5", t.Text("rtbAuswHlH"));
        }

        [Fact]
        public void Dreikampf_HigherPointsFirst()
        {
            foreach (var r in new[] { Tuple.Create(1, 4), Tuple.Create(3, 0), Tuple.Create(5, 8) })
                t.Sql("INSERT INTO dk (turnierid, teamId, startnr, gruppe, gender, ak, platz, punkte, pkt_huerde1, zeit_huerde1, bonus_huerden, pkt_slalom1, pkt_slalom2, "
                    + "zeit_slalom1, zeit_slalom2, bonus_slalom1, bonus_slalom2, pkt_hindernis1, pkt_hindernis2, zeit_hindernis1, zeit_hindernis2, disqualifiziert, disgrund) "
                    + "VALUES (3, @p0, @p0, 1, '', 0, 0, 0, @p1, 12, 10, 0, 0, 20, 20, 5, 5, 0, 0, 30, 30, 0, '')", r.Item1, r.Item2);
            // Team 3: 275 - 112 = 163. Team 1 loses 4 for faults (159) and team 5 loses 8 (155).
            Show("tabAuswDreikampf");
            // 255 + 20 - (round(12 + 100) + faults)
            Assert.Equal("3:1:163 1:2:159 5:3:155", Places("SELECT teamId || ':' || platz || ':' || punkte AS x FROM dk ORDER BY platz"));
        }

        [Fact]
        public void GelaendelaufAndCaniCross_FastestTimeFirst_DisqualificationLosesOnlyTheRankedPlace()
        {
            // Each tuple holds team, Geländelauf time and CaniCross time. Among the men the two
            // time orders are reversed, so each team's two places differ.
            foreach (var r in new[] { Tuple.Create(1, 310, 590), Tuple.Create(3, 300, 600), Tuple.Create(5, 320, 580), Tuple.Create(2, 330, 570) })
                t.Sql("INSERT INTO gl (turnierid, teamId, startnr, ak, gender, punkte, platz, platzcc, zeit_gl1, zeit_ccs, disqualifiziert, disgrund) "
                    + "VALUES (3, @p0, @p0, 0, '', 0, 0, 0, @p1, @p2, 0, '')", r.Item1, r.Item2, r.Item3);
            // Both tabs are shown so that both platz and platzcc get written.
            Show("tabAuswGl");
            Show("tabAuswCaniCross");
            // Men by Geländelauf time are 3, 1, 5 and by CaniCross time 5, 1, 3. Team 2 is alone
            // among the women and is first in both.
            Assert.Equal("3:1:3 1:2:2 5:3:1 2:1:1", Places("SELECT teamId || ':' || platz || ':' || platzcc AS x FROM gl ORDER BY gender = 'w', platz"));
            Assert.StartsWith("AK 30  (30-39)\n1.\t5\tLang Karl / Max", t.Text("rtbAuswCcH").Replace("\r", ""));
            // a disqualification loses the CaniCross place and keeps the Geländelauf one
            t.Sql("UPDATE gl SET disqualifiziert = 1, disgrund = 'Abbruch' WHERE teamId = 3");
            Show("tabAuswCaniCross");
            // platz stays 1 and platzcc is reset to 0.
            Assert.Equal("1:0", t.Value("SELECT platz || ':' || platzcc FROM gl WHERE teamId = 3"));
        }

        [Fact]
        public void CombinationsSpeedCupAndShorty_LowerTotalFirst_UnfinishedSquadNotPlaced_DisqualifiedWithoutPlace()
        {
            // gesamtms is the total in hundredths, so 90.77 gives 9077. Squad 103 has the lowest
            // complete total and places first, 101 second.
            t.Sql("INSERT INTO csc (turnierid, startnr, ak, teamid1, teamid2, teamid3, fruehstart, pkt_r1, pkt_r2, zeit_r1, zeit_r2, gesamt, gesamtms, platz, disqualifiziert, disgrund) VALUES "
                + "(3, 101, 0, 1, 2, 3, 0, 1, 0, 45.67, 44.1, 90.77, 9077, 0, 0, ''), (3, 103, 0, 4, 5, 6, 0, 0, 0, 40.0, 41.0, 81.0, 8100, 0, 0, ''), "
                + "(3, 105, 0, 6, 5, 4, 0, 0, 0, 40.0, 0, 40.0, 4000, 0, 0, ''), (3, 107, 0, 2, 4, 6, 0, 0, 0, 42.0, 43.0, 85.0, 8500, 0, 1, 'Abbruch')");   // 105: second run still to come
            Show("tabAuswCsc");
            // The disqualified squad gets place 0 and the unfinished one 999, so ordering by place
            // lists them first and last.
            Assert.Equal("107:0 103:1 101:2 105:999", Places("SELECT startnr || ':' || platz AS x FROM csc ORDER BY platz"));
            // The ranking line for start number 101 carries the squad's name.
            Assert.Contains("2.\t101\tDie Flitzer\t", t.Text("rtbAuswCSC"));
            t.Sql("INSERT INTO shy (turnierid, startnr, ak, teamid1, teamid2, fruehstart, pkt_r1, pkt_r2, zeit_r1, zeit_r2, gesamt, gesamtms, platz, disqualifiziert, disgrund) VALUES "
                + "(3, 102, 0, 4, 5, 0, 0, 0, 30.0, 30.0, 60.0, 6000, 0, 0, ''), (3, 104, 0, 5, 4, 0, 0, 0, 31.0, 31.0, 62.0, 6200, 0, 1, 'Abbruch')");
            Show("tabAuswShy");
            // Squad 104 has both runs but is disqualified, so it gets place 0 and 102 is first.
            Assert.Equal("104:0 102:1", Places("SELECT startnr || ':' || platz AS x FROM shy ORDER BY platz"));
        }
    }
}
