/*
 * Drives a serial base station and its light barriers from the form, for agility and THS runs.
 * Commands go out through serialWrite, and replies arrive in serialPort1_DataReceived, which
 * parses framed messages into shared fields (modus, running, bereit, lsCnt1/lsCnt2, min/sec/msec,
 * the received flags, battery voltages). Light-barrier frames go to ls1Ausgeloest and
 * ls2Ausgeloest, which start the clock or record split times; runningStop finishes a run, and
 * button_Click switches modes and arms, stops or releases runs. timer1_Tick recomputes the running
 * time from startTime, refreshes battery gauges while idle, and copies the lcdLine strings to the
 * LCD labels whenever txtChanged is set. Code running off the UI thread reaches controls through
 * Invoke wrappers or by setting txtChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace TimeTracker
{
	/// <summary>
	/// Zusammenfassung für Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form {

        /// <summary>
        /// Sends txBuf plus a carriage return, but only when manuell is false and the port is
        /// already open; otherwise the text is dropped. If the write throws an IOException, a new
        /// SerialPort is built and the matching USB ports are listed and added to the interface
        /// menu. The first port numbered above 1 for which getBetriebsModus returns true stays
        /// selected.
        /// </summary>
        private void serialWrite(string txBuf)
        {
            if (!manuell)
            {
                try
                {
                    
                    if (serialPort1.IsOpen)
                    {                        
                      // The pump is started before the write so that a reply arriving at once is
                      // seen on Mono; on other runtimes the call returns immediately.
                      startDataReceivedPump();
                      serialPort1.Write(txBuf + "\r");                        
                    }                    
                    
                }
                catch (System.IO.IOException)
                {
                    // Passing components registers the new port with the form's container; the
                    // DataReceived handler must be attached again because the new instance has no
                    // subscribers.
                    serialPort1 = new System.IO.Ports.SerialPort(this.components);
                    serialPort1.BaudRate = 57600;
                    serialPort1.PortName = "COM7";
                    serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(serialPort1_DataReceived);

                    portNames = new System.Collections.ArrayList();
                    portFound = false;
                    // Ports matching VID1/PID1 are tried first; only when that list is empty does
                    // the search fall back to VID/PID.
                    ArrayList port = ComPortNames(VID1, PID1);
                    portNames = port;
                    if (port.Count < 1)
                    { portNames = ComPortNames(VID, PID); }

                    foreach (string portName in portNames)
                    {
                        // The first three characters are taken as the prefix and the rest as the
                        // number: "COM12" gives start 12 and the menu text "COM 12". A name whose
                        // tail is not numeric makes Convert.ToInt32 throw.
                        int start = Convert.ToInt32(portName.Substring(3));

                        var comItem = new ToolStripMenuItem(portName);
                        comItem.Text = portName.Substring(0, 3) + " " + portName.Substring(3);
                        comItem.Image = null;
                        comItem.Click += new EventHandler(schnittstelleToolStripMenuItem_Click);
                        schnittstelleToolStripMenuItem.DropDown.Items.Add(comItem);
                        toolStripStatusLabel1.Text = "Suche Basisstation ....";


                        // Abfrage des Schnittstellentyps nur auf Schnitteststellen COM2 bis comMax
                        if (start > 1 && !portFound)
                        {
                            // SerialPort does not allow changing PortName while open, so the port
                            // is closed first. Once one probe returns true, portFound keeps later
                            // ports from being probed, but they are still added to the menu.
                            serialPort1.Close();
                            serialPort1.PortName = portName;
                            portFound = getBetriebsModus();
                        }// if s>1 && !found
                    }//foreach

                }

            }
                    

        }//ende serialWrite

        //***************************************************************
        // Überladung der Methode serialWrite
        private void serialWrite(string txBuf, bool monitor)
        {
            // Carries the same send-and-recover logic as serialWrite(string); changeChannel and
            // timer1_Tick call this form.
            if (!manuell)
            {
                try
                {
                   
                        if (serialPort1.IsOpen)
                        {
                            startDataReceivedPump();
                            serialPort1.Write(txBuf + "\r");
                        }
                    
                }
                catch (System.IO.IOException)
                {
                    // Same recovery as in the single-argument overload: rebuild the port, reattach
                    // DataReceived, list matching ports and probe them in order.
                    serialPort1 = new System.IO.Ports.SerialPort(this.components);
                    serialPort1.BaudRate = 57600;
                    serialPort1.PortName = "COM7";
                    serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(serialPort1_DataReceived);

                    portNames = new System.Collections.ArrayList();
                    portFound = false;
                    ArrayList port = ComPortNames(VID1, PID1);
                    portNames = port;
                    if (port.Count < 1)
                    { portNames = ComPortNames(VID, PID); }

                    foreach (string portName in portNames)
                    {
                        int start = Convert.ToInt32(portName.Substring(3));

                        var comItem = new ToolStripMenuItem(portName);
                        comItem.Text = portName.Substring(0, 3) + " " + portName.Substring(3);
                        comItem.Image = null;
                        comItem.Click += new EventHandler(schnittstelleToolStripMenuItem_Click);
                        schnittstelleToolStripMenuItem.DropDown.Items.Add(comItem);
                        toolStripStatusLabel1.Text = "Suche Basisstation ....";


                        // Abfrage des Schnittstellentyps nur auf Schnitteststellen COM2 bis comMax
                        if (start > 1 && !portFound)
                        {
                            serialPort1.Close();
                            serialPort1.PortName = portName;
                            portFound = getBetriebsModus();
                        }// if s>1 && !found
                    }//foreach

                }

            }
            

        }//ende serialWrite
        //******************

        private void changeChannel()
        {
            // Waits one second, sends "+++", then polls rxBuf, which the receive handler fills on
            // another thread, until it contains "OK" or about 1000 one-millisecond sleeps have
            // passed. Thread.Sleep(1) usually sleeps at least one scheduler tick, so the wait can
            // run longer than a second. It then sends three commands 100 ms apart; channel 5 gives
            // "ATCN05\r", and serialWrite appends another "\r".
            int sec = 0;
            Thread.Sleep(1000);
            serialWrite("+++", false);
            do
            {
                Thread.Sleep(1);
                sec++;
            }
            while (!rxBuf.Contains("OK") && sec < 1000);

            if (sec < 1500)
            {

                serialWrite(String.Format("ATCN{0:D2}\r", channel), false);
                Thread.Sleep(100);
                serialWrite("ATAC\r", false);
                Thread.Sleep(100);
                serialWrite("ATDN\r", false);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Walks HKLM\SYSTEM\CurrentControlSet\Enum two levels deep and matches each device key
        /// case-insensitively against "^VID_{vid}.PID_{pid}". The dot accepts any one separator
        /// character, as in "VID_ab12&amp;PID_cd34". For each instance of a match it reads Device
        /// Parameters\PortName.
        /// </summary>
        private ArrayList ComPortNames(String vid, String pid)
        {
           
            System.Text.RegularExpressions.Regex _rx =
            new Regex(string.Format("^VID_{0}.PID_{1}", vid, pid), RegexOptions.IgnoreCase);

            ArrayList comports = new ArrayList();


            Microsoft.Win32.RegistryKey rk1 = Microsoft.Win32.Registry.LocalMachine, rk2, rk3, rk4;
            rk2 = rk1.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum");
            foreach (String s3 in rk2.GetSubKeyNames()) {
                rk3 = rk2.OpenSubKey(s3);
                foreach (String s in rk3.GetSubKeyNames()) {
                    if (_rx.Match(s).Success){
                        rk4 = rk3.OpenSubKey(s);
                        foreach (String s2 in rk4.GetSubKeyNames()) {
                            // If "Device Parameters" or PortName is missing, the call inside the
                            // try throws and the empty catch skips that instance; with no match
                            // the method returns an empty list.
                            Microsoft.Win32.RegistryKey rk5 = rk4.OpenSubKey(s2).OpenSubKey("Device Parameters");
                            try
                            {
                                comports.Add(rk5.GetValue("PortName").ToString());
                            }
                            catch (Exception) { }
                        }
                    }

                }
            }

            return comports;
        }

        /// <summary>
        /// One handler serves four keys, chosen by sender, so one click runs one block.
        /// serialPort1_DataReceived also invokes it with button12 when the station reports a key.
        /// In that case keyReceived stops the handler from sending key commands back to the
        /// station, and the flag is cleared at the end.
        /// </summary>
        private void button_Click(object sender, System.EventArgs e)
		{

			if (sender.Equals(button11))
			{
                // The key command is forwarded only for clicks made on screen.
                if (!keyReceived)
                { serialWrite("<20 00 04 00000002>"); }

                // A manual start needs the measurement armed and no run in progress. Both the
                // single and team buttons get the stop label for the current mode before
                // ls1Ausgeloest starts the clock.
                if (bereit && (running == 0))
                {
                    if (modus == (int)Mode.agility || modus == (int)Mode.ths)
                    {
                        String msg = "";
                        if (modus == (int)Mode.agility)
                            msg = "Manuell stoppen";
                        else if (modus == (int)Mode.ths)
                            msg = "Lauf beenden";

                        btnWkManuell.Text = msg;
                        btnWkManuell.Enabled = true;

                        if (modus == (int)Mode.agility)
                            msg = "Manuell stoppen";
                        else if (modus == (int)Mode.ths)
                            msg = "Lauf beenden";
                        btnWkManuellMannschaft.Text = msg;
                        btnWkManuellMannschaft.Enabled = true;

                        //Start ist manuell erfolgt
                        ls1Ausgeloest();
                    }
                }
            }
                //-------------------------------
			//Einzelmessung
			if (sender.Equals(button1))
			{
                    // The agility command is sent only for on-screen clicks and only after
                    // firstRun has been cleared, which happens in the button12 branch.
                    if (!keyReceived && !firstRun)
                    {
                        serialWrite("<20 00 01 00000000>");
                        modus = (int)Mode.agility;
                    }
                                      
                    //Modus ist Auswahlmodus oder Einzelmessung
                    if ((modus == (int)Mode.standby) || (modus == (int)Mode.agility))
                    {
                        simulation = false;
                        // lsNo, set from a typ 99 frame, picks the title; 0 barriers means the run
                        // is simulated.
                        if (lsNo == 0)
                        {
                            lcdLine0 = "Agility (Simulation)";
                            simulation = true;
                        }
                        else if (lsNo == 1) lcdLine0 = "Agility (1 LS)";
                        else if (lsNo == 2) lcdLine0 = "Agility (2 LS)";

                        lcdLine1 = " ";
                        lcdLine2 = " ";
                        lcdLine3 = " ";
                        lcdLine4 = " ";
                        modus = (int)Mode.agility;

                    }
                
                

			}//button1

            //------------------------------------	
			//THS
			if (sender.Equals(button2))
			{
                // In standby this key selects THS, which is simulated with fewer than two
                // barriers; in test mode the same key toggles testmodus instead.
                if (!keyReceived)
                    serialWrite("<20 00 02 00000000>");

                if (modus == (int)Mode.standby)
				{
					if (lsNo < 2)
					{
						lcdLine0 = "THS (Simulation)";
						simulation = true;
					}
					else 
						lcdLine0 = "THS";
					lcdLine1 = " ";
					lcdLine2 = " ";
					lcdLine3 = "Abbruch          Bereit";
					modus = (int)Mode.ths;
				}
                else if (modus == (int)Mode.testmodus)
                {
                    // Each toggle, on or off, sends the same "TESTMODUS!" text to the station and
                    // sets bereit.
                    if (testmodus)
                    {
                        testmodus = false;
                        LCD1.Text = "Testmodus aus";
                    }
                    else
                    {
                        testmodus = true;
                        LCD1.Text = "Testmodus aktiv";
                    }
                    LCD2.Text = "";
                    LCD3.Text = "";
                    LCD4.Text = "";
                    bereit = true;
                    
                    txBuf= String.Format("TESTMODUS!" + "\r\0", lsAdr[1]);
                    serialWrite(txBuf);
                }

			}//button2 THS

            //---------------------------------
			//Menue
			if (sender.Equals(button10))
			{
                // The menu key does nothing while modus lies between wettkampfeNeu and
                // wettkampfIgnoriert; this relies on the numeric order of the Mode values.
                if (modus < (int)Mode.wettkampfeNeu || modus > (int)Mode.wettkampfIgnoriert)
                {

					// Leaving for the menu while test mode is active sends the test-mode text once
					// more and clears testmodus, so standby never starts with it set.
					if (testmodus)
					{
						txBuf = String.Format("TESTMODUS!" + "\r\0", lsAdr[1]);
						serialWrite(txBuf);
						testmodus = false;
					}
					rejustage = false;
					bereit = false;
					running = 0;
					modus = (int)Mode.standby;
					LCD4_1.Visible = false;
					if (lsNo == 0)
					{
						LCD1.Text = "1. Agility (Simul.)";
						LCD2.Text = "2. THS (Simulation)";
						simulation = true;
					}
					else if (lsNo == 1)
					{
						LCD1.Text = "1. Agility (1 LS)";
						LCD2.Text = "2. THS (Simulation)";
					}
					else if (lsNo == 2)
					{
						LCD1.Text = "1. Agility (2 LS)";
						LCD2.Text = "2. THS";
					}
					LCD3.Text =  "                    ";
					LCD4.Text =  "                    ";

					//bei Einzelmessungen kein BRK-INIT senden
					if (lsNo > 0) //letztes ausgewähltes Setting beliebig
					{
						// The start address is formatted with two digits: address 1 gives
						// "01.INITBRK!\r".
						txBuf = String.Format("{0:D2}.INITBRK!" + "\r", lsAdr[0]);
						serialWrite(txBuf);
					}
					init = 0;
					
					// Like the other station commands here, the menu key is forwarded only for
					// on-screen clicks.
					if (!keyReceived)
                         { serialWrite("<00><KEY><10>"); }


                }                 
                    

            }//button10

            //--------------------------
			//==> Manuell / Reset
			if (sender.Equals(button12))
			{
				// The key acts as a toggle. When the measurement is not armed it zeroes the
				// counters and the time and arms it; when armed it stops the current run.
				if (modus < (int)Mode.wettkampfeNeu)
				{
					//Messung ist nicht gestartet: Messung vorzubereiten + LS-Zähler auf 0 setzen
					if (!bereit)
					{
                        // Both counters must be zero for ls1Ausgeloest to treat the next trigger
                        // as a start.
                        lsCnt1 = 0;
                        lsCnt2 = 0;

                        hour = 0;
                        min = 0;
                        sec = 0;
                        msec = 0;
						btnWkManuell.Text = "Manuell starten";
						btnWkManuell.Enabled = true;
						btnWkManuellMannschaft.Text = "Manuell starten";
						btnWkManuellMannschaft.Enabled = true;
						if (modus == (int)Mode.agility)
						{
							if (lsNo == 0)
							{
								lcdLine0 = "Agility (Simulation)";
								simulation = true;
							}
							else if (lsNo == 1)
								lcdLine0 = "Agility (1 LS)";
							else if (lsNo == 2)
								lcdLine0 = "Agility (2 LS)";
						}
						else if (modus == (int)Mode.ths)
						{
							if ((lsNo == 0) || (lsNo == 1))
							{
								lcdLine0 = "THS (Simulation)";
								simulation = true;
							}
							else if (lsNo == 2)
								lcdLine0 = "THS (2 LS)";
						}
						// showTime runs while bereit is still false, so it shows "Bereit:" with
						// 0.00. Setting bereit before the call would send showTime into its
						// "Laufzeit:" branch, which clears bereit again.
						showTime();
						lcdLine3 = "                       ";
						lcdLine2 = "                       ";
						bereit = true;
                        fromMenu = false;

					}//if !bereit
					else //Lauf stoppen
					{
                        // runningStop may do nothing, for example in agility with one barrier
                        // before 15 s; running then stays 1 and fromMenu becomes false.
                        runningStop();

                        //Damit Wettkampfname und Wettkampflauf geändert werden können muss der Speichern & Abbruch Button aktiviert werden
                        btnWkVkSave.Enabled = true;
                        btnWkVkAbbruch.Enabled = true;

                        //Menü Button einblenden
                        fromMenu = running == 0;
                       
                    }
                }


				if (!keyReceived)
				{
					// The first manual start after launch sends the key command once and clears
					// firstRun.
					if ((btnWkManuell.Text.Equals("Manuell starten")) && firstRun)
					{
						serialWrite("<20 00 04 00000002>");
						firstRun = false;
					}
							
					else if (btnWkManuell.Text.Equals("Lauf beenden"))
					{
						firstRun = false;   //Damit nicht zwei Key-Befehle gesendet werden, da der zweite den ersten überschreibt sodass vom Zeitmesser aus nicht zu beenden ist
					}                        
					else // Start freigeben   
					{
						// Otherwise the start is released. The station is switched to THS first if
						// needed, then the release command is sent up to three times, 200 ms
						// apart, until a typ 0 frame sets bereitReceived. With no reply, three
						// sends are made and the loop gives up after about 600 ms. If the label
						// already reads "Start freigeben", nothing is sent and the loop just
						// counts to three.
						if (modus != (int)Mode.ths)
						{
							serialWrite("<20 00 02 00000000>");
							Thread.Sleep(150);
							modus = (int)Mode.ths;
						}
						int cnt = 0;
						do
						{
							if (!btnWkManuell.Text.Equals("Start freigeben"))
							{
								serialWrite("<20 00 03 00000002>");
								Thread.Sleep(200);
							}
							
							cnt++;
						}
						while (!bereitReceived && cnt < 3);
						// Cleared so the next release waits for a fresh acknowledgment.
						bereitReceived = false;
						
					}
				}//keyReceived
            }//button12 Manuell/Reset

            keyReceived = false;            //wenn nur durch eine der Schaltflächen gesetzt
        }//button_Click


        /// <summary>
        /// Shows the time as total seconds plus hundredths: min 1, sec 5, msec 7 gives "65.07";
        /// hours are not shown. The label depends on state: stopped and armed shows "Laufzeit:" and
        /// clears bereit, stopped and unarmed shows "Bereit:", and running shows "Läuft:" with the
        /// key hints. txtChanged makes timer1_Tick copy the lines to the labels.
        /// </summary>
        public void showTime()
		{
			string timestring;
			if (!LCD4_1.Visible)
				LCD4_1.Visible = true;
			if ((running == 0) && bereit)
			{
				lcdLine1 = "Laufzeit:";
				timestring = ((sec + (min * 60)).ToString() + "." + (msec).ToString("00"));
				lcdLine4 = timestring;
				bereit = false;
			}
			else if ((running == 0) && (!bereit))
			{
				lcdLine1 = "Bereit:";
				timestring = ((sec + (min * 60)).ToString() + "." + (msec).ToString("00"));
				lcdLine4 = timestring;

			}
			else if (running == 1)
			{
				lcdLine1 = "Läuft:";
				timestring = ((sec + (min * 60)).ToString() + "." + (msec).ToString("00"));
				lcdLine4 = timestring;
				lcdLine3 = "* Abbruch        Stop #";
			}

            txtChanged = true;
        }//showTime

		//---------------------------------
		//Lauf wurde per Software gestoppt --> Zeit übernehmen
		private void runningStop()
		{
			// A stop is accepted for agility with two barriers, agility with one barrier after at
			// least 15 s or once a minute has passed, any simulation, or any mode numbered above
			// agility. Example: one barrier at 0:12 is ignored and the run continues.
			if (((modus == (int)Mode.agility) && (lsNo == 2))||
                ((modus==(int)Mode.agility)&&(lsNo==1)&&((sec>=15)||(min>0)))||
                simulation || (modus>(int)Mode.agility))
			{
				running = 0;
				abbruch = false;
				lcdLine3 = "* Menü         Bereit #";
				txtChanged = true;
				// In THS, lsCnt1 counts start triggers and lsCnt2 counts finish triggers, and the
				// arrays hold the split times per pass. In simulation, or with more than one start
				// and fewer than two finishes, the current time is shown. Otherwise, if no station
				// frame set received and lsCnt2 is 3, the time stored at index 2 becomes the
				// result.
				if (modus == (int)Mode.ths)
				{
					if ((lsCnt1 > 0))
					{
						if (simulation ||((lsCnt1>1)&&(lsCnt2<2)))
							showTime();
						else
						{
							if (simulation)
							{
								msec = msec_array[lsCnt1 - 1];
								sec = sec_array[lsCnt1 - 1];
								min = min_array[lsCnt1 - 1];
							}
							else if ((!received) && (lsCnt2 > 0))
							{
								msec = msec_array[lsCnt2 - 1];
								sec = sec_array[lsCnt2 - 1];
								min = min_array[lsCnt2 - 1];
							}
							showTime();
						}
					}//if lsCnt1>0
				}
				else if (modus == (int)Mode.agility)
				{
					showTime();
				}
				// When received is set, nothing is sent to the station and only the buttons are
				// relabelled "Start freigeben".
				if (!received)
				{
					serialWrite("<20 00 05 00000002>");
				}
				else 
					setBtnWkManuellText("Start freigeben");
				// The result goes into mtbWkTime in the same format as the display: 1 min 5 s 7
				// hundredths gives "65.07".
				takeOverTime((int)((sec + (min * 60))) + "." + msec.ToString("D2"));
                // The save and cancel buttons are enabled here only when the call comes from
                // another thread, through enableBtnWkVkSave. The button12 branch enables them
                // itself on the UI thread.
                if (this.InvokeRequired)
                {
                    btnWkVkSaveEventHandler d = new btnWkVkSaveEventHandler(enableBtnWkVkSave);
                    this.Invoke(d, new object[] { btnWkVkSave, null });
                }

			}
			

		}//runningStop()

        //Generic Event handler can also be used independently of GUI Thread, but it can not be synch. with main thread
        //Event handler has to be re-run in main thread context
        private void enableBtnWkVkSave(Object sender, EventArgs e)
        {
            // The signature matches btnWkVkSaveEventHandler so it can be passed to Invoke; it
            // enables both the save and cancel buttons.
            btnWkVkSave.Enabled = true;
            btnWkVkAbbruch.Enabled = true;
        }//enableBtnWkVkSave


        private void setBtnWkManuellText(string text)
        {
            // Called from the serial thread, it re-enters itself on the UI thread; the single and
            // team buttons always get the same label.
            if (this.InvokeRequired)
            {                
                setBtnWkManuellEventHandler d = new setBtnWkManuellEventHandler(setBtnWkManuellText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                btnWkManuell.Text = text;
                btnWkManuellMannschaft.Text = text;
            }
        }

        	
        /// <summary>
        /// Removes CR and LF and shows the text in the last status label. Text that starts
        /// "&lt;NN&gt;" and contains "&lt;V&gt;" also goes to a basis or barrier label chosen by
        /// the two-digit address. With lsNo 2 and lsAdr[0] equal to 1, "&lt;01&gt;…&lt;V&gt;…"
        /// shows as "Start-LS: 1 …". A non-numeric address makes Convert throw a FormatException,
        /// which the Win32Exception catch does not handle.
        /// </summary>
        private void setStatusBarText(string text)
        {
            if (this.InvokeRequired)
            {
                setStatusTextEventHandler d = new setStatusTextEventHandler(setStatusBarText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                try
                {
                    // serDebug is shared with serialPort1_DataReceived, which also writes it.
                    serDebug = text.Replace("\r", "");
                    serDebug = serDebug.Replace("\n", "");

                    if ((serDebug.IndexOf("<V>") > (-1)) && (serDebug.Length > 3) && (serDebug[0] == '<') && (serDebug[3] == '>'))
                    {
                        int addr = Convert.ToInt32(serDebug.Substring(1, 2));
                        if (addr == 0) //Basisstation
                            toolStripStatusLabel1.Text = "Basis: " + serDebug;
                        if (lsNo == 2)
                        {
                            if (addr == lsAdr[0])
                                toolStripStatusLabel2.Text = String.Format("Start-LS: {0} {1}", addr, serDebug);
                            else if (addr == lsAdr[1])
                                toolStripStatusLabel3.Text = String.Format("Ziel-LS: {0} {1}", addr, serDebug);
                        }
                        else if (lsNo == 1)
                        {
                            toolStripStatusLabel2.Text = String.Format("Start/Ziel-LS: {0} {1}", addr, serDebug);
                            toolStripStatusLabel3.Text = "";
                        }
                    }
                    toolStripStatusLabel4.Text = serDebug;      //kommt von Seriell-EventHandler
                }
                catch (Win32Exception) { }
            }
        }//setStatusBarText

        /// <summary>
        /// Marshals to the UI thread when needed and writes the run time into mtbWkTime.
        /// </summary>
        private void takeOverTime(string text)
        {
            if (this.InvokeRequired)
            {
                takeOverTimeEventHandler d = new takeOverTimeEventHandler(takeOverTime);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                mtbWkTime.Text = text;
            }
        }//takeOverTime

        //----------------------------------------------------
        //Lichtschranke 1 wurde unterbrochen
        private void ls1Ausgeloest()
        {
            // Does nothing unless armed. With both counters zero, the trigger is a start: time is
            // zeroed, startTime is taken, running becomes 1 and lsCnt1 becomes 1. In simulated THS
            // later triggers store the current time at index lsCnt1, up to index 9. At 9 the value
            // in slot 9 is first moved to slot 8 and the counter stays at 9, so the arrays need at
            // least ten entries. In agility with one barrier, a later trigger with sec of at least
            // 3 asks runningStop to end the run.
            if (bereit)
            {
                if ((lsCnt1 == 0) && (lsCnt2 == 0))
                {
                    msec = 0;
                    sec = 0;
                    min = 0;
                    running = 1;
                    startTime = DateTime.Now;
                    lsCnt1 = lsCnt1 + 1;
                    if (modus == (int)Mode.agility)
                        setBtnWkManuellText("Manuell stoppen");
                    else if (modus == (int)Mode.ths)
                        setBtnWkManuellText("Lauf beenden");

                }
                else if (modus == (int)Mode.ths)
                {
                    if ((running != 0) && (simulation) && (lsCnt1 < 10))
                    {
                        running = 0;
                        if (lsCnt1 == 9)
                        {
                            msec_array[lsCnt1 - 1] = msec_array[lsCnt1];
                            sec_array[lsCnt1 - 1] = sec_array[lsCnt1];
                            min_array[lsCnt1 - 1] = min_array[lsCnt1];
                        }
                        msec_array[lsCnt1] = msec;
                        sec_array[lsCnt1] = sec;
                        min_array[lsCnt1] = min;
                        running = 1;
                        if (lsCnt1 < 9)
                            lsCnt1 = lsCnt1 + 1;
                    }
                }//modus==THS
                else if ((modus == (int)Mode.agility) && (running != 0) && (lsCnt1 > 0) && (lsNo == 1) && (sec >= 3))
                {
                    runningStop();
                }//1LS-Messung

            }//bereit
        }//ls1Ausgeloest

        //------------------------------------
        //Lichtschranke 2 (Zielzeit) wurde unterbochen
        private void ls2Ausgeloest()
        {
            // Acts only after a start has been counted. In THS while running, it stores the
            // current time at index lsCnt2 and advances the counter. At 9 it moves slot 9 to 8,
            // stores at 9 and drops the counter to 8, so later triggers alternate between slots 8
            // and 9. In agility any finish trigger hands over to runningStop.
            if (lsCnt1 > 0)
            {


                if ((running != 0) && (lsCnt2 < 10) && (modus == (int)Mode.ths))
                {
                    running = 0;
                    if (lsCnt2 == 9)
                    {
                        msec_array[lsCnt2 - 1] = msec_array[lsCnt2];
                        sec_array[lsCnt2 - 1] = sec_array[lsCnt2];
                        min_array[lsCnt2 - 1] = min_array[lsCnt2];
                    }
                    msec_array[lsCnt2] = msec;
                    sec_array[lsCnt2] = sec;
                    min_array[lsCnt2] = min;
                    running = 1;

               

                if (lsCnt2 < 9)
                        lsCnt2 = lsCnt2 + 1;
                else
                        lsCnt2 = lsCnt2 - 1;
                }

                if (modus == (int)Mode.agility)
                {
                    runningStop();
                }
            }
        }//ls2Ausgeloest()
     
         #region Delegieren des Aufrufs

        // Mono never raises SerialPort.DataReceived. There one background thread raises it, as
        // .NET does, while bytes wait on the open port; serialWrite starts it.
        private Thread dataReceivedPump;
        /// <summary>
        /// The null check makes the call from every serialWrite cheap after the first. The thread
        /// calls the handler with null event args, which the handler never reads, and it ends once
        /// the form is disposed.
        /// </summary>
        private void startDataReceivedPump()
        {
            if (dataReceivedPump != null || Type.GetType("Mono.Runtime") == null)
                return;
            dataReceivedPump = new Thread(delegate ()
            {
                while (!IsDisposed)
                {
                    bool waiting = false;
                    try { waiting = serialPort1.IsOpen && serialPort1.BytesToRead > 0; }
                    catch (Exception) { }   // closed meanwhile
                    if (waiting)
                        serialPort1_DataReceived(serialPort1, null);
                    Thread.Sleep(10);
                }
            });
            dataReceivedPump.IsBackground = true;
            dataReceivedPump.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread, or on the pump thread under Mono. It reads what is waiting
        /// into rxBuf, which changeChannel also polls. A buffer that matches the frame pattern is
        /// split on '&gt;' and each piece is parsed by fixed positions. For example "&lt;01 20 04
        /// 00000000" gives addr 1, source 20, typ 4 and data "00000000".
        /// </summary>
        public void serialPort1_DataReceived(object sender,
                System.IO.Ports.SerialDataReceivedEventArgs e)
		{
            Boolean backgroundWorker = true;
			rxBuf = serialPort1.ReadExisting();
			//bei einem Timeout GetFor mit einem anderen Befehl überlagert (++++GETFOR..+++++..CR LF)
			if (rxBuf.IndexOf("\r") == -1)
			{
			    // Without a carriage return it keeps reading, without sleeping, until "\r" or
			    // "+++" appears in the buffer.
			    while((rxBuf.IndexOf("+++") == -1))	
				{
					    rxBuf = rxBuf + serialPort1.ReadExisting();
                    if (rxBuf.IndexOf("\r") != -1)  //wichtig !!!
                        break;
                }
			}

            // Only the start of the buffer is checked against the pattern. A later piece shorter
            // than 18 characters makes Substring throw. The loop stops one short of the split
            // length, so the text after the last '>', such as "\r\n", is not parsed.
            if (System.Text.RegularExpressions.Regex.IsMatch(rxBuf, "^<\\d\\d \\d\\d \\d\\d .{8}>.*$"))
			{
				
				string[] sArray = new string[rxBuf.Split(new char[] { '>' }).Length];
				for (int i = 0; i < sArray.Length - 1; i++)
				{
					//Zeichenkette in Kommandos auftrennen	
					sArray = rxBuf.Split(new char[] { '>' });
					// Trim removes whitespace such as CR/LF between frames so that '<' sits at
					// index 0 and the fixed offsets line up.
					string s = sArray[i].Trim();
				    //******************************************
				    	int addr = Convert.ToInt16(s.Substring(1, 2));
						int source = Convert.ToInt16(s.Substring(4, 2));
						int typ = Convert.ToInt16(s.Substring(7, 2));
						string data = s.Substring(10, 8);

                    //-----------------------------------
                    //Klärung im Wettkampfmodus
                    //man kann nicht im ReadyMenü oder Wettkampfnamenseingabe (wankEinstellungen) neue Messung starten -> deswegen Auslösung ignorieren
                    //typ==9 ist Startlicht/Zielzeitlichtschranke ohne setze 9. auf 4. Das ganze muss erst später gemacht werden, da der reference-Check, ob Messung in Betrieb ist weiter unten noch geschehen kann
                    bool ignoreTrigger = false;
                    if (typ == 9)
                    {
                        //Wettkampfmodus
                        if (bereit)
                            typ = 4;
                        else
                            ignoreTrigger = true;
                    }

                    if (!ignoreTrigger)
                    {
                        if (typ == 4)    //Lichtschranke
                        {
						// lsAdr[0] is the start barrier; lsAdr[1] counts only with two barriers.
						// received is set for every typ 4 frame, even if the address matches
						// neither barrier.
						if (addr == lsAdr[0])  //LS1
							ls1Ausgeloest();
						else if (lsNo > 1 && addr == lsAdr[1])	//LS2
							ls2Ausgeloest();
						received = true;
                        }
                        else      //falls typ!=4 sprich LS
                        {
                    if (typ == 5 || typ == 6)//Ergebnisrückmeldung, Abbruch von LSC
                    {
                        running = 0;
                        abbruch = false;
                        // data holds hundredths of a second: "00006507" gives 6507, then sec 65
                        // and msec 7, then min 1 and sec 5, that is 1:05.07. When disqual is set
                        // the time is stored but runningStop is not called.
                        msec = Convert.ToInt32(data);
                        sec = Convert.ToInt16(msec / 100);
                        int s100 = sec * 100;
                        msec = msec - s100;
                        min = sec / 60;
                        int m60 = min * 60;
                        sec = sec - m60;
                        received = true;
                        //Ergebnis auswerten...
                        if (!disqual)
                            runningStop();
                    }
                    // A key pressed at the station becomes a button12 click on the UI thread.
                    // bereit is cleared first so that button12 takes its arming branch, and
                    // keyReceived stops that click from sending commands back. Invoke is used only
                    // when the code runs off the UI thread.
                    if (typ == 3)//Key
                    {
                        keyReceived = true;
                        received = true;
                        bereit = false;
                        if (this.InvokeRequired == backgroundWorker)
                        {
                            button_ClickEventHandler d = new button_ClickEventHandler(this.button_Click);
                            this.Invoke(d, new object[] { button12, null });

                        }

                    }
                    else if (typ == 0)      // BeriteRückmeldung von Basisstation
                    {
                        bereitReceived = true;
                    }
                    else if (typ == 7)  //ist wohl Stopp vom Zeitnehmer aber nicht von LSC, der nur ein Ergebnis = 5/6 sendet
                    {
                        // typ 7 returns to the idle screen: no run, not armed, buttons offered for
                        // release, and the title and version on the LCD.
                        running = 0;
                        bereit = false;
                        setBtnWkManuellText("Start freigeben");
                        lcdLine0 = "TimeTracker " + version;
                        lcdLine1 = "Zeitmesssystem für";
                        lcdLine2 = "Agility und THS";
                        lcdLine3 = "                 ";
                        lcdLine3 = "                 ";
                        txtChanged = true;
                        received = true;
                    }
                        }
                    }


					
					// Battery and configuration frames are handled for source 20 or 99, after and
					// independently of the trigger handling above.
					if ((source == 20) || (source == 99))//Quelle ist Basisstation oder Lichtschranke
					{
						if ((typ == 10) || (typ == 11) || (typ == 12))//Batteriespannung
						{
							//SPannungsdaten sind Zahlen, oder Integer
							if (Regex.IsMatch(data, "^\\d{8}$"))
							{
								// The voltage is read in hundredths of a volt, as timer1_Tick
								// divides it by 100: "00000745" shows as 7.45 V. Values above
								// 32767 overflow Int16 and throw.
								Int16 adressSave = Convert.ToInt16(data);

								// typ 10 clears the low and empty flags, typ 11 sets low, and typ
								// 12 sets empty. Barriers are matched by comparing addresses 1 to
								// 4 against every lsAdr entry.
								if (typ == 10)//Normal
								{
									if (addr == 0)//Basisstation
									{
										voltageBasis = adressSave;
										basisLow = false;
										basisEmpty = false;
									}
									else if ((addr >= 1) && (addr <= 4))//LSC
									{
										for (int j = 0; j < lsAdr.Length; j++)
										{
											if (addr == lsAdr[j])
											{
												lsVoltage[j] = adressSave;
												lsLow[j] = false;
												lsEmpty[j] = false;
											}
										}
									}
								}//if normal
								else if (typ == 11)//Battery low
								{
									if (addr == 0)//Basisstation
									{
										voltageBasis = adressSave;
										loadBasis = (int)((voltage - 630) * 6 / 10);
									}
									else if ((addr >= 1) && (addr <= 4))//LSC
									{
										for (int j = 0; j < lsAdr.Length; j++)
										{
											if (addr == lsAdr[j])
											{
												lsVoltage[j] = adressSave;
												lsLow[j] = true;
											}
										}
									}
								}//if lowBattery
								else if (typ == 12)//Battery empty
								{
									if (addr == 0)//Basisstation
									{
										voltageBasis = adressSave;
										basisEmpty = true;
									}
									else if ((addr >= 1) && (addr <= 4))//LSC
									{
										for (int j = 0; j < lsAdr.Length; j++)
										{
											if (addr == lsAdr[j])
											{
												lsVoltage[j] = adressSave;
												lsEmpty[j] = true;
											}
										}
									}
								}//If EmptyBattery

							}
						}//if typ 10-12
						else if (typ == 99)//GET_EXTERN
						{
							//Anzahl und Adressen der Lichtschranken übernehmen
							lsNo = Convert.ToInt16(data.Substring(1, 1));
							// Single digits of data are used: index 1 gave lsNo, index 6 is the
							// finish address and index 7 the start address. With data "02000012",
							// lsNo is 2, lsAdr[1] is 1 and lsAdr[0] is 2.
							lsAdr[1] = Convert.ToInt16(data.Substring(6, 1));//Ziel
							lsAdr[0] = Convert.ToInt16(data.Substring(7, 1));//Start
							if (lsNo == 0)
								simulation = true;
						}//if typ==99
					}
				if (this.InvokeRequired == backgroundWorker)
				{
					timer2_TickEventHandler d = new timer2_TickEventHandler(timer2_Tick);
				}
				
				// serDebug receives the whole raw buffer after each parsed frame; setStatusBarText
				// writes the same field.
				serDebug = rxBuf;


			}//for
			}//if Ausruck "(.*)CARRIAGE RETURN(.*)
			else
				serDebug = rxBuf;
		
			
		}//serialPort1_DataReceived


		//Methoden welche in den ButtonClick-EventHandler geschrieben werden können,
		//wenn die Ausführung in eine BackgroundWorker-Thread ausgelagert wird
        #endregion

        public void timer1_Tick(Object sender, EventArgs e)
		{

			// The start search sends its two commands with a two-second pause that blocks the UI
			// thread. Switching modus to search keeps this branch from running again on the next
			// tick.
			if (modus == (int)Mode.startSearch)
			{
				serialWrite("<99><GETFOREXTERN>\r\n", true);
				Thread.Sleep(2000);
				txBuf = "<00><RESSTART>\r";
				serialWrite(txBuf, false);
				LCD1.Text = "Start-Lichtschranke";
				LCD2.Text = "jetzt einschalten";
				LCD3.Text = " ";
				LCD4.Text = "* Abbruch";
				modus = (int)Mode.search;
			}


			// msecCnt cycles from 1 to 10 (9 goes to 10, 10 resets to 0 and then becomes 1), so
			// the search dots and battery gauges update on every tenth tick.
			if (msecCnt == 10)
				msecCnt = 0;
			msecCnt++;

			if (running == 1)
			{
                if ((msecCnt==10) && (lsNo<2)&&(modus==(int)Mode.search))
				{
					int n;
					// searchCnt cycles from 1 to 8: at 1 the text is reset, and each later step
					// adds a dot, up to seven dots.
					if (searchCnt < 8)
						n = searchCnt + 1;
					else n = 1;
					searchCnt = n;
					if (searchCnt == 1)
						LCD3.Text = "Suche läuft ";
					else
						LCD3.Text = LCD3.Text + ".";
				}

                if ((modus == (int)Mode.agility) || (modus == (int)Mode.ths))
                {
                    // The elapsed time is recomputed from startTime on each tick rather than added
                    // up, so uneven ticks do not drift. 1234 ms gives msec 23 hundredths. showTime
                    // ignores hour, so after 60 minutes the shown seconds start again from zero.
                    DateTime now = DateTime.Now;
                    TimeSpan span = new TimeSpan(now.Ticks - startTime.Ticks);
                    TimeSpan t = span;
                    msec = (t.Milliseconds);
                    msec = msec / 10;
                    sec = t.Seconds;
                    min = t.Minutes;
                    hour = t.Hours;
                    showTime();
                }
					
				
			}//if running==1

            else if (!bereit && running == 0 && msecCnt == 10)
			{
				//battery basis
				float basisValue;
				// Values are clamped to the gauge's range, because ProgressBar.Value throws
				// outside Minimum to Maximum. The label divides the clamped value by 100, shows
				// "laden" above 990, and turns red at 600 or below.
				if (voltageBasis <= pgbBasis.Minimum)
					basisValue             = pgbBasis.Minimum;
				else
					basisValue             = voltageBasis;

				if (voltageBasis >= pgbBasis.Maximum)
					basisValue             = pgbBasis.Maximum;
				pgbBasis.Value             = (int)basisValue;

                if (voltageBasis <= 600)
                    lAkkuBasis.ForeColor     = System.Drawing.Color.Red;
                else
					lAkkuBasis.ForeColor     = System.Drawing.Color.White;

				if (voltageBasis > 990) lAkkuBasis.Text            = "Akku Basis:  " + "laden";
				else lAkkuBasis.Text            = "Akku Basis:  " + ((float)(basisValue / 100.0)) + " V";

				//LSC 1
				float ls1Value;
				// The same clamping and label rules apply to the barrier voltages at lsVoltage
				// index 0 and 1.
				if (lsVoltage[0] >= pgbLs1.Maximum)
					ls1Value                   = pgbLs1.Maximum;
				else
					ls1Value                   = lsVoltage[0];

				if (ls1Value >= pgbLs1.Minimum)
					pgbLs1.Value               = (int)ls1Value;
				else
					pgbLs1.Value               = pgbLs1.Minimum;

				if (lsVoltage[0] <= 600)
					lAkkuLs1.ForeColor       = System.Drawing.Color.Red;
				else
					lAkkuLs1.ForeColor       = System.Drawing.Color.White;

				if (ls1Value > 990) lAkkuLs1.Text              = "Akku LS1:   " + "laden";
				else lAkkuLs1.Text              = "Akku LS1:   " + ((float)(ls1Value / 100.0)) + " V";
				
				//LSC2
				float ls2Value;
				if (lsVoltage[1] >= pgbLs2.Maximum)
					ls2Value                   = pgbLs2.Maximum;
				else
					ls2Value                   = lsVoltage[1];

				if (ls2Value >= pgbLs2.Minimum)
					pgbLs2.Value               = (int)ls2Value;
				else
					pgbLs2.Value               = pgbLs2.Minimum;

				if (ls2Value <= 600)
					lAkkuLs2.ForeColor       = System.Drawing.Color.Red;
				else
					lAkkuLs2.ForeColor       = System.Drawing.Color.White;

				
				if (ls2Value > 990) lAkkuLs2.Text              = "Akku LS2:   " + "laden";
				else lAkkuLs2.Text              = "Akku LS2:   " + ((float)(ls2Value / 100.0)) + " V";
			}
			// Other threads only set the lcdLine strings and txtChanged; the labels are updated
			// here on the UI thread. lcdLine0 to lcdLine3 go to LCD1 to LCD4, and lcdLine4 goes to
			// LCD4_1.
			if (txtChanged)
			{
				LCD1.Text                 = lcdLine0;
				LCD2.Text                 = lcdLine1;
				LCD3.Text                 = lcdLine2;
				LCD4.Text                 = lcdLine3;
				LCD4_1.Text               = lcdLine4;
				txtChanged = false;
			}
		}//timer1_Tick


	}
}
