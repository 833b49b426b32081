using System;
using System.Drawing;
using System.Reflection;
using Fenviria.NShape.Advanced;

namespace Fenviria.NShape.MetaShapes
{
	/// <summary>
	/// A box showing an image read from a manifest resource of the resource assembly; its size
	/// is the image's size unless a template gives one.
	/// </summary>
	public abstract class MetaImageBasedShape : BoxBase
	{
		protected MetaImageBasedShape(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly)
			: base(shapeType, template)
		{
			this.resourceName = resourceName;
			this.resourceAssembly = resourceAssembly;
			// The stream stays open: GDI+ reads from it for as long as the image lives.
			image = Image.FromStream(resourceAssembly.GetManifestResourceStream(resourceName));
			if (template == null)
			{
				Width = image.Width;
				Height = image.Height;
			}
		}

		public override void Draw(Graphics graphics)
		{
			if (graphics == null) throw new ArgumentNullException("graphics");
			if (isShapeVisible)
			{
				UpdateDrawCache();
				graphics.DrawImage(image, boundingRectangleUnrotated);
				DrawCaption(graphics);
			}
		}

		protected readonly string resourceName;
		protected readonly Assembly resourceAssembly;
		private readonly Image image;
	}

	public class MetaVectorImage : MetaImageBasedShape
	{
		public static MetaVectorImage CreateInstance(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly)
		{
			return new MetaVectorImage(shapeType, template, resourceName, resourceAssembly);
		}

		public override Shape Clone()
		{
			Shape clone = new MetaVectorImage(Type, Template, resourceName, resourceAssembly);
			clone.CopyFrom(this);
			return clone;
		}

		protected internal MetaVectorImage(ShapeType shapeType, Template template, string resourceName, Assembly resourceAssembly)
			: base(shapeType, template, resourceName, resourceAssembly)
		{
		}
	}
}
