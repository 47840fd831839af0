/*
 * Tests the program end to end. Each test writes in.txt to its own temporary folder, and
 * StartAndPressOK launches the program there and confirms the dialog. Export then waits for the
 * program to exit, keeps its console output and parses out.mxf. Tests that expect an ERROR window
 * call StartAndPressOK alone, since the program stays open, and Dispose then kills it. The XPath
 * checks depend on the element names and zero-based references the writer emits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Xunit;

namespace SPTOMXFExport.Tests
{
	// Each test starts the program under mono as a user does and drives its dialog with xdotool,
	// so the tests need a display (xvfb-run) and run one after another in this one class.
	public class ExportTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets an empty folder of its own.
		/// The error tests rely on this when they count files or name a subfolder that does not
		/// exist.
		/// </summary>
		string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		Process process;

		public void Dispose()
		{
			if (process != null && !process.HasExited)
			{
				process.Kill();
			}
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Returns the first line xdotool prints, such as the window id from a search, or null if
		/// it prints nothing. After 30 s it kills xdotool and fails the test with the command in
		/// the message, so a window that never appears does not hang the test.
		/// </summary>
		static string Xdotool(string arguments)
		{
			Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true });
			bool exited = xdotool.WaitForExit(30000);
			if (!exited)
			{
				xdotool.Kill();
			}
			Assert.True(exited, "xdotool " + arguments);
			return xdotool.StandardOutput.ReadLine();
		}

		// Starts the program in its own folder with the input file and the given arguments, under
		// the given locale if there is one, and presses OK after typing the job and batch names
		// into the dialog.
		void StartAndPressOK(string input, string arguments, string locale = null)
		{
			File.WriteAllText(Path.Combine(folder, "in.txt"), input);
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SPTOMXFExport.exe");
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = folder };
			if (locale != null)
			{
				// LC_ALL overrides LANG and the other LC_ variables, so the program runs with that
				// locale's number format.
				start.EnvironmentVariables["LC_ALL"] = locale;
			}
			process = Process.Start(start);
			// The anchors make only a window of this process titled exactly Export To MXF match,
			// and --sync waits until that window is visible.
			string window = Xdotool("search --sync --onlyvisible --pid " + process.Id + " --name \"^Export To MXF$\"");
			Xdotool("windowfocus --sync " + window);
			Xdotool("type --delay 20 \"Job One\"");
			Xdotool("key Tab");
			Xdotool("type --delay 20 \"Batch A\"");
			// This relies on the dialog's tab order: the second Tab moves focus from the batch
			// field to OK, which Return presses.
			Xdotool("key Tab Return");
		}

		XDocument Export(string input, out string console, string locale = null)
		{
			StartAndPressOK(input, "in.txt out.mxf", locale);
			// A dialog that never closes fails here after 30 s. The console output is read only
			// after the exit, when all of it has been written.
			Assert.True(process.WaitForExit(30000), "the dialog did not close");
			console = process.StandardOutput.ReadToEnd();
			return XDocument.Load(Path.Combine(folder, "out.mxf"));
		}

		static string Value(XDocument doc, string path)
		{
			// Wrapping the path in string() gives the text of the first match, or an empty string
			// when nothing matches.
			return (string)doc.XPathEvaluate("string(" + path + ")");
		}

		[Fact]
		public void ExportWritesWhatTheInputAndTheDialogSay()
		{
			// Traced: the third roof point (3, 4, 4) gives Y 4, and the fourth face point (6, 2.5)
			// gives Y 2.5. Indexes (0, 1, 3, 2) put 3 in UpperStart, and lower-case arched comes
			// out as Arched.
			XDocument doc = Export(
				"BEGIN_ROOF\n(0, 0, 2.5)\n(6, 0, 2.5)\n(3, 4, 4)\nEND_ROOF\n" +
				"BEGIN_WALL\nwidth: 0.2\nXAxis: (0, 1, 0)\nYAxis: (-1, 0, 0)\nZAxis: (0, 0, 1)\nOrigin: (5, 1, 0)\n" +
				"BEGIN_FRONT_FACE\nZ: 0\nIndexes: (0, 1, 3, 2)\n(0, 0)\n(6, 0)\n(0, 2.5)\n(6, 2.5)\nEND_FRONT_FACE\n" +
				"BEGIN_DOOR\nwidth: 0.9\nheight: 2.1\nprofile: Rectangular\nOrigin: (1, 0, 0)\nEND_DOOR\n" +
				"BEGIN_WINDOW\nwidth: 1.2\nheight: 1\nprofile: arched\nOrigin: (3.5, 0, 1)\nEND_WINDOW\nEND_WALL\n", out _);

			Assert.Equal("Batch A", Value(doc, "/MXF/@BatchName"));
			Assert.Equal("Job One", Value(doc, "/MXF/Building/@JobName"));
			Assert.Equal("Job One", Value(doc, "/MXF/Building/@Name"));
			Assert.Equal("4", Value(doc, "/MXF/Building/Roof/Point[3]/@Y"));
			Assert.Equal("5", Value(doc, "/MXF/Building/BuildingWall/Position/Origin/@X"));
			Assert.Equal("-1", Value(doc, "/MXF/Building/BuildingWall/Position/YAxis/@X"));
			Assert.Equal("0.2", Value(doc, "/MXF/Wall/Skin/@Thickness"));
			Assert.Equal("3", Value(doc, "/MXF/Wall/Skin/FrontFace/@UpperStart"));
			Assert.Equal("2.5", Value(doc, "/MXF/Wall/Skin/FrontFace/Point[4]/@Y"));
			Assert.Equal("0.9", Value(doc, "/MXF/Door[1]/@Width"));
			Assert.Equal("Arched", Value(doc, "/MXF/Window[1]/@Profile"));
			// Door and Position are zero-based indexes into the top-level Door and Position
			// elements, while XPath counts from 1, so index 0 is Door[1]. The position found must
			// carry the door's Origin X of 1.
			int door = int.Parse(Value(doc, "/MXF/Wall/DoorInsert/@Door"));
			int position = int.Parse(Value(doc, "/MXF/Wall/DoorInsert/@Position"));
			Assert.Equal("2.1", Value(doc, "/MXF/Door[" + (door + 1) + "]/@Height"));
			Assert.Equal("1", Value(doc, "/MXF/Position[" + (position + 1) + "]/Origin/@X"));
		}

		[Fact]
		public void ExportReadsDecimalPointsInACommaLocale()
		{
			// Under de_DE the decimal separator is a comma, so 2.5 survives only if the input is
			// read with invariant number rules.
			XDocument doc = Export("BEGIN_ROOF\n(0, 0, 2.5)\nEND_ROOF\n", out _, "de_DE.UTF-8");
			Assert.Equal("2.5", Value(doc, "/MXF/Building/Roof/Point/@Z"));
		}

		[Fact]
		public void ExportShowsAnOutputFileThatCannotBeWrittenAndStaysOpen()
		{
			// The fresh folder has no subfolder named missing, so writing out.mxf fails and the
			// program must show an ERROR window instead of exiting.
			StartAndPressOK("BEGIN_ROOF\n(0, 0, 0)\nEND_ROOF\n", "in.txt missing/out.mxf");
			Assert.NotNull(Xdotool("search --sync --onlyvisible --pid " + process.Id + " --name \"^ERROR$\""));
			Assert.False(process.HasExited);
		}

		[Fact]
		public void WrongArgumentCountWarnsAndWritesNothing()
		{
			// With only one argument the program must show ERROR and write nothing, so only the
			// input file remains in the folder.
			StartAndPressOK("BEGIN_ROOF\n(0, 0, 0)\nEND_ROOF\n", "in.txt");
			Assert.NotNull(Xdotool("search --sync --onlyvisible --pid " + process.Id + " --name \"^ERROR$\""));
			Assert.Equal(new[] { Path.Combine(folder, "in.txt") }, Directory.GetFiles(folder));
		}

		[Fact]
		public void BadProfileGoesToTheConsoleAndTheExportGoesOn()
		{
			string console;
			// The door's bad profile comes before its width, yet the width is still set, so a
			// failed profile ends only that line and not the block. The window after it still gets
			// its profile.
			XDocument doc = Export("BEGIN_WALL\nBEGIN_DOOR\nprofile: nonsense\nwidth: 0.9\nEND_DOOR\nBEGIN_WINDOW\nprofile: Arched\nEND_WINDOW\nEND_WALL\n", out console);

			Assert.Contains("MXFException", console);
			Assert.Contains("nonsense", console);
			Assert.Equal("0.9", Value(doc, "/MXF/Door/@Width"));
			Assert.Null(doc.Root.Element("Door").Attribute("Profile"));
			Assert.Equal("Arched", Value(doc, "/MXF/Window/@Profile"));
		}

		[Fact]
		public void InputRules()
		{
			// Leading spaces before block and key lines, and a space before a key's colon, must
			// also be accepted: the first wall's thickness 0.3 comes from the line width : 0.3.
			XDocument doc = Export(
				"BEGIN_ROOF\n(1, 2)\n(1, 2, 3)\nEND_ROOF\n" +
				"  BEGIN_WALL\n    width : 0.3\n" +
				"BEGIN_FRONT_FACE\n  Indexes: (0, 1, 2, 3)\nIndexes: (7, 8, 9)\n(1, 2, 3)\n(4, 5)\nEND_FRONT_FACE\n" +
				"BEGIN_BACK_FACE\nZ: 0.3\nIndexes: (4, 5, 6, 7)\n(6, 7)\nEND_BACK_FACE\n" +
				"BEGIN_DOOR\nEND_DOOR\nEND_WALL\n" +
				"BEGIN_WALL\nwidth: 0.1\nEND_WALL\n", out _);

			// A roof point needs three coordinates and a face point two.
			Assert.Equal("3", (string)Assert.Single(doc.XPathSelectElements("/MXF/Building/Roof/Point")).Attribute("Z"));
			Assert.Equal("4", (string)Assert.Single(doc.XPathSelectElements("/MXF/Wall[1]/Skin/FrontFace/Point")).Attribute("X"));
			// Indexes with three values leave the face's indexes as they were.
			Assert.Equal("0", Value(doc, "/MXF/Wall[1]/Skin/FrontFace/@LowerStart"));
			Assert.Equal("3", Value(doc, "/MXF/Wall[1]/Skin/FrontFace/@UpperEnd"));
			// The back face's values go to the back face only.
			Assert.Equal("0.3", Value(doc, "/MXF/Wall[1]/Skin/BackFace/@Z"));
			Assert.Equal("7", Value(doc, "/MXF/Wall[1]/Skin/BackFace/@UpperEnd"));
			Assert.Equal("6", Value(doc, "/MXF/Wall[1]/Skin/BackFace/Point/@X"));
			Assert.Null(doc.XPathSelectElement("/MXF/Wall[1]/Skin/FrontFace").Attribute("Z"));
			// A door block with no keys still adds an insert.
			Assert.Single(doc.XPathSelectElements("/MXF/Wall[1]/DoorInsert"));
			// Every wall gets the same type, and its skin the wall's width.
			Assert.Equal(new[] { "External Load Bearing", "External Load Bearing" }, doc.XPathSelectElements("/MXF/Wall").Select(wall => (string)wall.Attribute("Type")));
			Assert.Equal(new[] { "0.3", "0.1" }, doc.XPathSelectElements("/MXF/Wall/Skin").Select(skin => (string)skin.Attribute("Thickness")));
		}
	}
}
