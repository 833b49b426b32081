/*
 * Declares the read-only line and fill style contracts that shapes are given, together with simple
 * implementations that fix a color, and a width for lines, at construction. A style set pairs one
 * line style with one fill style.
 */
using System.Drawing;

namespace Fenviria.NShape
{
    public interface ILineStyle
    {
        Color Color { get; }
        int LineWidth { get; }
    }

    public interface IFillStyle
    {
        Color Color { get; }
    }

    /// <summary>
    /// The line and fill style that new shapes take.
    /// </summary>
    public interface IStyleSet
    {
        ILineStyle LineStyle { get; }
        IFillStyle FillStyle { get; }
    }

    public class LineStyle : ILineStyle
    {
        public LineStyle(Color color, int lineWidth)
        {
            Color = color;
            LineWidth = lineWidth;
        }

        /// <summary>
        /// The setters are private and used only by the constructor, so an instance never changes
        /// after creation.
        /// </summary>
        public Color Color { get; private set; }

        public int LineWidth { get; private set; }
    }

    public class FillStyle : IFillStyle
    {
        public FillStyle(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }
}
