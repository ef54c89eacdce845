using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;
using SubtitlesReader_VideoPlayer.Properties;


namespace SubtitlesReader_VideoPlayer
{
	// SubReader event that is inhested from Form base class
	internal class SubReader : Form
    {
        // Window messages
        public const int WM_NCLBUTTONDOWN = 0xA1;
        /// <summary>
        /// Together with WM_NCLBUTTONDOWN, this makes a click act like one on the caption, which
        /// lets the borderless window be dragged.
        /// </summary>
        public const int HT_CAPTION = 0x2;
        // Window messages bridge
        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();
        // Button widget to resize the app
        private Button sizeApp;
        // Label where the subtitles are displayed
        private Label subtitlesLabel = new Label();
        // Tracker of the K-Subs
        private TrackBar tracks;
        // diag que sirve para cambiar el tipo de letra
        private FontDialog fontDiag;
        // reloj principal que sincroniza todo
        private System.Windows.Forms.Timer crono = new System.Windows.Forms.Timer();
        // reloj numerico que podra sincronizarse
        private System.Windows.Forms.Timer clock = new System.Windows.Forms.Timer();        
        // Separator between the subtitle blocks
		string[] stringSeparators = new string[] { "\r\n\r\n" };
        // Flag to control the APIS
        private bool playFlat = true;
        private bool iniFlat = true;
        private bool pauseFlat = true;
        private bool rewFlat = true;
        // BufferData to read the srt file
        private string bufferData;
        // Tick number to compare with subs
        private int tickNumber = 0;
        // Control of the flow of the K-Subs
        private int cont = 0;
        // Clock vars
        private Label clockLabel;
        private String secondsZero;
        private String minutesZero;
        private int clockSeconds = 0;
        private int clockMinutes = 0;
        private int clockHours = 0;
        private int clockDecSec = 0;
        // App Region
        private Point[] appArea = new Point[4];
        // App Region Path
        GraphicsPath pathApp = new GraphicsPath();
        // App Region State
        private bool sizeAppFlat = true;
        // Rewind Button
        private Button rew = new Button();
        // File stream
        private byte[] buff = null;
        // Unit of timming all string
        private String[] unitString = null;
        // Time visor string
        private String[] time = null;
        // All busy text
        private String[] bufferAllData = null;
        // Ini and End Subtitle time
        private int timeIni = 0;
        private int timeEnd = 0;
        // Event to set Sticky
        public Blue.Windows.StickyWindow swin;
		//Constructor of the BravoVia subtitle reader
		public SubReader()
		{

            // Style of the APP...
            this.FormBorderStyle = FormBorderStyle.None;
			this.Size = new Size(800,120);
            this.BackgroundImage = Resources.fondo;
            this.Icon = Resources.K_Soft;
            this.Text = "SubtitlesReader";
            // Do no show in taskbar
            this.ShowInTaskbar = false;
            // Active drag and drop event
            this.AllowDrop = true;

          // Make the window sticky
            swin = new Blue.Windows.StickyWindow(this);
            // Gap possible to Sticky
            swin.StickGap = 10;

            // Init diag vars         
            fontDiag = new FontDialog();

            // Create all the app region
            appArea[0] = new Point(85, 0);
            appArea[1] = new Point(85, 120);
            appArea[2] = new Point(800, 120);
            appArea[3] = new Point(800, 0);

            // Only the window Region uses this local path; the field of the same name is not
            // changed.
            GraphicsPath pathApp = new GraphicsPath();
            pathApp.AddPolygon(appArea);
            this.Region = new Region(pathApp);

            // Init of the clock timer       
            crono.Tick += new EventHandler(crono_Elapsed);

            // Clock timer
            clock.Tick += new EventHandler(clock_Tick);

            // Track setting 
            tracks = new TrackBar();
            tracks.Location = new Point(100, 100);
            tracks.Size = new System.Drawing.Size(700, 20);
            tracks.Parent = this;
            tracks.BackColor = Color.Black;
            tracks.Enabled = false;
            // Subtitles label setting           
            this.subtitlesLabel.Location = new Point(100, 0);
            this.subtitlesLabel.Size = new System.Drawing.Size(700, 100);
            this.subtitlesLabel.BackColor = Color.Black;
            this.subtitlesLabel.ForeColor = Color.White;
            this.subtitlesLabel.Text = "Subtitles Reader v.0.5.1 Powered By BravoVia Group.";
            this.subtitlesLabel.Font = new Font("Courier New", 12, FontStyle.Italic | FontStyle.Underline);
            subtitlesLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(subtitlesLabel);
            
            // K-Clock widget displayed
            this.clockLabel = new Label();
            this.clockLabel.Location = new Point(3, 100);
            this.clockLabel.Size = new System.Drawing.Size(77, 17);
            this.clockLabel.Font = new Font("Radioland", 10);
            this.clockLabel.ForeColor = Color.YellowGreen;
            this.clockLabel.BackColor = Color.Black;
            this.clockLabel.Text = "0:00:00:0";
            // add the control to the app
            this.clockLabel.Parent = this;

            // Resizing button for the app...
            this.sizeApp = new Button();
            this.sizeApp.Size = new System.Drawing.Size(20, 130);
            this.sizeApp.Location = new Point(80, 0);
            this.sizeApp.Parent = this;
            this.sizeApp.FlatStyle = FlatStyle.Flat;
            this.sizeApp.BackColor = Color.Black;
            this.sizeApp.Image = Resources.left;
            this.sizeApp.MouseHover += new EventHandler(sizeApp_MouseHover);

            // Close program button
            Button close = new Button();
            close.Location = new Point(5, 0);
            close.Size = new System.Drawing.Size(15, 15);
            close.Parent = this;
            close.BackColor = Color.Black;
            close.Image = Resources.close;
            close.Cursor = Cursors.Hand;
            close.Click += new EventHandler(close_Click);

            //Rewind Button
            rew.Location = new Point(5, 75);
            rew.Size = new System.Drawing.Size(20, 20);
            rew.FlatStyle = FlatStyle.Flat;
            rew.Parent = this;
            rew.Image = Resources.rew;
            rew.Cursor = Cursors.Hand;
            rew.Click += new EventHandler(rew_Click);

            // Play Button
            Button play = new Button();
            play.Parent = this;
            play.Location = new Point(30, 75);
            play.Size = new System.Drawing.Size(20, 20);
            play.Image = Resources.play;
            play.FlatStyle = FlatStyle.Flat;
            play.Cursor = Cursors.Hand;
            play.Click += new EventHandler(play_Click);

            // Open File button
            Button open = new Button();

           	// Pause Button
		    Button pause = new Button();	
            pause.Location = new Point(55, 75);
            pause.Size = new System.Drawing.Size(20, 20);
            pause.FlatStyle = FlatStyle.Flat;
            pause.Parent = this;
            pause.Image = Resources.pause;
            pause.Cursor = Cursors.Hand;
            pause.Click += new EventHandler(pause_Click);



            // Font Button
    	    Button font = new Button();
            font.Location = new Point(50, 30);
            font.Size = new System.Drawing.Size(30, 30);
            font.Parent = this;
            font.Image = Resources.font;
            font.Cursor = Cursors.Hand;
            font.Click += new EventHandler(font_Click);

            open.Location = new Point(5, 30);
            open.Size = new System.Drawing.Size(40, 30);
            open.Cursor = Cursors.UpArrow;
            open.Image = Resources.folder;
            open.FlatStyle = FlatStyle.Flat;
            open.Parent = this;
            open.Click += new EventHandler(open_Click);


            // Mouse events to drag the window
            this.MouseDown += new MouseEventHandler(SubReader_MouseDown);
            subtitlesLabel.MouseDown += new MouseEventHandler(subtitlesLabel_MouseDown);

            // Event of the tracker
            tracks.Scroll += new EventHandler(tracks_Scroll);

            // Set the drag and drop event
            this.DragEnter += new DragEventHandler(SubReader_DragEnter);

            // Set the drop event
            this.DragDrop += new DragEventHandler(SubReader_DragDrop);
		}


