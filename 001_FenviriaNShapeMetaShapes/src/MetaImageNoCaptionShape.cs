/*
 * Image shapes that draw their image but no caption. The abstract base replaces caption drawing
 * with an empty method, so Text is still kept for templates and clones but never reaches the
 * canvas. The vector class is built only through CreateInstance or Clone.
 */
using System.Drawing;
using System.Reflection;
using Fenviria.NShape.Advanced;

namespace Fenviria.NShape.MetaShapes
{
	/// <summary>
	/// An image shape that draws no caption, though it keeps its Text.
	/// </summary>
	public abstract class MetaImageNoCaptionShape : MetaImageBasedShape
	{
		protected MetaImageNoCaptionShape(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly)
			: base(shapeType, template, resourceName, resourceAssembly)
		{
		}

		/// <summary>
		/// Left empty, so the caption step draws nothing while the rest of the base drawing still
		/// runs.
		/// </summary>
		protected override void DrawCaption(Graphics graphics)
		{
		}
	}

	public class MetaNoCaptionVectorImage : MetaImageNoCaptionShape
	{
		public static MetaNoCaptionVectorImage CreateInstance(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly)
		{
			return new MetaNoCaptionVectorImage(shapeType, template, resourceName, resourceAssembly);
		}

		public override Shape Clone()
		{
			// Rebuilds from the same type, template and resource, then CopyFrom brings over the
			// rest of this shape's state.
			Shape clone = new MetaNoCaptionVectorImage(Type, Template, resourceName, resourceAssembly);
			clone.CopyFrom(this);
			return clone;
		}

		protected internal MetaNoCaptionVectorImage(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly)
			: base(shapeType, template, resourceName, resourceAssembly)
		{
		}
	}
}
