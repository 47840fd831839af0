// Stand-in for the MXF library's factory, written from SPTOMXFExport's calls: it makes a document
// and writes it to a file as XML. A reference is written as the index of its item in the document's
// list; a value never set is left out.
using System.Collections;
using System.Xml;
using MiTekEA.Geometry;

namespace MiTekEA.MXF
{
	public static class MXFFactory
	{
		public static Document CreateDocument()
		{
			return new Document();
		}

		// This program always passes true for both flags, and the stand-in gives them no meaning.
		public static void WriteDocumentToFile(string path, Document doc, bool flag1, bool flag2)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter w = XmlWriter.Create(path, settings))
			{
				w.WriteStartElement("MXF");
				Attribute(w, "BatchName", doc.BatchName);
				foreach (Building building in doc.Buildings)
				{
					w.WriteStartElement("Building");
					Attribute(w, "JobName", building.JobName);
					Attribute(w, "Name", building.Name);
					foreach (Surface roof in building.Roofs)
					{
						w.WriteStartElement("Roof");
						Attribute(w, "VerticalOffset", roof.VerticalOffset);
						foreach (Point3d point in roof.Polygon)
						{
							Point(w, "Point", point);
						}
						w.WriteEndElement();
					}
					foreach (BuildingWall buildingWall in building.Walls)
					{
						w.WriteStartElement("BuildingWall");
						Reference(w, "Wall", doc.Walls, buildingWall.WallRef);
						Position(w, buildingWall.Position);
						w.WriteEndElement();
					}
					w.WriteEndElement();
				}
				foreach (Wall wall in doc.Walls)
				{
					w.WriteStartElement("Wall");
					Attribute(w, "Type", wall.Type);
					Attribute(w, "OverallThickness", wall.OverallThickness);
					foreach (Skin skin in wall.Skins)
					{
						w.WriteStartElement("Skin");
						Attribute(w, "Thickness", skin.Thickness);
						Face(w, "FrontFace", skin.FrontFace);
						Face(w, "BackFace", skin.BackFace);
						w.WriteEndElement();
					}
					foreach (DoorInsert insert in wall.DoorInserts)
					{
						Insert(w, "DoorInsert", doc, "Door", doc.Doors, insert.DoorRef, insert.PositionRef);
					}
					foreach (WindowInsert insert in wall.WindowInserts)
					{
						Insert(w, "WindowInsert", doc, "Window", doc.Windows, insert.WindowRef, insert.PositionRef);
					}
					w.WriteEndElement();
				}
				foreach (Door door in doc.Doors)
				{
					Opening(w, "Door", door);
				}
				foreach (Window window in doc.Windows)
				{
					Opening(w, "Window", window);
				}
				foreach (Position position in doc.Positions)
				{
					Position(w, position);
				}
				w.WriteEndElement();
			}
		}

		static void Attribute(XmlWriter w, string name, object value)
		{
			if (value != null)
			{
				w.WriteStartAttribute(name);
				w.WriteValue(value);
				w.WriteEndAttribute();
			}
		}

		static void Reference(XmlWriter w, string name, IList list, object item)
		{
			if (item != null)
			{
				Attribute(w, name, list.IndexOf(item));
			}
		}

		static void Point(XmlWriter w, string name, Point3d? point)
		{
			if (point != null)
			{
				w.WriteStartElement(name);
				Attribute(w, "X", point.Value.X);
				Attribute(w, "Y", point.Value.Y);
				Attribute(w, "Z", point.Value.Z);
				w.WriteEndElement();
			}
		}

		static void Position(XmlWriter w, Position position)
		{
			w.WriteStartElement("Position");
			Point(w, "Origin", position.Origin);
			Point(w, "XAxis", position.XAxis);
			Point(w, "YAxis", position.YAxis);
			Point(w, "ZAxis", position.ZAxis);
			w.WriteEndElement();
		}

		static void Face(XmlWriter w, string name, Face face)
		{
			w.WriteStartElement(name);
			Attribute(w, "Z", face.Z);
			Attribute(w, "LowerStart", face.LowerStart);
			Attribute(w, "LowerEnd", face.LowerEnd);
			Attribute(w, "UpperStart", face.UpperStart);
			Attribute(w, "UpperEnd", face.UpperEnd);
			foreach (Point2d point in face.Polygon)
			{
				w.WriteStartElement("Point");
				Attribute(w, "X", point.X);
				Attribute(w, "Y", point.Y);
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		static void Opening(XmlWriter w, string name, Opening opening)
		{
			w.WriteStartElement(name);
			Attribute(w, "Width", opening.Width);
			Attribute(w, "Height", opening.Height);
			Attribute(w, "Profile", opening.Profile?.ToString());
			w.WriteEndElement();
		}

		static void Insert(XmlWriter w, string name, Document doc, string openingName, IList openings, Opening opening, Position position)
		{
			w.WriteStartElement(name);
			Reference(w, openingName, openings, opening);
			Reference(w, "Position", doc.Positions, position);
			w.WriteEndElement();
		}
	}
}