        private void SubReader_DragDrop(object sender, DragEventArgs e) {
             String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
             
             /*
             * Real reading of the bytes.
             */
             StreamReader sr = new StreamReader(files[0]);
                                                        
             bufferData = sr.ReadToEnd();

             sr.Close();

             Reproduce();

        }
        // Reset the app to begin play the subtitles
        private void Reproduce() { 
        /*
         * Now split the string and begin the real work...
        */

            // Line ends are made CRLF first, so a file saved with bare line feeds splits the same.
            bufferAllData = bufferData.Replace("\r\n", "\n").Replace("\n", "\r\n").Split(stringSeparators, StringSplitOptions.None);
            subtitlesLabel.Font = new Font("Earthquake MF", 21, FontStyle.Bold);
            subtitlesLabel.Text = "Loading Successfully...";
            clock.Stop();
            crono.Stop();
            clockHours = clockMinutes = clockSeconds = 0;
            tracks.Enabled = false;
            // One seek position for each block; tracks_Scroll subtracts one from the value.
            tracks.Maximum = bufferAllData.Length;
            tracks.TickFrequency = 1;
            tracks.SmallChange = 1;
            // Clearing playFlat allows the play button to start the new file.
            playFlat = false;
            iniFlat = true;
            cont = 0;
            crono.Stop();
            clock.Stop();
            clockDecSec = clockSeconds = clockMinutes = clockHours = 0;
            clockLabel.Text = "0:00:00:0";
            tickNumber = 0;
            iniFlat = true;
            pauseFlat = true;
            tracks.Value = 0;
        }

