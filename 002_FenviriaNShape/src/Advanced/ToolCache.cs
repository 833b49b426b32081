using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Fenviria.NShape.Advanced
{
    /// <summary>
    /// Keeps one pen and one brush per style; callers use them and do not dispose them.
    /// </summary>
    public static class ToolCache
    {
        /// <summary>
        /// Null caps give plain line ends.
        /// </summary>
        public static Pen GetPen(ILineStyle lineStyle, CustomLineCap startCap, CustomLineCap endCap)
        {
            var key = Tuple.Create(lineStyle, startCap, endCap);
            Pen pen;
            if (!pens.TryGetValue(key, out pen))
            {
                pen = new Pen(lineStyle.Color, lineStyle.LineWidth);
                if (startCap != null) pen.CustomStartCap = startCap;
                if (endCap != null) pen.CustomEndCap = endCap;
                pens.Add(key, pen);
            }
            return pen;
        }

        /// <summary>
        /// The brush is solid, so the bounds, centre and angle do not change it.
        /// </summary>
        public static Brush GetTransformedBrush(IFillStyle fillStyle, Rectangle unrotatedBounds, Point center, int angle)
        {
            Brush brush;
            if (!brushes.TryGetValue(fillStyle, out brush))
            {
                brush = new SolidBrush(fillStyle.Color);
                brushes.Add(fillStyle, brush);
            }
            return brush;
        }

        private static readonly Dictionary<Tuple<ILineStyle, CustomLineCap, CustomLineCap>, Pen> pens =
            new Dictionary<Tuple<ILineStyle, CustomLineCap, CustomLineCap>, Pen>();
        private static readonly Dictionary<IFillStyle, Brush> brushes = new Dictionary<IFillStyle, Brush>();
    }
}
