// The jobs of IxdeZo, through the form as Main joins it: its KeyDown, its label's clicks and hover, and the dialogs it opens.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so the constructor and Dispose wrap every test with
/// its own folder. Parallel runs are turned off because each test changes the process-wide current
/// directory.
/// </summary>
public class IxdeZoTests : IDisposable
{
	const string Wise = "Wise(?) man once said...";
	/// <summary>
	/// A new random folder under the temp path, created when the instance is built and removed in
	/// Dispose.
	/// </summary>
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
	IxdeZo.IxdeZo form;

	public IxdeZoTests()
	{
		// Makes the relative names "quotes.txt", "IxdeZo.xml" and "pics", used here and by the
		// form, resolve inside dir.
		Directory.SetCurrentDirectory(dir);
		Directory.CreateDirectory("pics");
		// Mono's file dialog opens in the desktop folder, and says so in a message box where there is none.
		Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", dir);
	}

	public void Dispose()
	{
		// form stays null in a test that never shows it.
		if (form != null) form.Dispose();
		// Leaves dir before the recursive delete, so the process is not standing in the folder it
		// removes.
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// Writes the quotes one per line and the settings with absolute paths, putting the three flags
	/// verbatim into Random, UsePics and OnTop, then shows the form. Tests pass "Y" or "N".
	/// </summary>
	void Start(string random, string usePics, string onTop, params string[] quotes)
	{
		File.WriteAllLines("quotes.txt", quotes);
		File.WriteAllText("IxdeZo.xml", "<settings><FileName>" + Path.GetFullPath("quotes.txt") + "</FileName><PicsLocation>" + Path.GetFullPath("pics")
			+ "</PicsLocation><Random>" + random + "</Random><UsePics>" + usePics + "</UsePics><OnTop>" + onTop + "</OnTop></settings>");
		Show();
	}

	void Show()
	{
		// Shown without Application.Run, so events are raised directly on this thread, and Within
		// pumps messages when timers must fire.
		form = new IxdeZo.IxdeZo();
		form.Show();
	}

	static string Picture(string name, int width, int height)
	{
		// The blank bitmap's size is what the picture tests compare against, and the returned full
		// path is what the form shows as its title.
		string path = Path.GetFullPath(Path.Combine("pics", name));
		using (Bitmap b = new Bitmap(width, height)) b.Save(path);
		return path;
	}

	/// <summary>
	/// Reads a private instance field of the form by name, and fails with a NullReferenceException
	/// if no field has that name.
	/// </summary>
	T Field<T>(string name) { return (T)typeof(IxdeZo.IxdeZo).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form); }
	Label Quote { get { return Field<Label>("Quote"); } }
	System.Windows.Forms.Timer Timer { get { return Field<System.Windows.Forms.Timer>("timer1"); } }
	/// <summary>
	/// Calls a protected On... method of Control through reflection, so the form's handlers run at
	/// once, as for real input, without focus.
	/// </summary>
	static void Raise(Control c, string on, EventArgs e) { typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e }); }
	void Key(Keys key) { Raise(form, "OnKeyDown", new KeyEventArgs(key)); }
	/// <summary>
	/// A left-button press 10 pixels down, where x picks the side: the tests use 1 for the left
	/// edge and Width - 1 for the right.
	/// </summary>
	void Click(int x) { Raise(Quote, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, 10, 0)); }
	static string Xml() { return File.ReadAllText("IxdeZo.xml"); }

	// Answers each modal dialog that opens while `action` runs, as a user would: a file dialog gets the
	// next of `files` typed as its file name and Open, or Cancel for null, a message box Yes or OK. Returns how many it answered.
	static int Answering(Action action, params string[] files)
	{
		// File names are used in order, one per file dialog.
		Queue<string> names = new Queue<string>(files);
		int answered = 0;
		// A WinForms timer ticks inside the modal dialog's own message loop, so it can poll while
		// action is blocked in ShowDialog.
		System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 300 };
		t.Tick += delegate
		{
			// The topmost modal dialog is taken to be the last visible modal form in OpenForms.
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
			if (dialog == null) return;
			// A message box has no ComboBox, so name is null and file becomes "", which picks Yes
			// or OK rather than Cancel. If no names are left in the queue, Dequeue throws.
			ComboBox name = dialog.Controls.OfType<ComboBox>().Skip(1).FirstOrDefault();
			string file = name == null ? "" : names.Dequeue();
			if (name != null) name.Text = file;
			answered++;
			// Clicked after this tick returns, so that a dialog the click opens does not stop the timer.
			dialog.BeginInvoke(new MethodInvoker(dialog.Controls.OfType<Button>().First(b => file == null ? b.Text == "Cancel" : b.Text == "Open" || b.Text == "Yes" || b.Text == "OK").PerformClick));
		};
		t.Start();
		// The timer is disposed even when action throws, so it cannot answer dialogs opened in a
		// later test.
		try { action(); } finally { t.Dispose(); }
		return answered;
	}

	static bool Within(int ms, Func<bool> done)
	{
		// done is checked before the deadline, so a condition met on the last poll still counts.
		// Each 20 ms poll pumps messages so that timers and BeginInvoke calls run.
		for (DateTime end = DateTime.Now.AddMilliseconds(ms); !done(); Thread.Sleep(20))
		{
			if (DateTime.Now > end) return false;
			Application.DoEvents();
		}
		return true;
	}

	[Fact]
	public void StartShowsAQuoteOfTheFileWithItsAuthorAsTitle()
	{
		// The first line shown is the second of three. "Name - text" splits into the title and the
		// quote, while a line with no separator keeps Wise as its title.
		Start("N", "N", "N", "Seneca - Luck is what happens when preparation meets opportunity.", "Just a line", "Cato -");
		Assert.Equal("Just a line", Quote.Text);
		Assert.Equal(Wise, form.Text);
		Assert.Equal(Wise + " 1\\3", Field<ToolTip>("toolTip").GetToolTip(Quote));
		Key(Keys.F7);
		Assert.Equal("", Quote.Text);
		Assert.Equal("Cato", form.Text);
		Key(Keys.F7);
		Assert.Equal("Luck is what happens when preparation meets opportunity.", Quote.Text);
		Assert.Equal("Seneca", form.Text);
		// The width follows the quote's length: the Seneca text has 56 characters, so 56 / 2 = 28
		// and the expected width is 218.
		Assert.Equal(190 + Quote.Text.Length / 2, form.Width);
	}

	[Fact]
	public void ASecondStartEndsByItselfWhileTheFirstRuns()
	{
		File.WriteAllLines("quotes.txt", new[] { "a" });
		// Relative paths are used, with no Random or OnTop elements.
		File.WriteAllText("IxdeZo.xml", "<settings><FileName>quotes.txt</FileName><PicsLocation>pics</PicsLocation><UsePics>N</UsePics></settings>");
		string bin = AppDomain.CurrentDomain.BaseDirectory;
		// Both processes share the same start info and folder, so the second one sees the first
		// already running.
		ProcessStartInfo start = new ProcessStartInfo(Path.Combine(bin, "IxdeZo"), Path.Combine(bin, "IxdeZo.exe")) { UseShellExecute = false, WorkingDirectory = dir };
		using (Process first = Process.Start(start))
		{
			try
			{
				Thread.Sleep(3000);
				using (Process second = Process.Start(start))
				{
					Assert.True(second.WaitForExit(15000));
				}
				Assert.False(first.HasExited);
			}
			finally { first.Kill(); }
		}
	}

	[Fact]
	public void FirstRunAsksForTheFilesAndWritesTheSettings()
	{
		File.WriteAllLines("quotes.txt", new[] { "Only one" });
		string picture = Picture("a.JPG", 30, 20);
		// Without IxdeZo.xml, the form asks for the quotes file and then a picture. The settings
		// then hold the picture's folder, and F7 shows that picture.
		Assert.Equal(2, Answering(Show, Path.GetFullPath("quotes.txt"), picture));
		Assert.Contains("<FileName>" + Path.GetFullPath("quotes.txt") + "</FileName>", Xml());
		Assert.Contains("<PicsLocation>" + Path.GetFullPath("pics") + "</PicsLocation>", Xml());
		Assert.Equal("Only one", Quote.Text);
		Key(Keys.F7);
		Assert.Equal(picture, form.Text);
	}

	[Fact]
	public void ASettingsFileThatIsNotXmlAsksAgain()
	{
		// A settings file that cannot be read as XML is treated like a missing one.
		File.WriteAllText("IxdeZo.xml", "not xml");
		File.WriteAllLines("quotes.txt", new[] { "Only one" });
		Assert.Equal(2, Answering(Show, Path.GetFullPath("quotes.txt"), Picture("a.JPG", 30, 20)));
		Assert.Contains("<UsePics>Y</UsePics>", Xml());
	}

	[Fact]
	public void CancellingAFirstRunDialogOrAMissingOrEmptyQuotesFileEndsTheProgram()
	{
		// Mono hands an exception of the form's Load to this event, where Application.Run would end with it.
		Exception thrown = null;
		ThreadExceptionEventHandler caught = (o, e) => thrown = e.Exception;
		Application.ThreadException += caught;
		try
		{
			File.WriteAllLines("quotes.txt", new[] { "a" });
			// Cancelling the first dialog answers one dialog and leaves the form uncreated.
			// Cancelling the second leaves no settings file.
			Assert.Equal(1, Answering(Show, (string)null));
			Assert.False(form.Created);
			Assert.Equal(2, Answering(Show, Path.GetFullPath("quotes.txt"), null));
			Assert.False(form.Created);
			Assert.False(File.Exists("IxdeZo.xml"));
			// With no names queued, each single dialog answered here is expected to be a message
			// box: first for an empty quotes file, then for a missing one.
			Assert.Equal(1, Answering(() => Start("N", "N", "N")));
			Assert.False(form.Created);
			File.Delete("quotes.txt");
			Assert.Equal(1, Answering(Show));
			Assert.False(form.Created);
		}
		finally { Application.ThreadException -= caught; }
		// Nothing reached Application.ThreadException during any of the four starts.
		Assert.Null(thrown);
	}

	[Fact]
	public void LaterStartReadsTheSettings()
	{
		Picture("a.JPG", 30, 20);
		Start("N", "N", "Y", "a", "b", "c");
		Assert.True(form.TopMost);
		string shown = Quote.Text;
		for (int i = 0; i < 3; i++)
		{
			Key(Keys.F7);
			shown += Quote.Text;
		}
		// In sequential order the form starts at the second line and wraps from c back to a,
		// giving "bcab".
		Assert.Equal("bcab", shown);
	}

	[Fact]
	public void RandomOrderReachesEveryQuoteAndPicture()
	{
		string[] pictures = { Picture("a.JPG", 30, 20), Picture("b.JPG", 20, 30) };
		Start("Y", "Y", "N", "A - one", "B - two");
		HashSet<string> seen = new HashSet<string>();
		// A shown picture leaves Quote.Text empty, so its path is taken from the title instead.
		// The loop stops once all four are seen, or after 100 presses.
		for (int i = 0; i < 100 && seen.Count < 4; i++)
		{
			Key(Keys.F7);
			seen.Add(Quote.Text == "" ? form.Text : Quote.Text);
		}
		Assert.Equal(new[] { "one", "two" }.Concat(pictures).OrderBy(x => x), seen.OrderBy(x => x));
	}

	[Fact]
	public void PicturesAlternateWithQuotesAndSizeTheWindow()
	{
		string picture = Picture("a.JPG", 300, 200);
		Start("N", "Y", "N", "A - one");
		Key(Keys.F7);
		Assert.Equal(picture, form.Text);
		Assert.Equal(new Size(300, 200), Quote.Image.Size);
		// The window is the picture's width plus 5: 300 gives 305.
		Assert.Equal(305, form.Width);
		Key(Keys.F7);
		Assert.Equal("one", Quote.Text);
		Assert.Same(form.BackgroundImage, Quote.Image);
		// An empty folder, a file that is no picture, then no folder: a quote shows instead.
		File.Delete(picture);
		Key(Keys.F7);
		File.WriteAllText(Path.Combine("pics", "b.txt"), "no picture");
		Key(Keys.F7);
		Directory.Delete("pics", true);
		Key(Keys.F7);
		Assert.Equal("A", form.Text);
	}

	[Fact]
	public void F6AndALeftClickStepBackF7AndARightClickGoOn()
	{
		Start("N", "N", "N", "a", "b", "c", "d");
		Key(Keys.F7);
		Key(Keys.F7);
		string shown = Quote.Text;
		Key(Keys.F6);
		shown += Quote.Text;
		Key(Keys.F6);
		shown += Quote.Text;
		Click(1);
		shown += Quote.Text;
		Click(Quote.Width - 1);
		shown += Quote.Text;
		// After the two F7 presses d is shown. The first F6 still shows d, the second shows c, a
		// left-edge click gives b and a right-edge click gives c. Stepping does not stop the
		// timer.
		Assert.Equal("ddcbc", shown);
		Assert.True(Timer.Enabled);
	}

	[Fact]
	public void TheTimerChangesTheQuoteAndF1PausesIt()
	{
		Start("N", "N", "N", "a", "b");
		// The default interval is shortened to 50 ms so that a change shows up within the test.
		Assert.Equal(220704, Timer.Interval);
		Timer.Interval = 50;
		string shown = Quote.Text;
		Assert.True(Within(3000, () => Quote.Text != shown));
		Key(Keys.F1);
		Assert.Equal("  Pause", form.Text);
		shown = Quote.Text;
		// While paused, no change may appear within 500 ms.
		Assert.False(Within(500, () => Quote.Text != shown));
		Key(Keys.F1);
		Assert.Equal(Wise, form.Text);
		Assert.True(Within(3000, () => Quote.Text != shown));
	}

	[Fact]
	public void F2F10AndF12ChangeWhatTheyNameAndAreSaved()
	{
		Start("Y", "Y", "N", "a");
		Key(Keys.F2);
		Assert.Contains("<UsePics>N</UsePics>", Xml());
		Key(Keys.F10);
		Assert.Equal("Sequential", form.Text);
		Assert.Contains("<Random>N</Random>", Xml());
		Key(Keys.F10);
		Assert.Equal("Random", form.Text);
		Key(Keys.F12);
		Assert.True(form.TopMost);
		Assert.Contains("<OnTop>Y</OnTop>", Xml());
	}

	[Fact]
	public void F3SlowsAndF4SpeedsUpDownToOneMillisecond()
	{
		Start("N", "N", "N", "a");
		Key(Keys.F3);
		// F3 adds 1500 ms: 220704 + 1500 = 222204, shown as seconds.
		Assert.Equal("seconds = 222.204", form.Text);
		// 200 presses remove far more than 222204 ms, so the interval stops at its floor of 1.
		// From 1004 a single press also lands on 1.
		for (int i = 0; i < 200; i++) Key(Keys.F4);
		Assert.Equal(1, Timer.Interval);
		Timer.Interval = 1004;
		Key(Keys.F4);
		Assert.Equal(1, Timer.Interval);
	}

	[Fact]
	public void F8LightensAndF9DarkensWithinTheirBounds()
	{
		Start("N", "N", "N", "a");
		Key(Keys.F8);
		Assert.Equal(0.72, form.Opacity, 3);
		Key(Keys.F9);
		Assert.Equal(0.8, form.Opacity, 3);
		form.Opacity = 0.95;
		Key(Keys.F9);
		// From 0.95, F9 stops at 1.
		Assert.Equal(1, form.Opacity, 3);
		form.Opacity = 0.05;
		Key(Keys.F8);
		// From 0.05, F8 ends at its floor of 0.06, above where it began.
		Assert.Equal(0.06, form.Opacity, 3);
	}

	[Fact]
	public void HoveringSetsTheTooltipDelays()
	{
		Start("N", "N", "N", "a");
		Raise(Quote, "OnMouseHover", EventArgs.Empty);
		Assert.Equal(1500, Field<ToolTip>("toolTip").AutoPopDelay);
		Assert.Equal(100, Field<ToolTip>("toolTip").InitialDelay);
	}

	// The jobs that reach the printer stand-in of stubs/ while F5 is answered Yes.
	static string[] Printed(Action print)
	{
		// Fixed folder in which print jobs appear as .ps files. Files already there are noted so
		// that only the new ones are returned.
		const string folder = "/tmp/ixdezo-prints";
		string[] before = Directory.CreateDirectory(folder).GetFiles("*.ps").Select(f => f.FullName).ToArray();
		Assert.Equal(1, Answering(print));
		string[] jobs = null;
		// jobs is reassigned on every poll, for up to 20 seconds, until a new file shows up.
		Assert.True(Within(20000, () => (jobs = Directory.GetFiles(folder, "*.ps").Except(before).ToArray()).Length > 0));
		return jobs.Select(File.ReadAllText).ToArray();
	}

	[Fact]
	public void F5PrintsTheQuoteOrThePictureWideInLandscape()
	{
		Picture("a.JPG", 300, 200);
		Picture("b.JPG", 200, 300);
		Start("N", "Y", "N", "A - one");
		// With the quote shown, one F5 produces exactly one job.
		Assert.Single(Printed(() => Key(Keys.F5)));
		for (int i = 0; i < 2; i++)
		{
			Key(Keys.F7);
			Match media = Regex.Match(Printed(() => Key(Keys.F5)).Single(), @"%%DocumentMedia: \S+ (\d+) (\d+)");
			// The page's first size figure exceeds its second exactly when the picture is wider
			// than it is tall, so a 300×200 picture prints landscape and a 200×300 one does not.
			Assert.Equal(Quote.Image.Width > Quote.Image.Height, int.Parse(media.Groups[1].Value) > int.Parse(media.Groups[2].Value));
			Key(Keys.F7);
		}
	}
}