        private void SubReader_DragEnter(object sender, DragEventArgs e) {
            // Only file drops are accepted; other data leaves the effect as none, so DragDrop does
            // not fire.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Packs two 16-bit values into a message lParam, low word first; a negative LoWord sets
        /// the high bits through sign extension.
        /// </summary>
        private int LParam(int LoWord,int HiWord)
	    {
            HiWord <<= 16;
    	    return LoWord | HiWord;
	    }
        
        //Method to get the window message
        private void subtitlesLabel_MouseDown(System.Object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                // Releasing the mouse and sending a caption click makes Windows move the
                // borderless window like a title bar drag.
                ReleaseCapture();
                // The label starts 100 pixels to the right of the form edge, so its mouse X is
                // moved by that amount into form coordinates.
                SendMessage(this.Handle, WM_NCLBUTTONDOWN , HT_CAPTION , LParam(this.Location.X+e.X+100, this.Location.Y + e.Y));
            }
        }

        private void SubReader_MouseDown(System.Object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN , HT_CAPTION , LParam(this.Location.X + e.X, this.Location.Y + e.Y));
            }
        }

        // Track change methods
        private void tracks_Scroll(System.Object sender, EventArgs e) { 
            // The seek bar value is one more than the block to show, because updateText adds one
            // before reading.
            cont = (tracks.Value) - 1;
            if (cont == bufferAllData.Length - 1) {
                rew_Click(this, EventArgs.Empty);
                return;
            }
            updateText();
            // One tick before the start means the next timer tick increases the count to the start
            // time, and the text appears then.
            tickNumber = timeIni - 1;
            // Each hour is 36000 tenths and each minute 600; tickNumber 625 gives 0:01:02:5.
            clockHours = (tickNumber) / 36000;
            clockMinutes = ((tickNumber) % 36000) / 600;
            clockSeconds = (((tickNumber) % 36000) % 600) / 10;
            clockDecSec = (((tickNumber) % 36000) % 600) % 10;    
        }

        // Font method
        private void font_Click(System.Object sender, EventArgs e) {
            fontDiag.ShowColor = true;
            fontDiag.Font = subtitlesLabel.Font;
            fontDiag.Color = subtitlesLabel.ForeColor;
            if(fontDiag.ShowDialog() == DialogResult.Cancel)
			    return;
		  // Set the value...
		subtitlesLabel.Font = fontDiag.Font;
		subtitlesLabel.ForeColor = fontDiag.Color;
        }

        // Close method
        private void close_Click(System.Object sender, EventArgs e) {
            // Hiding leaves the form alive and the timers running; with no taskbar entry it cannot
            // be reached again from here.
            this.Visible = false;
        }

        // Resizing method
        private void sizeApp_MouseHover(System.Object sender, EventArgs e) {
            // Each hover switches the panel; the flag records the state because the region itself
            // is not checked.
            if (sizeAppFlat) {
                sizeApp.Image = Resources.rigth;
                showApp();
                sizeAppFlat = false;
            } else {
                sizeApp.Image = Resources.left;
                hideApp();
                sizeAppFlat = true;
            }
        }

        // K-Sub hide
        private void hideApp() {
            // This polygon cuts off the left 85 pixels, hiding the control panel while the seek
            // area and text remain visible.
            Point[] tempPt = new Point[4];
            tempPt[0] = new Point(85, 0);
            tempPt[1] = new Point(85, 120);
            tempPt[2] = new Point(800, 120);
            tempPt[3] = new Point(800, 0);
            GraphicsPath pathApp = new GraphicsPath();
            pathApp.AddPolygon(tempPt);
            this.Region = new Region(pathApp);

        }
        // K-Sub Show
        private void showApp() {
            Point[] tempPt = new Point[4];
            // The full 800 by 120 rectangle shows the controls again.
            tempPt[0] = new Point(0, 0);
            tempPt[1] = new Point(0, 120);
            tempPt[2] = new Point(800, 120);
            tempPt[3] = new Point(800, 0);
            GraphicsPath pathApp = new GraphicsPath();
            pathApp.AddPolygon(tempPt);
            this.Region = new Region(pathApp);
        }

        // Rewind method
        private void rew_Click(System.Object sender, EventArgs e) {
            // Rewind does nothing until play has been pressed once after start, since only
            // play_Click clears rewFlat.
            if(rewFlat) return;
            subtitlesLabel.Text = "Subtitles Reader v.0.5.1 Powered By BravoVia Group.";
           	playFlat = false;
            iniFlat = true;
            cont = 0;
            crono.Stop();
            clock.Stop();
            clockDecSec = clockSeconds = clockMinutes = clockHours = 0;
            clockLabel.Text = "0:00:00:0";
            tickNumber = 0;
            iniFlat = true;
            pauseFlat = true;
            tracks.Value = 0;
            tracks.Enabled = false;
        }

         // Pause method
        private void pause_Click(System.Object sender, EventArgs e) {
            // Pause is ignored until play has run since the last load or rewind. It clears iniFlat
            // so the next play resumes rather than restarting at block 0.
            if(pauseFlat) return;
            playFlat = false;
            crono.Stop();
            crono.Enabled= false;
            clock.Stop();
            clock.Enabled = false;
            iniFlat = false;
        }

         // Play method
        private void play_Click(System.Object sender, EventArgs e) {
            // playFlat false means play is allowed; it is set true while playing so a second press
            // does not restart the timers.
            if(!playFlat){
            tracks.Enabled = true;
  		    pauseFlat = false;
            playFlat = true;
            rewFlat = false;
            clock.Enabled = true;
            clock.Start();
            // Setting the interval after Start still takes effect; both timers must share 100 ms
            // so the clock label and the subtitle count stay aligned.
            clock.Interval = 100;
            crono.Enabled = true;
            crono.Interval = 100;
            crono.Start();
            if(iniFlat){
                // Only the first play after a load or rewind reads block 0; a resume after pause
                // keeps the current block and tick count.
                unitString = bufferAllData[0].Split(new String[]{"\r\n"}, StringSplitOptions.None);
                time = unitString[1].Substring(0,10).Split(':',',');
                // Subtitle times are kept in tenths of a second, the unit of both 100 ms timers.
                // From the first 10 characters of the timing line, "00:01:02,5": hours 0, minutes
                // 1, seconds 2, first millisecond digit 5 gives 5 + 2*10 + 1*600 + 0 = 625 ticks.
                timeIni = Int32.Parse(time[3]) + (Int32.Parse(time[2]) * 10) + ((Int32.Parse(time[1]) * 60) * 10) + ((Int32.Parse(time[0]) * 3600) * 10);
                // The end time is read from character 17, so the timing line must have the fixed
                // "hh:mm:ss,mmm --> " layout; a shorter line throws on Substring and the handler
                // has no catch.
                time = unitString[1].Substring(17,10).Split(':',',');
                timeEnd = Int32.Parse(time[3]) + (Int32.Parse(time[2]) * 10) + ((Int32.Parse(time[1]) * 60) * 10) + ((Int32.Parse(time[0]) * 3600) * 10);
                }
             
            subtitlesLabel.Text = "Playing...";
            }
             
        }

        // Main event of the K-Subs...
        private void crono_Elapsed(object sender, EventArgs e) {        
            // Ticks are matched exactly with ==, so tickNumber must be at or below timeIni when
            // playback runs, or this block is never shown.
            if(tickNumber == timeIni){
                subtitlesLabel.Text = "";
                // Lines from index 2 on are the subtitle text; index 0 is the block number and
                // index 1 the timing line.
                for(int cont2 = 2;cont2 < unitString.Length; cont2++)
                    subtitlesLabel.Text += " " + unitString[cont2];
                // The seek bar follows the block now on screen; a value above tracks.Maximum
                // throws.
                tracks.Value = cont;
            }
            // Reaching the end time clears the text and loads the next block's times, so blocks
            // are expected in rising time order.
            if(tickNumber == timeEnd){
                subtitlesLabel.Text = "";
                updateText();
            }
            
            tickNumber++;
        }
        // Update the string and get the distace in time
        private void updateText() {           	
            cont++;
            // Splitting on a blank line leaves a blank last entry when the file ends with one, so
            // a blank entry, like the end of the entries, rewinds instead of being parsed.
            if(cont == bufferAllData.Length || bufferAllData[cont].Trim().Length == 0){
                rew_Click(this, EventArgs.Empty);
                return;
            }

            unitString = bufferAllData[cont].Split(new String[]{"\r\n"}, StringSplitOptions.None);
            
            time = unitString[1].Substring(0,10).Split(':',',');
            timeIni = Int32.Parse(time[3]) + (Int32.Parse(time[2]) * 10) + ((Int32.Parse(time[1]) * 60) * 10) + ((Int32.Parse(time[0]) * 3600) * 10);
            // Chapuza para repetir un texto que coja solo un segundo...
            if(timeEnd == timeIni){
                for(int cont2 = 2;cont2 < unitString.Length; cont2++)
                    subtitlesLabel.Text += " " + unitString[cont2];
            }
 
            time = unitString[1].Substring(17,10).Split(':',',');
            timeEnd = Int32.Parse(time[3]) + (Int32.Parse(time[2]) * 10) + ((Int32.Parse(time[1]) * 60) * 10) + ((Int32.Parse(time[0]) * 3600) * 10);
        }       

        // Main event of the K-Clock...
        private void clock_Tick(object sender, EventArgs e) {      
            clockDecSec++;
            // The carry goes from tenths to seconds to minutes to hours, and the display is
            // h:mm:ss:t.
            if (clockDecSec == 10) {
                clockSeconds++;
                clockDecSec = 0;
            }
            if (clockSeconds == 60){
                clockSeconds = 0;
                clockMinutes++;
            }
            if (clockMinutes == 60){
                clockMinutes = 0;
                clockHours++;
            }
            // Chapuza de Zero delante de segundos y minutos...
            if (clockSeconds < 10) secondsZero = "0"; else secondsZero = "";
            if (clockMinutes < 10) minutesZero = "0"; else minutesZero = "";
            this.clockLabel.Text = clockHours + ":" + minutesZero + clockMinutes + ":" + secondsZero + clockSeconds + ":" + clockDecSec;
        }

		// Setting the open button event
        private void open_Click(System.Object sender, EventArgs e) {
            System.IO.Stream myStream;
	    	OpenFileDialog openDialog = new OpenFileDialog();
		    openDialog.InitialDirectory = "";
		    openDialog.Filter = "SubRip files (*.srt)|*.srt|All files (*.*)|*.*" ;
		    openDialog.FilterIndex = 1 ;
		    openDialog.RestoreDirectory = true ;
            try {           
         	    if(openDialog.ShowDialog() == DialogResult.OK){	       		
           		  if((myStream = openDialog.OpenFile()) != null){
                    /*
                     * Binary Mode of open
                     */
                    buff = new byte[myStream.Length];
                    myStream.Read(buff, 0,(int) myStream.Length);                
                    
                    myStream.Close();
                    bufferData = Encoding.Default.GetString(buff);
                    
                    /*
                     * Now split the string and begin the real work...
                    */
                    Reproduce();
                    }//if                         
            	}//if                    
        	}catch(System.Exception fileEx){
	                			
                    // Any error while opening or reading is shown as a message, and the current
                    // subtitles stay loaded.
                    MessageBox.Show(fileEx.ToString());
                   
	  		}

        }
	}//form
}//namespace
