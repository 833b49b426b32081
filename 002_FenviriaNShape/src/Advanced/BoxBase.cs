using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Fenviria.NShape.Advanced
{
    /// <summary>
    /// A rectangular shape of Width x Height centred on its position.
    /// </summary>
    public abstract class BoxBase : Shape
    {
        protected BoxBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }

        protected BoxBase(ShapeType shapeType, IStyleSet styleSet)
            : base(shapeType, styleSet)
        {
        }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// The filled height of a level box.
        /// </summary>
        [CategorySCADA]
        public int Text_Scada_Tag_Box_Height { get; set; }

        public static IEnumerable<string> GetPropertyDefinitions(int version)
        {
            return new string[] { "X", "Y", "Angle", "Text", "LineStyle", "FillStyle", "Width", "Height", "Text_Scada_Tag_Box_Height" };
        }

        public override void CopyFrom(Shape source)
        {
            base.CopyFrom(source);
            BoxBase box = source as BoxBase;
            if (box != null)
            {
                Width = box.Width;
                Height = box.Height;
                Text_Scada_Tag_Box_Height = box.Text_Scada_Tag_Box_Height;
            }
        }

        /// <summary>
        /// Sets Path to the Width x Height rectangle centred on the origin; false when the size is
        /// not positive.
        /// </summary>
        protected virtual bool CalculatePath()
        {
            Path.Reset();
            if (Width <= 0 || Height <= 0) return false;
            Path.AddRectangle(new Rectangle(-Width / 2, -Height / 2, Width, Height));
            return true;
        }

        /// <summary>
        /// Recomputes Path and boundingRectangleUnrotated, then moves Path to Center and rotates
        /// it by Angle.
        /// </summary>
        protected void UpdateDrawCache()
        {
            if (!CalculatePath())
            {
                boundingRectangleUnrotated = Rectangle.Empty;
                return;
            }
            boundingRectangleUnrotated = Rectangle.Round(Path.GetBounds());
            boundingRectangleUnrotated.Offset(X, Y);
            using (Matrix matrix = new Matrix())
            {
                matrix.Translate(X, Y);
                matrix.Rotate(Angle);
                Path.Transform(matrix);
            }
        }

        /// <summary>
        /// Draws Text centred in the bounds.
        /// </summary>
        protected virtual void DrawCaption(Graphics graphics)
        {
            if (string.IsNullOrEmpty(Text)) return;
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                graphics.DrawString(Text, SystemFonts.DefaultFont, Brushes.Black, boundingRectangleUnrotated, format);
            }
        }

        protected GraphicsPath Path = new GraphicsPath();
        protected Rectangle boundingRectangleUnrotated;
        protected bool isShapeVisible = true;
    }
}
