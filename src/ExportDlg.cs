/*
 * Turns a plain-text description of roofs and walls into an MXF document and writes it to disk
 * when the user confirms the dialog. The program expects two command-line arguments, an input text
 * file and an output path: the constructor shows the output path, and the OK handler reads both.
 * On OK the handler builds one document holding one building, named from the Job Name box, and
 * walks the input file line by line. BEGIN_ROOF and BEGIN_WALL blocks add roof surfaces and walls,
 * and nested blocks inside a wall fill that wall's single skin faces and add door and window
 * inserts. The finished document is then written to the output path and the dialog closes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;


using MiTekEA.Geometry;
using MiTekEA.MXF;

namespace SPTOMXFExport
{
	public partial class ExportDlg : Form
	{
		/// <summary>
		/// Environment.GetCommandLineArgs puts the program path at index 0, so a count of 3 means
		/// exactly two user arguments, with index 2 the output path. The path is shown in the label
		/// above the text boxes. That label is fixed at 200 pixels wide and grows in height, so a
		/// long path wraps. With any other count the label stays empty; the OK handler repeats the
		/// same check and refuses to export.
		/// </summary>
		public ExportDlg()
		{
			InitializeComponent();

            String[] args = Environment.GetCommandLineArgs();

            if( args.Count() == 3 )
            {
                targetFilename.Text = args[2];
            }
		}


		/// <summary>
		/// Builds the whole document in one pass and only then writes it, so nothing is saved
		/// unless parsing reaches the end of the input. The arguments are read again here instead
		/// of being kept from the constructor. The document and building are created before the
		/// argument check, so an early return simply discards them.
		/// </summary>
		private void OKButton_Click(object sender, EventArgs e)
		{

            String[] args = Environment.GetCommandLineArgs();

            Document doc = MXFFactory.CreateDocument();
            // The batch name and job name are copied from the text boxes as typed; empty boxes
            // give empty names, since nothing checks them.
            doc.BatchName = Batchname.Text;

            Building building = doc.Buildings.CreateItem();
            // The Job Name text is used both as the building's job name and as its own name.
            building.JobName = Jobname.Text;
            building.Name = Jobname.Text;

            int arnum = args.Count();

            // args[1] is the input file and args[2] the output file. The count in the message
            // includes the program path, so running with one argument reports 2.
            if (arnum != 3)
            {
                MessageBox.Show("Incorrect number of arguments." + arnum, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning here leaves the dialog open, and the input file is never opened.
                return;
            }

            // The whole input file is read into memory first and parsed from a MemoryStream.
            // StreamReader picks the text encoding from a byte order mark and otherwise reads
            // UTF-8.
            System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(args[1])));
            // Top-level lines other than BEGIN_ROOF and BEGIN_WALL are ignored. Each block is
            // consumed by its own inner loop, so when this loop resumes, the block's END line has
            // already been read.
            while (!sr.EndOfStream)
            {
                //INIT
                string str = sr.ReadLine();
                // Trimming lets markers be indented or followed by spaces; matching is otherwise
                // exact and case-sensitive.
                str = str.Trim();

                // GET ROOF
                if (str == "BEGIN_ROOF")
                {
                    // Each BEGIN_ROOF block adds a new roof surface to the building with a
                    // vertical offset of 0. Its point lines are appended to the surface polygon in
                    // file order, so the vertex order is the line order.
                    Surface surface = building.Roofs.CreateItem();
                    surface.VerticalOffset = 0.0f;
                    // Lines that do not start with '(' are skipped, including empty lines and
                    // END_ROOF, which ends the loop.
                    while (str != "END_ROOF")
                    {
                        str = sr.ReadLine();
                        str = str.Trim();
                        if (str.StartsWith("("))
                        {
                            // All spaces and every parenthesis are removed before splitting, so
                            // "(1.5, 2, 0)" becomes "1.5,2,0" and then three parts, giving
                            // Point3d(1.5, 2, 0).
                            str = str.Replace(" ", "");
                            str = str.Replace("(", "");
                            str = str.Replace(")", "");
                            String[] strings = str.Split(',');
                            // A point line with two or four parts is skipped without any message.
                            if (strings.Length == 3)
                            {
                                // Numbers are read with a decimal point, whatever the machine's locale.
                                float x = float.Parse(strings[0], CultureInfo.InvariantCulture);
                                float y = float.Parse(strings[1], CultureInfo.InvariantCulture);
                                float z = float.Parse(strings[2], CultureInfo.InvariantCulture);
                                surface.Polygon.AddItem(new Point3d(x, y, z));
                            }
                        }
                    }
                }

                // GET WALL
                else if (str == "BEGIN_WALL")
                {
                    // Each BEGIN_WALL block creates a wall in the document's wall list and a
                    // building wall in the building that refers to it. Placement axes and origin
                    // are set on the building wall; thickness, the skin, doors and windows go on
                    // the wall. Every wall is typed "External Load Bearing" and gets exactly one
                    // skin, which receives all face data in the block.
                    MiTekEA.MXF.Wall wall = doc.Walls.CreateItem();
                    BuildingWall buildingWall = building.Walls.CreateItem();
                    buildingWall.WallRef = wall;
                    buildingWall.WallRef.Type = "External Load Bearing";
                    Skin skin = wall.Skins.CreateItem();

                    // Inside a wall, a line with exactly one colon is a "key: value" setting. Any
                    // other line is compared whole, through strings[0], against the nested block
                    // markers. Split on a line without a colon returns a single element holding
                    // the whole line, which is how BEGIN_FRONT_FACE and the others are recognised.
                    while (str != "END_WALL")
                    {
                        // Each line is read and split before the END_WALL test, so END_WALL itself
                        // reaches the marker checks and matches none.
                        str = sr.ReadLine();
                        str = str.Trim();

                        String[] strings = str.Split(':');
                        if (strings.Length == 2)
                        {
                            strings[0] = strings[0].Trim();
                            strings[1] = strings[1].Trim();
                            // width sets both the wall's overall thickness and its skin's
                            // thickness from the same text, so the two match. Without a width
                            // line, neither is set here.
                            if (strings[0] == "width")
                            {
                                buildingWall.WallRef.OverallThickness = float.Parse(strings[1], CultureInfo.InvariantCulture);
                                skin.Thickness = float.Parse(strings[1], CultureInfo.InvariantCulture);
                            }
                            // XAxis, YAxis, ZAxis and Origin each take a 3D point written like a
                            // roof point and set that part of the building wall's position. A
                            // value without three parts leaves that part unchanged, and a later
                            // line with the same key overwrites an earlier one.
                            if (strings[0] == "XAxis")
                            {
                                strings[1] = strings[1].Replace(" ", "");
                                strings[1] = strings[1].Replace("(", "");
                                strings[1] = strings[1].Replace(")", "");
                                String[] pts = strings[1].Split(',');
                                if (pts.Length == 3)
                                {
                                    float x = float.Parse(pts[0], CultureInfo.InvariantCulture);
                                    float y = float.Parse(pts[1], CultureInfo.InvariantCulture);
                                    float z = float.Parse(pts[2], CultureInfo.InvariantCulture);
                                    buildingWall.Position.XAxis = new Point3d(x, y, z);
                                }
                            }
                            else if (strings[0] == "YAxis")
                            {
                                strings[1] = strings[1].Replace(" ", "");
                                strings[1] = strings[1].Replace("(", "");
                                strings[1] = strings[1].Replace(")", "");
                                String[] pts = strings[1].Split(',');
                                if (pts.Length == 3)
                                {
                                    float x = float.Parse(pts[0], CultureInfo.InvariantCulture);
                                    float y = float.Parse(pts[1], CultureInfo.InvariantCulture);
                                    float z = float.Parse(pts[2], CultureInfo.InvariantCulture);
                                    buildingWall.Position.YAxis = new Point3d(x, y, z);
                                }
                            }
                            else if (strings[0] == "ZAxis")
                            {
                                strings[1] = strings[1].Replace(" ", "");
                                strings[1] = strings[1].Replace("(", "");
                                strings[1] = strings[1].Replace(")", "");
                                String[] pts = strings[1].Split(',');
                                if (pts.Length == 3)
                                {
                                    float x = float.Parse(pts[0], CultureInfo.InvariantCulture);
                                    float y = float.Parse(pts[1], CultureInfo.InvariantCulture);
                                    float z = float.Parse(pts[2], CultureInfo.InvariantCulture);
                                    buildingWall.Position.ZAxis = new Point3d(x, y, z);
                                }
                            }
                            else if (strings[0] == "Origin")
                            {
                                strings[1] = strings[1].Replace(" ", "");
                                strings[1] = strings[1].Replace("(", "");
                                strings[1] = strings[1].Replace(")", "");
                                String[] pts = strings[1].Split(',');
                                if (pts.Length == 3)
                                {
                                    float x = float.Parse(pts[0], CultureInfo.InvariantCulture);
                                    float y = float.Parse(pts[1], CultureInfo.InvariantCulture);
                                    float z = float.Parse(pts[2], CultureInfo.InvariantCulture);
                                    buildingWall.Position.Origin = new Point3d(x, y, z);
                                }
                            }
                        }
                        else if (strings[0] == "BEGIN_FRONT_FACE")
                        {
                            // FRONT FACE
                            while (str != "END_FRONT_FACE")
                            {
                                str = sr.ReadLine();
                                str = str.Trim();
                                // Inside a face, lines starting with '(' are 2D polygon points,
                                // such as "(0, 2.4)". Any other line is read as "key: value".
                                if (str.StartsWith("("))
                                {
                                    // A 2D point such as "(0, 2.4)" becomes "0,2.4" and then
                                    // Point2d(0, 2.4), which is appended to the front face
                                    // polygon. A point with any other number of parts is skipped.
                                    str = str.Replace(" ", "");
                                    str = str.Replace("(", "");
                                    str = str.Replace(")", "");
                                    String[] pts = str.Split(',');
                                    if (pts.Length == 2)
                                    {
                                        float x = float.Parse(pts[0], CultureInfo.InvariantCulture);
                                        float y = float.Parse(pts[1], CultureInfo.InvariantCulture);
                                        skin.FrontFace.Polygon.AddItem(new Point2d(x, y));
                                    }
                                }
                                else
                                {
                                    // Keys other than Z and Indexes are ignored. END_FRONT_FACE
                                    // has no colon, so it falls through here before the loop
                                    // condition stops.
                                    strings = str.Split(':');
                                    if (strings.Length == 2)
                                    {
                                        strings[0] = strings[0].Trim();
                                        strings[1] = strings[1].Trim();
                                        if (strings[0] == "Z")
                                        {
                                            skin.FrontFace.Z = float.Parse(strings[1], CultureInfo.InvariantCulture);
                                        }
                                        if (strings[0] == "Indexes")
                                        {
                                            // Indexes takes four integers. For example, "(0, 1, 2,
                                            // 3)" gives LowerStart 0, LowerEnd 1, UpperStart 2 and
                                            // UpperEnd 3. They are stored as given, with no
                                            // comparison against the polygon's point count, and
                                            // any count other than four leaves all four unchanged.
                                            strings[1] = strings[1].Replace(" ", "");
                                            strings[1] = strings[1].Replace("(", "");
                                            strings[1] = strings[1].Replace(")", "");
                                            String[] pts = strings[1].Split(',');
                                            if( pts.Length == 4 )
                                            {
                                                skin.FrontFace.LowerStart = int.Parse(pts[0]);
                                                skin.FrontFace.LowerEnd = int.Parse(pts[1]);
                                                skin.FrontFace.UpperStart = int.Parse(pts[2]);
                                                skin.FrontFace.UpperEnd = int.Parse(pts[3]);
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        else if (strings[0] == "BEGIN_BACK_FACE")
                        {
                            // BACK FACE
                            while (str != "END_BACK_FACE")
                            {
                                // The back face is parsed exactly like the front face, but into
                                // the skin's back face polygon, Z and indexes.
                                str = sr.ReadLine();
                                str = str.Trim();
                                if (str.StartsWith("("))
                                {
                                    str = str.Replace(" ", "");
                                    str = str.Replace("(", "");
                                    str = str.Replace(")", "");
                                    String[] pts = str.Split(',');
                                    if (pts.Length == 2)
                                    {
                                        float x = float.Parse(pts[0], CultureInfo.InvariantCulture);
                                        float y = float.Parse(pts[1], CultureInfo.InvariantCulture);
                                        skin.BackFace.Polygon.AddItem(new Point2d(x, y));
                                    }
                                }
                                else
                                {
                                    strings = str.Split(':');
                                    if (strings.Length == 2)
                                    {
                                        strings[0] = strings[0].Trim();
                                        strings[1] = strings[1].Trim();
                                        if (strings[0] == "Z")
                                        {
                                            skin.BackFace.Z = float.Parse(strings[1], CultureInfo.InvariantCulture);
                                        }
                                        if (strings[0] == "Indexes")
                                        {
                                            strings[1] = strings[1].Replace(" ", "");
                                            strings[1] = strings[1].Replace("(", "");
                                            strings[1] = strings[1].Replace(")", "");
                                            String[] pts = strings[1].Split(',');
                                            if (pts.Length == 4)
                                            {
                                                skin.BackFace.LowerStart = int.Parse(pts[0]);
                                                skin.BackFace.LowerEnd = int.Parse(pts[1]);
                                                skin.BackFace.UpperStart = int.Parse(pts[2]);
                                                skin.BackFace.UpperEnd = int.Parse(pts[3]);
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        else if (strings[0] == "BEGIN_DOOR")
                        {
                            // The door and its position are built with new and attached to the
                            // current wall through the insert created after END_DOOR. One insert
                            // is added per door block, even when none of its keys appear.
                            Door door = new Door(doc);
                            Position pos = new Position(doc);
                            while (str != "END_DOOR")
                            {
                                str = sr.ReadLine();
                                str = str.Trim();

                                strings = str.Split(':');
                                if (strings.Length == 2)
                                {
                                    strings[0] = strings[0].Trim();
                                    strings[1] = strings[1].Trim();

                                    // width and height are parsed with the invariant culture like
                                    // the coordinates. Unknown keys, and lines with no colon or
                                    // more than one colon, are skipped.
                                    if (strings[0] == "width")
                                    {
                                        door.Width = float.Parse(strings[1], CultureInfo.InvariantCulture);
                                    }
                                    if (strings[0] == "height")
                                    {
                                        door.Height = float.Parse(strings[1], CultureInfo.InvariantCulture);
                                    }
                                    if (strings[0] == "profile")
                                    {
                                        // If StringToProfile rejects the text with MXFException,
                                        // the message, the full exception and the offending text
                                        // are written to the console, and door.Profile stays as it
                                        // was. Any other exception type still ends the handler.
                                        try
                                        {
                                            door.Profile = Utilities.StringToProfile(strings[1]);
                                        }
                                        catch(MXFException ex)
                                        {
                                            System.Console.WriteLine(ex.Message);
                                            System.Console.WriteLine(ex.ToString());
                                            System.Console.WriteLine(strings[1]);
                                        }
                                    }
                                    if (strings[0] == "Origin")
                                    {
                                        // An Origin line first sets the position's axes to the
                                        // unit X, Y and Z vectors, an identity orientation, and
                                        // then sets the origin when the value is a bracketed
                                        // point. Without an Origin line, the axes and origin are
                                        // left as new Position gave them.
                                        pos.XAxis = new Point3d(1.0, 0.0, 0.0);
                                        pos.YAxis = new Point3d(0.0, 1.0, 0.0);
                                        pos.ZAxis = new Point3d(0.0, 0.0, 1.0);
                                        // A value not starting with '(' still sets the axes but
                                        // leaves the origin untouched.
                                        if (strings[1][0] == '(')
                                        {
                                            strings[1] = strings[1].Replace(" ", "");
                                            strings[1] = strings[1].Replace("(", "");
                                            strings[1] = strings[1].Replace(")", "");
                                            String[] pts = strings[1].Split(',');
                                            if (pts.Length == 3)
                                            {
                                                float x = float.Parse(pts[0], CultureInfo.InvariantCulture);
                                                float y = float.Parse(pts[1], CultureInfo.InvariantCulture);
                                                float z = float.Parse(pts[2], CultureInfo.InvariantCulture);
                                                pos.Origin = new Point3d(x, y, z);
                                            }
                                        }
                                    }
                                }
                            }
                            DoorInsert doorInsert = wall.DoorInserts.CreateItem();
                            doorInsert.DoorRef = door;
                            doorInsert.PositionRef = pos;

                        }
                        else if (strings[0] == "BEGIN_WINDOW")
                        {
                            // GET WINDOW
                            Window window = new Window(doc);
                            // Window blocks are read exactly like door blocks, with the same keys,
                            // profile error handling and Origin rule. Each one ends in a window
                            // insert on the current wall.
                            Position pos = new Position(doc);
                            while (str != "END_WINDOW")
                            {
                                str = sr.ReadLine();
                                str = str.Trim();

                                strings = str.Split(':');
                                if (strings.Length == 2)
                                {
                                    strings[0] = strings[0].Trim();
                                    strings[1] = strings[1].Trim();

                                    if (strings[0] == "width")
                                    {
                                        window.Width = float.Parse(strings[1], CultureInfo.InvariantCulture);
                                    }
                                    if (strings[0] == "height")
                                    {
                                        window.Height = float.Parse(strings[1], CultureInfo.InvariantCulture);
                                    }
                                    if (strings[0] == "profile")
                                    {
                                        try
                                        {
                                            window.Profile = Utilities.StringToProfile(strings[1]);
                                        }
                                        catch (MXFException ex)
                                        {
                                            System.Console.WriteLine(ex.Message);
                                            System.Console.WriteLine(ex.ToString());
                                            System.Console.WriteLine(strings[1]);
                                        }
                                    }
                                    if (strings[0] == "Origin")
                                    {
                                        pos.XAxis = new Point3d(1.0, 0.0, 0.0);
                                        pos.YAxis = new Point3d(0.0, 1.0, 0.0);
                                        pos.ZAxis = new Point3d(0.0, 0.0, 1.0);
                                        if (strings[1][0] == '(')
                                        {
                                            strings[1] = strings[1].Replace(" ", "");
                                            strings[1] = strings[1].Replace("(", "");
                                            strings[1] = strings[1].Replace(")", "");
                                            String[] pts = strings[1].Split(',');
                                            if (pts.Length == 3)
                                            {
                                                float x = float.Parse(pts[0], CultureInfo.InvariantCulture);
                                                float y = float.Parse(pts[1], CultureInfo.InvariantCulture);
                                                float z = float.Parse(pts[2], CultureInfo.InvariantCulture);
                                                pos.Origin = new Point3d(x, y, z);
                                            }
                                        }
                                    }
                                }
                            }
                            WindowInsert windowInsert = wall.WindowInserts.CreateItem();
                            windowInsert.WindowRef = window;
                            windowInsert.PositionRef = pos;
                        }
                    }
                }
            }
            // The input file itself was closed once read, so an exception leaves no file open.
            sr.Close();

            // write output using API
            // A write error is shown, and the dialog stays open.
            try
            {
                // args[2] is the same path that was shown in the label at startup.
                MiTekEA.MXF.MXFFactory.WriteDocumentToFile(args[2], doc, true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The output file could not be written.\n" + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The dialog closes only after a successful write, so pressing OK again after an error
            // re-reads the input and builds a fresh document.
            this.Close();
		}

        private void ExportDlg_Load(object sender, EventArgs e)
        {

        }
	}
}
