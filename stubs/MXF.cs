// Stand-in for the MXF library's document model, written from SPTOMXFExport's calls.
// A value that is null was never set and is not written.
using System;
using System.Collections.Generic;
using MiTekEA.Geometry;

namespace MiTekEA.MXF
{
	public class Collection<T> : List<T> where T : new()
	{
		public T CreateItem()
		{
			T item = new T();
			Add(item);
			return item;
		}

		public void AddItem(T item)
		{
			Add(item);
		}
	}

	public class Document
	{
		public string BatchName;
		public Collection<Building> Buildings = new Collection<Building>();
		public Collection<Wall> Walls = new Collection<Wall>();
		// Doors, windows and positions made on the document belong to it; inserts refer to them.
		internal List<Door> Doors = new List<Door>();
		internal List<Window> Windows = new List<Window>();
		internal List<Position> Positions = new List<Position>();
	}

	public class Building
	{
		public string JobName;
		public string Name;
		public Collection<Surface> Roofs = new Collection<Surface>();
		public Collection<BuildingWall> Walls = new Collection<BuildingWall>();
	}

	public class Surface
	{
		public float? VerticalOffset;
		public Collection<Point3d> Polygon = new Collection<Point3d>();
	}

	public class Wall
	{
		public string Type;
		public float? OverallThickness;
		public Collection<Skin> Skins = new Collection<Skin>();
		public Collection<DoorInsert> DoorInserts = new Collection<DoorInsert>();
		public Collection<WindowInsert> WindowInserts = new Collection<WindowInsert>();
	}

	public class BuildingWall
	{
		public Wall WallRef;
		public readonly Position Position = new Position();
	}

	public class Skin
	{
		public float? Thickness;
		public readonly Face FrontFace = new Face();
		public readonly Face BackFace = new Face();
	}

	public class Face
	{
		public Collection<Point2d> Polygon = new Collection<Point2d>();
		public float? Z;
		public int? LowerStart, LowerEnd, UpperStart, UpperEnd;
	}

	public class Position
	{
		public Point3d? XAxis, YAxis, ZAxis, Origin;

		internal Position()
		{
		}

		public Position(Document document)
		{
			document.Positions.Add(this);
		}
	}

	public enum Profile
	{
		Rectangular,
		Arched
	}

	public class Opening
	{
		public float? Width, Height;
		public Profile? Profile;
	}

	public class Door : Opening
	{
		public Door(Document document)
		{
			document.Doors.Add(this);
		}
	}

	public class Window : Opening
	{
		public Window(Document document)
		{
			document.Windows.Add(this);
		}
	}

	public class DoorInsert
	{
		public Door DoorRef;
		public Position PositionRef;
	}

	public class WindowInsert
	{
		public Window WindowRef;
		public Position PositionRef;
	}

	public class MXFException : Exception
	{
		public MXFException(string message) : base(message)
		{
		}
	}

	public static class Utilities
	{
		public static Profile StringToProfile(string text)
		{
			foreach (Profile profile in Enum.GetValues(typeof(Profile)))
			{
				if (string.Equals(profile.ToString(), text, StringComparison.OrdinalIgnoreCase))
				{
					return profile;
				}
			}
			throw new MXFException("Unknown profile: " + text);
		}
	}
}
