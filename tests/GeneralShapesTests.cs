/*
 * xUnit tests for the general shape library. A recording registrar captures what the initializer
 * registers, and a helper draws a shape onto a white bitmap. Each test creates a level box through
 * its registered type and checks the result by reading pixel colors. The fill is red and the line
 * blue, so each sampled pixel shows which part of the shape covers it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Fenviria.NShape.Advanced;
using Fenviria.NShape.GeneralShapes;
using Xunit;

namespace Fenviria.NShape.Tests
{
    /// <summary>
    /// Records what an initializer registers.
    /// </summary>
    class RecordingRegistrar : IRegistrar
    {
        /// <summary>
        /// Each entry is the library name and its preferred repository version joined by a space,
        /// for example "GeneralShapes 5".
        /// </summary>
        public List<string> Libraries = new List<string>();
        public List<ShapeType> ShapeTypes = new List<ShapeType>();

        public void RegisterLibrary(string name, int preferredRepositoryVersion)
        {
            Libraries.Add(name + " " + preferredRepositoryVersion);
        }

        public void RegisterShapeType(ShapeType shapeType)
        {
            ShapeTypes.Add(shapeType);
        }
    }

    static class Drawing
    {
        /// <summary>
        /// Draws the shape on a white 200 x 200 bitmap.
        /// </summary>
        public static Bitmap Draw(Shape shape)
        {
            // The caller owns the returned bitmap and must dispose it.
            Bitmap bitmap = new Bitmap(200, 200);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                shape.Draw(graphics);
            }
            return bitmap;
        }
    }

    public class GeneralShapesTests
    {
        /// <summary>
        /// Creates the level box as a program does: through the registered ShapeType, with a
        /// template whose shape carries the styles; it spans 50..150 on both axes.
        /// </summary>
        static BoxLevel CreateLevelBox()
        {
            RecordingRegistrar registrar = new RecordingRegistrar();
            GeneralShapes.NShapeLibraryInitializer.Initialize(registrar);
            // The library must register exactly once with version 5, and Assert.Single then
            // requires exactly one shape type.
            Assert.Equal(new[] { "GeneralShapes 5" }, registrar.Libraries);
            ShapeType type = Assert.Single(registrar.ShapeTypes);
            Shape prototype = type.CreateInstance(null);
            prototype.LineStyle = new LineStyle(Color.Blue, 1);
            prototype.FillStyle = new FillStyle(Color.Red);
            BoxLevel box = (BoxLevel)type.CreateInstance(new Template("Level", prototype));
            box.X = 100;
            box.Y = 100;
            box.Width = 100;
            box.Height = 100;
            return box;
        }

        [Fact]
        public void LevelBoxFillsFromTheBottomUpToTheLevel()
        {
            BoxLevel box = CreateLevelBox();
            box.setNewLevelHeight(25);
            using (Bitmap bitmap = Drawing.Draw(box))
            {
                // The box spans 50..150 vertically, so a 25% level fills from y 150 up to y 125.
                // Pixel y 140 lies in the fill, y 115 lies above it, and x 50 lies on the left
                // border.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(100, 140).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 115).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(50, 100).ToArgb());
            }
        }

        [Fact]
        public void LevelAboveHundredPercentFillsNoHigherThanTheBox()
        {
            BoxLevel box = CreateLevelBox();
            box.setNewLevelHeight(150);
            using (Bitmap bitmap = Drawing.Draw(box))
            {
                // A 150% level still stops at the box: the fill reaches y 55, just inside the top
                // edge at 50, but never y 45 above it.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(100, 55).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 45).ToArgb());
            }
        }

        [Fact]
        public void CloneCarriesSizeLevelAndStyles()
        {
            BoxLevel box = CreateLevelBox();
            box.setNewLevelHeight(40);
            BoxLevel clone = Assert.IsType<BoxLevel>(box.Clone());
            // Size and level are copied as values, while the clone shares the very same style
            // objects as the original.
            Assert.Equal(new[] { 100, 100, 40 }, new[] { clone.Width, clone.Height, clone.Text_Scada_Tag_Box_Height });
            Assert.Same(box.LineStyle, clone.LineStyle);
            Assert.Same(box.FillStyle, clone.FillStyle);
        }

        [Fact]
        public void ShapeTypeNameMustBeAnIdentifier()
        {
            // Empty, digit-first and hyphenated names throw. A name of non-ASCII letters with an
            // underscore is accepted unchanged.
            foreach (string name in new[] { "", "1pump", "pump-1" })
                Assert.Throws<ArgumentException>(() => new ShapeType(name, "L", null, null, null));
            Assert.Equal("泵_1", new ShapeType("泵_1", "L", null, null, null).Name);
        }

        [Fact]
        public void LevelHeightIsListedUnderScada()
        {
            Assert.Equal("SCADA", TypeDescriptor.GetProperties(typeof(BoxLevel))["Text_Scada_Tag_Box_Height"].Category);
        }
    }
}
