/*
 * Shows one line at a time from a text file of quotes in a small semi-transparent window and,
 * while pictures are on, alternates each quote with an image from a chosen folder. On load, the
 * settings come from an XML file in the working directory, or the user is asked for them and they
 * are written there. The quotes file is then read into an array, and NextQuote is called by a
 * timer, by function keys and by mouse clicks. NextQuote shares two ten-entry histories and the
 * m_bPic and m_bInBackMode flags, so backward steps replay earlier indexes. Key presses other than
 * F1, F5, F6, F7 and F9 write the settings back to the XML file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.IO;
using System.Xml;

namespace IxdeZo
{
	public class IxdeZo : System.Windows.Forms.Form
	{
		/// <summary>
		/// Number of quote lines read by OpenQuotes; when it is zero after loading, the form
		/// closes.
		/// </summary>
		int m_nCount = 0;
		bool m_bRandom = true;
		bool m_bUsePics = true;
		/// <summary>
		/// When true, the next NextQuote call shows a picture instead of a quote. It is set after
		/// each quote while pictures are on and cleared after each picture, so the two alternate.
		/// </summary>
		bool m_bPic = false;
		/// <summary>
		/// True after a backward step; a further backward step then shifts the history one entry
		/// older instead of replaying the newest entry.
		/// </summary>
		bool m_bInBackMode = false;
		/// <summary>
		/// Indexes of the last ten pictures (and, below, quotes) shown, newest at [0]; both start
		/// at zero.
		/// </summary>
		int [] alastPics = new int[10] ;
		int [] alastQuote = new int[10] ;

		private System.Windows.Forms.Label Quote;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		private string[] m_strQuotes;
		private string _strQuotesLocation;
		private string _strPicsLocation;
		private string _XmlFile;
		private Random randomGenerator;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.OpenFileDialog ofdGetPic;

		public IxdeZo()
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
						components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IxdeZo));
			this.Quote = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// Quote
			// 
			this.Quote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.Quote.Font = new System.Drawing.Font("MV Boli", 12F, System.Drawing.FontStyle.Bold);
			this.Quote.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.Quote.Image = ((System.Drawing.Image)(resources.GetObject("Quote.Image")));
			this.Quote.Location = new System.Drawing.Point(0, 0);
			this.Quote.Name = "Quote";
			this.Quote.Size = new System.Drawing.Size(429, 173);
			this.Quote.TabIndex = 0;
			this.Quote.Text = "Quote";
			this.Quote.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.Quote.MouseHover += new System.EventHandler(this.IxdeZo_MouseHover);
			this.Quote.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Quote_MouseDown);
			// 
			// timer1
			// 
			this.timer1.Interval = 220704;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// toolTip
			// 
			this.toolTip.ShowAlways = true;
			// 
			// IxdeZo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(12, 25);
			this.BackColor = System.Drawing.Color.Gainsboro;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(426, 175);
			this.Controls.Add(this.Quote);
			this.Font = new System.Drawing.Font("Cooper Black", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.Color.Silver;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "IxdeZo";
			this.Opacity = 0.8;
			this.Text = "Wise(?) man once said...";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IxdeZo_KeyDown);
			this.Load += new System.EventHandler(this.IxdeZo_Load);
			this.MouseHover += new System.EventHandler(this.IxdeZo_MouseHover);
			this.ResumeLayout(false);
			this.ofdGetPic = new System.Windows.Forms.OpenFileDialog();

		}
#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// A second process with the same name means another copy is open, so this one exits
			// without showing a window.
			if(AlreadyRunning())
			{
				return;
			}
			Application.Run(new IxdeZo());

		}


		private void IxdeZo_Load(object sender, System.EventArgs e)
		{

			randomGenerator = new Random();
			// Without a readable settings file the user is asked for the quotes file and picture
			// folder, which are then saved. The program ends when either is cancelled or the quotes
			// file is missing or empty.
			if(ReadSettingsXML() == false)
			{
				// Write Out Xmal File
				if(BuildSettingsFile() == false)
				{
					Close();
					return;
				}
			}
			OpenQuotes();
			if(m_nCount == 0)
			{
				Close();
				return;
			}
			// The first call shows a quote, because m_bPic starts false; pictures can come only
			// from the following turn.
			timer1.Enabled = true;
			NextQuote(false);
		}
		bool ReadSettingsXML()
		{
			// The settings file is looked for in the process's current directory, so which file is
			// used depends on where the program was started.
			_XmlFile = System.IO.Directory.GetCurrentDirectory();
			_XmlFile += Path.DirectorySeparatorChar + "IxdeZo.xml";
			if(System.IO.File.Exists(_XmlFile) == false)
			{
				return false;
			}
			XmlTextReader r= null;
			r = new XmlTextReader(_XmlFile);
			// With no resolver, external entities or DTDs named in the file are not fetched.
			r.XmlResolver = null;

			try
			{
				while(r.Read())
				{
					// Elements are matched by name at any depth and in any order. A flag is true
					// only for the exact text "Y". An absent element leaves the field's earlier
					// value, which is true for Random and UsePics.
					if(r.NodeType == XmlNodeType.Element)
					{
						if(r.LocalName.Equals("FileName"))
						{
							_strQuotesLocation = r.ReadString();
						}
						if(r.LocalName.Equals("PicsLocation"))
						{
							_strPicsLocation= r.ReadString();
						}
						if(r.LocalName.Equals("Random"))
						{
							string strRand = r.ReadString();
							if(strRand == "Y")
							{
								m_bRandom = true;
							}
							else
							{
								m_bRandom = false;
							}
						}
						if(r.LocalName.Equals("UsePics"))
						{
							string strRand = r.ReadString();
							if(strRand == "Y")
							{
								m_bUsePics = true;
							}
							else
							{
								m_bUsePics = false;
							}
						}
						if(r.LocalName.Equals("OnTop"))
						{
							string strRand = r.ReadString();
							if(strRand == "Y")
							{
								this.TopMost = true;
							}
							else
							{
								this.TopMost = false;
							}
						}
					}
				}
			}
			catch
			{
				// A parse error returns false, so Load asks the user again and overwrites the
				// file; values read before the error stay set.
				r.Close();
				return false;
			}

			r.Close();
			return true;
		}

		bool BuildSettingsFile()
		{
			ofdGetPic.Filter = "Text File(*.txt)|*.txt";
			ofdGetPic.Title = "Select the Quotes File";
			try
			{
				if (ofdGetPic.ShowDialog() == DialogResult.OK)
				{
					_strQuotesLocation = ofdGetPic.FileName;
				}
				else
				{
					return false;	
				}
			}
			catch
			{
				return false;
			}

			ofdGetPic.Filter = "Image File(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF";
			ofdGetPic.Title = "Select any Picture in the Directory to use";
			int nPos;

			try
			{
				if (ofdGetPic.ShowDialog() == DialogResult.OK)
				{
					_strPicsLocation = ofdGetPic.FileName;
					// The folder is the chosen file's path up to its last separator: "pics\a.jpg"
					// gives "pics".
					nPos = _strPicsLocation.LastIndexOf(Path.DirectorySeparatorChar);
					_strPicsLocation = _strPicsLocation.Substring(0,nPos);
				}
				else
				{
					return false;	
				}
			}
			catch
			{
				return false;
			}

			// The new paths are saved together with the current Random, UsePics and TopMost
			// values.
			UpdateXMLFile();

			return true;
		}

		void UpdateXMLFile()
		{

			// Rewrites the whole file each time: a settings root holding FileName, PicsLocation
			// and Y/N flags for Random, UsePics and OnTop. The timer interval and opacity are not
			// stored.
			XmlTextWriter textWriter = new XmlTextWriter(_XmlFile,null);
			try
			{
				textWriter.Formatting = Formatting.Indented;
				textWriter.Indentation = 6;
				textWriter.Namespaces = false;
				textWriter.WriteStartDocument();

				textWriter.WriteStartElement("","settings","");

				textWriter.WriteStartElement("","FileName","");
				textWriter.WriteString(this._strQuotesLocation.Trim());
				textWriter.WriteEndElement();

				textWriter.WriteStartElement("","PicsLocation","");
				textWriter.WriteString(this._strPicsLocation);
				textWriter.WriteEndElement();

				textWriter.WriteStartElement("","Random","");
				if(this.m_bRandom)
				{
					textWriter.WriteString("Y");
				}
				else
				{
					textWriter.WriteString("N");
				}

				textWriter.WriteEndElement();

				textWriter.WriteStartElement("","UsePics","");
				if(this.m_bUsePics)
				{
					textWriter.WriteString("Y");
				}
				else
				{
					textWriter.WriteString("N");
				}

				textWriter.WriteEndElement();

				textWriter.WriteStartElement("","OnTop","");
				if(this.TopMost)
				{
					textWriter.WriteString("Y");
				}
				else
				{
					textWriter.WriteString("N");
				}

				textWriter.WriteEndElement();

				textWriter.WriteEndElement();
				textWriter.Flush();
			}
			catch (Exception e)
			{
				{
					// Write errors are only reported; the writer is still closed in the finally
					// block.
					MessageBox.Show("Exception: " + e.Message);
				}
			}
			finally
			{
				if (textWriter != null)
				{
					textWriter.Close();
				}
			}

		
		}

		public static bool AlreadyRunning()
		{
			string strModName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
			// The list includes the current process, hence the test for more than one.
			System.Diagnostics.Process[] rgProcesses = System.Diagnostics.Process.GetProcessesByName(strModName);
			if(rgProcesses.Length > 1)
			{
				return true;
			}
			return false;
		}
        private void IxdeZo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				if (timer1.Enabled == true)
				{
					timer1.Enabled = false;
					this.Text = "  Pause";
				}
				else
				{
					timer1.Enabled = true;
					this.Text = "Wise(?) man once said...";
				}
				return;
			}
			else if (e.KeyCode == Keys.F2)
			{
				if (m_bUsePics == true)
				{
					m_bUsePics = false;
				}
				else
				{
					m_bUsePics = true;
				}
			}
			else if (e.KeyCode == Keys.F3)
			{
				// Each press adds 1.5 s. From the starting 220704 ms, one press gives 222204 and
				// the title "seconds = 222.204".
				timer1.Interval += 1500;
				decimal dSeconds = Convert.ToDecimal(timer1.Interval);
				dSeconds /= 1000;
				this.Text = "seconds = " + dSeconds.ToString();
			}
			else if (e.KeyCode == Keys.F4)
			{
				// Below one second the interval shrinks by a third instead of a fixed step; either
				// step stops at 1 ms, the least interval a timer takes.
				if (timer1.Interval < 1000)
				{
					timer1.Interval = Math.Max(1, 2 * timer1.Interval / 3);
				}
				else
				{
					timer1.Interval = Math.Max(1, timer1.Interval - 1460);
				}
				decimal dSeconds = Convert.ToDecimal(timer1.Interval);
				dSeconds /= 1000;
				this.Text = "seconds = " + dSeconds.ToString();
			}
			else if (e.KeyCode == Keys.F5)
			{
				string Message = "ok";
				Message += "\nF1 Toggles Pause";
				Message += "\nF2 Toggles Use Pics";
				Message += "\nF3 will Slow Down";
				Message += "\nF4 will speed up";
				Message += "\nF5 Shows This";
				Message += "\nF6 Back Up Once";
				Message += "\nF7 Get Next";
				Message += "\nF8 Gets Light";
				Message += "\nF9 gets Darker";
				Message += "\nF10 Toggles Random mode";
				Message += "\nF12 Toggles Always on top Mode";
				
				Message += "\n\n   Would you like to Print the current Quote(Pic)?";

				if(MessageBox.Show(Message,"who's your daddy?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					PrintMess();
				}
				return;
			}
				else if (e.KeyCode == Keys.F6)
				{
					NextQuote(true);
					// Turning the timer off and on restarts its countdown and also ends a pause,
					// so the item just shown gets a full interval.
					timer1.Enabled = false;
					timer1.Enabled = true;
					return;
				}
				else if (e.KeyCode == Keys.F7)
				{
					NextQuote(false);
					timer1.Stop();
					timer1.Start();
					return;
				}
				else if (e.KeyCode == Keys.F8)
				{
					// Below 0.09 the opacity rises by 0.01; otherwise it falls by 0.08, for
					// example from 0.8 to 0.72.
					if (this.Opacity < 0.09)
					{
						this.Opacity += 0.01;
					}
					else
					{
						this.Opacity-=0.08;
					}

				}
				else if (e.KeyCode == Keys.F9)
				{
					// Above 0.93, adding 1 takes the form to full opacity, since Opacity keeps its
					// value between 0 and 1; otherwise it rises by 0.08.
					if (this.Opacity > 0.93)
					{
						this.Opacity +=  1;
					}
					else
					{
						this.Opacity+=0.08;
					}
					return;

				}
				else if (e.KeyCode == Keys.F10)
				{
					if (m_bRandom == true)
					{
						m_bRandom = false;
						this.Text = "Sequential";
					}
					else
					{
						m_bRandom = true;
						this.Text = "Random";
					}
				}
				else if (e.KeyCode == Keys.F12)
				{
						TopMost = !TopMost;
				}
				// Reached by F2, F3, F4, F8, F10, F12 and any key not handled above, each of which
				// rewrites the settings file.
				UpdateXMLFile();
		}
		void OpenQuotes()
		{
			if(File.Exists(_strQuotesLocation) == false)
			{
				MessageBox.Show("Couldn't Find IxdeZo.txt");
				return;
			}
			// The file is read twice: the first pass only counts lines to size the array, and the
			// second fills it. Every line, blank ones included, becomes one quote.
			FileStream fs = new FileStream(_strQuotesLocation, FileMode.Open, FileAccess.Read);
			StreamReader sr = new StreamReader(fs);
			string strLine = "";
			m_nCount = 0;
			while (sr.Peek() > -1)
			{
				strLine =  sr.ReadLine();
				m_nCount ++;
			}

			m_strQuotes = new string[m_nCount];

			sr.Close();

			//////////////////////////////////////////////////////////////////

			fs = new FileStream(_strQuotesLocation, FileMode.Open, FileAccess.Read);
			sr = new StreamReader(fs);
			m_nCount = 0;
			while (sr.Peek() > -1)
			{
				strLine =  sr.ReadLine();
				m_strQuotes[m_nCount] =  strLine;
				m_nCount ++;
			}

			sr.Close();
			fs.Close();
			// m_nCount now equals the array length; Load closes the form when it is zero.
			if(m_nCount == 0)
			{
				MessageBox.Show("Couldn't Find IxdeZo.txt");
			}

		}

		void NextQuote(bool bBackUp)
		{
			if ((m_bPic == true) && (m_bUsePics == true))
			{
				// Directory.GetFiles returns every file in the folder, not only images; where the
				// folder is missing or empty, or the file is no image, a quote is shown instead.
				string[] rgstrFiles = Directory.Exists(_strPicsLocation) ? Directory.GetFiles(_strPicsLocation) : new string[0];
				if (bBackUp == true)
				{
					// The first backward step leaves the history as it is and replays
					// alastPics[0]. Each later step shifts it one entry older, with entry 9
					// staying where it was.
					if (m_bInBackMode == true)
					{
						// Move the array back one
						for (int i=0; i<9; i++)
						{
							alastPics[i] = alastPics[i+1];
						}
					}
					m_bInBackMode = true;
				}
				else
				{
					m_bInBackMode = false;
					int nIndex = 0;
					if (m_bRandom == true)
					{
						nIndex = randomGenerator.Next(0,rgstrFiles.Length);
					}
					else
					{
						// Sequential mode steps one past the last index and wraps to 0 at the end
						// of the list.
						nIndex = alastPics[0] + 1;
						if (nIndex == rgstrFiles.Length)
						{
							nIndex = 0;
						}
					}
					// The newest index goes to [0], and the oldest entry at [9] drops off.
					for(int ii = 9; ii>0; ii--)
					{
						alastPics[ii] = alastPics[ii-1];
					}
					alastPics[0] = nIndex; 

				}

				// An index left over from a larger folder is replaced by a random one. With no
				// files, Next(0, 0) gives 0, the read below fails, and the catch shows a quote
				// instead.
				if (rgstrFiles.Length <= alastPics[0])
				{
					alastPics[0] = randomGenerator.Next(0,rgstrFiles.Length);
				}
				string strPic;

				Image OldImage = Quote.Image;
				try
				{
					strPic = rgstrFiles[alastPics[0]];
					Quote.Image = Image.FromFile(strPic);
				}
				catch
				{
					// Clearing m_bPic sends the recursive call into the quote branch, which does
					// not recurse, so the retry stops there.
					m_bPic = false;
					NextQuote(bBackUp);
					return;
				}
				Quote.Text = "";
				this.Text = strPic;

				strPic += " " + alastPics[0].ToString();
				toolTip.SetToolTip(Quote, strPic);

				// The frame height is the window's height beyond the label. The window is sized to
				// the image plus that frame in height, and to the image width plus 5 in width.
				int nFrameHeight = this.Height - Quote.Height;
				// radjust height and width
				Height = Quote.Image.Height + nFrameHeight;
				Width = Quote.Image.Width + 5;

				m_bPic = false;
				// The replaced image is disposed unless it is the form's background image, which
				// the quote branch shares with the label.
				if(this.BackgroundImage != OldImage)
				{
					try
					{
						OldImage.Dispose();	
					}
					catch ( Exception e)
					{
						MessageBox.Show("Exception in Disposing old " + e.Message);
					}
				}




			}
			else
			{
				if (m_bUsePics == true)
				{
					// The picture just shown is disposed and the label goes back to the background
					// image; the first time through, the label's starting resource image is
					// disposed the same way.
					if (this.BackgroundImage != Quote.Image)
					{
					
						try
						{
							Quote.Image.Dispose ();
							Quote.Image = this.BackgroundImage;	
						}
						catch (Exception e)
						{
							MessageBox.Show("Exception in Disposing Quote.Image " + e.Message);
						}
					}
					m_bPic = true;
				}

				if (bBackUp == true)
				{
					if (m_bInBackMode == true)
					{
						// Move the array back one
						for (int i=0; i<9; i++)
						{
							alastQuote[i] = alastQuote[i+1];
						}
					}
					m_bInBackMode = true;
				}
				else
				{
					m_bInBackMode = false;
					int nIndex = 0;
					if (m_bRandom == true)
					{
						nIndex = randomGenerator.Next(0,m_strQuotes.Length);
					}
					else
					{
						nIndex = alastQuote[0] + 1;
						if (nIndex == m_strQuotes.Length)
						{
							nIndex = 0;
						}
					}
					for(int ii = 9; ii>0; ii--)
					{
						alastQuote[ii] = alastQuote[ii-1];
					}
					alastQuote[0] = nIndex; 

				}

				string strQuote ="";
				// Same guard as for pictures, for a quotes list shorter than a stored index.
				if (m_strQuotes.Length <= alastQuote[0])
				{
					alastQuote[0] = randomGenerator.Next(0,m_strQuotes.Length);
				}
				strQuote = m_strQuotes[alastQuote[0]];
				// A line of the form "text -  author" is split: the part before " -" becomes the
				// window title and the text starts three characters after the split, or is empty
				// where the line ends first. For "Hi - Bob" nSplit is 2 and the quote becomes "Bob".
				int nSplit = strQuote.IndexOf(" -");
				if (nSplit > 0)
				{
					this.Text = strQuote.Substring(0,nSplit);
					strQuote = strQuote.Substring(Math.Min(nSplit + 3, strQuote.Length));
				}
				else
				{
					this.Text = "Wise(?) man once said...";
				}
				// The tooltip shows the title, index and count, for example "Wise(?) man once
				// said... 4\50".
				this.toolTip.SetToolTip(Quote, this.Text + " " + alastQuote[0].ToString() + "\\" + m_strQuotes.Length.ToString());
				strQuote = strQuote.Trim();
				// The window is sized from the trimmed text, so surrounding spaces do not widen
				// it.
				SetSize(strQuote);
				Quote.Text = strQuote;
			}
		}

		


		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Each tick moves forward; backward steps come only from F6 and mouse clicks.
			NextQuote(false);
		}

		/// <summary>
		/// Derives the window size from the character count. For a 100-character quote: width 190 +
		/// 50 = 240, nCharsPerLine 240 / 19 = 12, lines 100 / 12 = 8, height 8 * 15 + 46 = 166.
		/// </summary>
		void SetSize(string strQuote)
		{
			int nNeededWidth = 0;
			nNeededWidth = strQuote.Length;

			// The width never falls below 190, so nCharsPerLine is at least 10 and the division
			// below never divides by zero; an empty quote gives a 190 by 46 window.
			int nWidth = 190 +  nNeededWidth/2;
			int nCharsPerLine = nWidth/19;
			#region Width
			Width = nWidth;
			#endregion
			#region Height

			int nLines = nNeededWidth / nCharsPerLine;
			int nTot = nLines * 15;
			
			nTot += 46;

			Height = nTot;
			#endregion
		}

		void PrintMess()
		{

			PrintDocument pd = new PrintDocument(); 
			// m_bPic true means the next call would show a picture, so a quote is showing and its
			// text is printed; the text is printed as well when pictures are off.
			if (m_bPic == true || m_bUsePics == false)
			{
				PrintText();
				return;
			}
			else
			{
				pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
				PageSetupDialog pageSetupDialog1 = new PageSetupDialog();
				pageSetupDialog1.AllowMargins = false;
				// Landscape is set on the document's own default page settings, so an image wider
				// than it is tall prints in landscape.
				PageSettings pageSettings1 = pd.DefaultPageSettings;
				pageSetupDialog1.Document = pd;
				pageSetupDialog1.PageSettings = pageSettings1;
				pageSetupDialog1.AllowOrientation = true;
				if (this.Quote.Image.Height < this.Quote.Image.Width)
				{
					pageSettings1.Landscape = true;
				}
				else
				{
					pageSettings1.Landscape = false;
				}

				pd.Print();
			}

		}

		private void pd_PrintPage (object sender, PrintPageEventArgs ev)
		{
			// The image is drawn at the page's top-left corner at its own size, on one page.
			ev.Graphics.DrawImage(this.Quote.Image,0,0);
			ev.HasMorePages = false;
		}

		void PrintText()
		{
			try 
			{ 
				PrintDocument pd = new PrintDocument(); 
				pd.PrintPage += new PrintPageEventHandler (OnPrintTextPage); 
 
				PrintDialog pdialog = new PrintDialog(); 
				pdialog.Document = pd; 
				 
					// OnPrintTextPage draws the text; printer errors appear in a message box.
					pd.Print(); 
			} 
			catch(System.Exception e) 
			{ 
				MessageBox.Show(e.Message); 
			} 
		}

		private void OnPrintTextPage(object sender, PrintPageEventArgs e) 
		{ 
			//Get the Font
			Font font = new Font("Comic Sans MS", 11);

			int nTop = 3;
			int nLeft = 16;

			// Prints the quote followed by the window title, which holds either the part of the
			// line before " -" or the default caption.
			e.Graphics.DrawString (this.Quote.Text + " - " + this.Text, font,Brushes.Black, nLeft,nTop);
			font.Dispose();
		}

		private void IxdeZo_MouseHover(object sender, System.EventArgs e)
		{
			// Tooltips appear after 100 ms and hide after 1.5 s.
			toolTip.AutoPopDelay = 1500;
			toolTip.InitialDelay = 100;
			toolTip.ShowAlways = true;
		}

		private void Quote_MouseDown(object sender, System.Windows.Forms.MouseEventArgs me)
		{
			// With the label at the form's left edge, a click in its left half steps back and a
			// click in its right half steps forward; for the 429-wide label, that means X below
			// 214.
			if(me.X < (Quote.Left + Quote.Right)/2) 
			{
				NextQuote(true);
			}
			else
			{
				NextQuote(false);
			}
			// Two toggles leave the timer's state unchanged; when it is running, they restart its
			// countdown.
			timer1.Enabled = !timer1.Enabled;
			timer1.Enabled = !timer1.Enabled;
		}


	}

}
