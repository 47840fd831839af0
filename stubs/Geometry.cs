// Stand-in for the MXF library's geometry types, written from SPTOMXFExport's calls.
namespace MiTekEA.Geometry
{
	public struct Point2d
	{
		public double X, Y;

		public Point2d(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public struct Point3d
	{
		public double X, Y, Z;

		public Point3d(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}
}
