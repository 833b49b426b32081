/*
 * Draws a rectangle whose lower part is filled up to a level set as a percentage of its height,
 * with the remaining area left unfilled. setNewLevelHeight stores the level in
 * Text_Scada_Tag_Box_Height, and Draw passes it to DrawPathLevel, which builds the fill polygon
 * from the rectangle's path points.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;


using Fenviria.NShape;
using Fenviria.NShape.Advanced;
using Fenviria.NShape.GeneralShapes;

namespace Fenviria.NShape.GeneralShapes
{
    public class BoxLevel : BoxBase
    {

        internal static Shape CreateInstance(Advanced.ShapeType shapeType, Template template)
        {
            return new BoxLevel(shapeType, template);
        }

        public override Shape Clone()
        {
            Shape clone = new BoxLevel(this.Type, this.Template);
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>
        /// ratio is a percentage of Height, truncated to whole units: Height 100 and ratio 30 give
        /// a level of 30.
        /// </summary>
        public void setNewLevelHeight(double ratio) {
            UpdateDrawCache();
            Text_Scada_Tag_Box_Height = (int)(Height * ratio / 100);
        }

        protected internal BoxLevel(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }

        protected internal BoxLevel(ShapeType shapeType, IStyleSet styleSet)
            : base(shapeType, styleSet)
        {
        }

        /// <summary>
        /// The outline is a Width by Height rectangle centred on the origin, so AddRectangle yields
        /// path points 0 to 3 in the order top-left, top-right, bottom-right, bottom-left, which
        /// DrawPathLevel relies on.
        /// </summary>
        protected override bool CalculatePath()
        {
            if (base.CalculatePath())
            {
                Path.Reset();
                System.Drawing.Rectangle corners = System.Drawing.Rectangle.Empty;
                corners.Offset((int)Math.Round(-Width / 2.0f), (int)Math.Round(-Height / 2.0f));
                corners.Width = Width;
                corners.Height = Height;

                Path.StartFigure();
                Path.AddRectangle(corners);
                Path.CloseFigure();
                return true;
            }
            else return false;
        }

        public override void Draw(Graphics graphics)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            if (isShapeVisible) {
                DrawPathLevel(graphics, this.LineStyle, this.FillStyle);
                DrawCaption(graphics);
            }
        }

        protected void DrawPathLevel(Graphics graphics, ILineStyle lineStyle, IFillStyle fillStyle)
        {
            try
            {
                UpdateDrawCache();
                GraphicsPath fillPath = new GraphicsPath();
                fillPath.Reset();
                if(fillStyle != null)
                {
                    // Each corner is shifted down by Height in reverse order, so points 2 and 3
                    // land on the bottom edge, while points 0 and 1 are moved up to the level line
                    // below.
                    System.Drawing.Point[] points = { new Point((int)Path.PathPoints[3].X, (int)Path.PathPoints[3].Y + Height), new Point((int)Path.PathPoints[2].X,(int)Path.PathPoints[2].Y + Height), new Point((int)Path.PathPoints[1].X,(int)Path.PathPoints[1].Y + Height), new Point((int)Path.PathPoints[0].X,(int)Path.PathPoints[0].Y+Height) };
                    int y1 = points[2].Y;
                    int y0 = (y1 - Height);
                    // With the top at -50, Height 100 and level 30, y0 is -50 and y is 20, so the
                    // fill covers the lower 30 units from 20 to 50.
                    int y = y0 + (Height - Text_Scada_Tag_Box_Height);
                    // A level at or above Height would put the line above the top, so it is
                    // clamped to the top edge and the box is drawn full.
                    if (y <= (int)Path.PathPoints[2].Y - Height) points[0].Y = (int)Path.PathPoints[2].Y - Height; else points[0].Y = y;
                    points[1].Y = points[0].Y;
                    fillPath.AddLines(points);
                    Brush b = Fenviria.NShape.Advanced.ToolCache.GetTransformedBrush(FillStyle, boundingRectangleUnrotated, Center, Angle);
                    graphics.FillPath(b, fillPath);
                }
                fillPath.Dispose();

                if (lineStyle != null)
                {
                    Pen p = Fenviria.NShape.Advanced.ToolCache.GetPen(lineStyle, null, null);
                    graphics.DrawPath(p, Path);
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

    }
}
