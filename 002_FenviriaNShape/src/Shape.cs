using System.Drawing;
using Fenviria.NShape.Advanced;

namespace Fenviria.NShape
{
    /// <summary>
    /// Base of all shapes: a type, the template it was made from, its place, angle, text and
    /// styles.
    /// </summary>
    public abstract class Shape
    {
        protected Shape(ShapeType shapeType, Template template)
        {
            Type = shapeType;
            Template = template;
            if (template != null) CopyFrom(template.Shape);
        }

        protected Shape(ShapeType shapeType, IStyleSet styleSet)
        {
            Type = shapeType;
            LineStyle = styleSet.LineStyle;
            FillStyle = styleSet.FillStyle;
        }

        public ShapeType Type { get; private set; }

        public Template Template { get; private set; }

        public string Text { get; set; }

        public ILineStyle LineStyle { get; set; }

        public IFillStyle FillStyle { get; set; }

        /// <summary>X coordinate of the centre.</summary>
        public int X { get; set; }

        /// <summary>Y coordinate of the centre.</summary>
        public int Y { get; set; }

        public Point Center
        {
            get { return new Point(X, Y); }
        }

        /// <summary>Rotation in degrees.</summary>
        public int Angle { get; set; }

        public abstract Shape Clone();

        public virtual void CopyFrom(Shape source)
        {
            X = source.X;
            Y = source.Y;
            Angle = source.Angle;
            Text = source.Text;
            LineStyle = source.LineStyle;
            FillStyle = source.FillStyle;
        }

        public abstract void Draw(Graphics graphics);
    }
}
