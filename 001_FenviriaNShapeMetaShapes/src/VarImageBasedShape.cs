/*
 * Image shapes that carry control points given as percentages of their bounds, and turn them into
 * diagram positions on request. The list is passed in at construction and kept as the same
 * instance. Clone hands that instance to the copy, so the original and every clone share one list.
 * Property definitions add a ControlPoints entry to the box ones.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Fenviria.NShape.Advanced;

namespace Fenviria.NShape.MetaShapes
{
	/// <summary>
	/// An image shape with the control points read from the image's XML sidecar.
	/// </summary>
	public abstract class VarImageBasedShape : MetaImageBasedShape
	{
		protected VarImageBasedShape(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly, List<VarControlPoint> controlPoints)
			: base(shapeType, template, resourceName, resourceAssembly)
		{
			this.controlPoints = controlPoints;
		}

		/// <summary>
		/// Starts from BoxBase's definitions for the given version rather than the direct base's,
		/// then appends ControlPoints.
		/// </summary>
		public static new IEnumerable<string> GetPropertyDefinitions(int version)
		{
			return BoxBase.GetPropertyDefinitions(version).Concat(new string[] { "ControlPoints" });
		}

		/// <summary>
		/// The position of the control point with the given id in diagram coordinates, from its
		/// percentages of the shape's bounds.
		/// </summary>
		public Point GetControlPointPosition(int id)
		{
			// First throws InvalidOperationException when no point has this id. With duplicate
			// ids, the earliest in the list wins.
			VarControlPoint controlPoint = controlPoints.First(cp => cp.id == id);
			// Refreshes the cached unrotated bounds before they are read below.
			UpdateDrawCache();
			// Integer math, multiplied before dividing so the percent is not truncated first. For
			// example, left 50, width 100 and x 25 give 50 + 2500 / 100 = 75.
			return new Point(boundingRectangleUnrotated.Left + boundingRectangleUnrotated.Width * controlPoint.x / 100,
				boundingRectangleUnrotated.Top + boundingRectangleUnrotated.Height * controlPoint.y / 100);
		}

		protected readonly List<VarControlPoint> controlPoints;
	}

	public class VarVectorImage : VarImageBasedShape
	{
		public static VarVectorImage CreateInstance(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly, List<VarControlPoint> controlPoints)
		{
			return new VarVectorImage(shapeType, template, resourceName, resourceAssembly, controlPoints);
		}

		public override Shape Clone()
		{
			// The clone gets the same control point list object, not a copy of it.
			Shape clone = new VarVectorImage(Type, Template, resourceName, resourceAssembly, controlPoints);
			clone.CopyFrom(this);
			return clone;
		}

		protected internal VarVectorImage(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly, List<VarControlPoint> controlPoints)
			: base(shapeType, template, resourceName, resourceAssembly, controlPoints)
		{
		}
	}
}
