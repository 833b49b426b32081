/*
 * xUnit tests for the meta shape library. Image shapes are drawn from an EMF resource in this
 * assembly and checked by pixel. Control-point placement and the XML sidecar reader are checked
 * against hand-worked numbers. The initializer, EMF saving and KR text lookup are also exercised.
 * Several tests change shared static state or the file system and undo it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using Fenviria.NShape.MetaShapes;
using Xunit;

namespace Fenviria.NShape.Tests
{
    public class MetaShapesTests
    {
        /// <summary>
        /// Holds pump.emf, a green square, under its file name as MetaResource.dll does.
        /// </summary>
        static readonly Assembly resourceAssembly = typeof(MetaShapesTests).Assembly;

        /// <summary>
        /// Counts pixels in the 60 x 20 area around the center whose green channel is not 160.
        /// Inside the image, anything other than its green, such as caption text, raises the count.
        /// </summary>
        static int CaptionPixels(Bitmap bitmap)
        {
            int count = 0;
            for (int x = 70; x < 130; x++)
                for (int y = 90; y < 110; y++)
                    if (bitmap.GetPixel(x, y).G != 160) count++;
            return count;
        }

        [Fact]
        public void ImageShapesDrawTheImageInTheirBoundsWithOrWithoutCaption()
        {
            MetaVectorImage shape = MetaVectorImage.CreateInstance(null, null, "pump.emf", resourceAssembly);
            Assert.Equal(new[] { 101, 101 }, new[] { shape.Width, shape.Height });
            shape.Text = "Pump";
            shape.X = 100;
            shape.Y = 100;
            shape.Width = 100;
            shape.Height = 60;
            using (Bitmap bitmap = Drawing.Draw(shape))
            {
                // Centered at 100,100 with size 100 x 60, the shape spans 50..150 by 70..130. So
                // (55, 75) lies in the green image, and (100, 65) just above it stays white.
                Assert.Equal(Color.FromArgb(0, 160, 0).ToArgb(), bitmap.GetPixel(55, 75).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 65).ToArgb());
                Assert.True(CaptionPixels(bitmap) > 0);
            }
            // The template's shape supplies the text Pump, which this shape keeps but does not
            // draw.
            Shape noCaption = MetaNoCaptionVectorImage.CreateInstance(null, new Template("Pump", shape), "pump.emf", resourceAssembly);
            Assert.Equal("Pump", noCaption.Text);
            using (Bitmap bitmap = Drawing.Draw(noCaption))
                Assert.Equal(0, CaptionPixels(bitmap));
        }

        [Fact]
        public void ControlPointsArePlacedByTheirPercentages()
        {
            List<VarControlPoint> points = new List<VarControlPoint> { new VarControlPoint { id = 1, x = 25, y = 50 }, new VarControlPoint { id = 2, x = 100, y = 0 } };
            VarVectorImage shape = VarVectorImage.CreateInstance(null, null, "pump.emf", resourceAssembly, points);
            shape.X = 100;
            shape.Y = 100;
            shape.Width = 100;
            shape.Height = 60;
            // Bounds are 50..150 by 70..130. Point 1 at 25%, 50% gives 50 + 25 = 75 and 70 + 30 =
            // 100. Point 2 at 100%, 0% lands on the top-right corner at 150, 70.
            Assert.Equal(new Point(75, 100), shape.GetControlPointPosition(1));
            Assert.Equal(new Point(150, 70), shape.GetControlPointPosition(2));
        }

        [Fact]
        public void GetControlPointListReadsPercentagesOrGivesNull()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<Root><Diagram><W>600</W><H>400</H></Diagram><Shapes>"
                    + "<Shape><N>a</N><X>150</X><Y>100</Y></Shape><Shape><N>b</N><X>600</X><Y>0</Y></Shape></Shapes></Root>");
                List<VarControlPoint> points = NShapeLibraryInitializer.GetControlPointList(file);
                // Positions become integer percentages of the 600 x 400 diagram, so 150 / 600 and
                // 100 / 400 both give 25. The two shapes get ids 1 and 2 in order.
                Assert.Equal(new[] { 1, 25, 25, 2, 100, 0 }, new[] { points[0].id, points[0].x, points[0].y, points[1].id, points[1].x, points[1].y });

                File.WriteAllText(file, "<Root><Diagram><W>0</W><H>400</H></Diagram><Shapes><Shape><N>a</N><X>1</X><Y>1</Y></Shape></Shapes></Root>");
                // A zero diagram width yields null.
                Assert.Null(NShapeLibraryInitializer.GetControlPointList(file));
            }
            finally
            {
                File.Delete(file);
            }
            // Once the file is deleted, reading it also yields null.
            Assert.Null(NShapeLibraryInitializer.GetControlPointList(file));
        }

        [Fact]
        public void InitializeGroupsTheImagesByFolderInNameOrder()
        {
            Assert.Throws<ArgumentNullException>(() => NShapeLibraryInitializer.Initialize(null));
            // KscadImages sits in the parent of the folder that holds the library assembly.
            string images = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(NShapeLibraryInitializer).Assembly.Location)), "KscadImages");
            string[] folders = { "Water", "Oil", "Gas", "Steam", "Air" };
            try
            {
                foreach (string folder in folders)
                {
                    Directory.CreateDirectory(Path.Combine(images, folder));
                    File.WriteAllText(Path.Combine(images, folder, "pump.emf"), "");
                }
                File.WriteAllText(Path.Combine(images, "notes.txt"), "");
                NShapeLibraryInitializer.Initialize(new RecordingRegistrar());
                string[] keys = new string[NShapeLibraryInitializer.ht.Count];
                NShapeLibraryInitializer.ht.Keys.CopyTo(keys, 0);
                // The ht keys come back sorted by name, not in creation order. Each value lists
                // the full file paths found in that folder, and the loose notes.txt forms no
                // group.
                Assert.Equal(new[] { "Air", "Gas", "Oil", "Steam", "Water" }, keys);
                Assert.Equal(new[] { Path.Combine(images, "Oil", "pump.emf") }, (List<string>)NShapeLibraryInitializer.ht["Oil"]);
            }
            finally
            {
                Directory.Delete(images, true);
            }
        }

        [Fact]
        public void SaveEmfRewritesTheExtensionAndRunsTheDrawing()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                bool drawn = false;
                // A .png path is saved with an .emf extension instead, so only x.emf appears. The
                // callback receives a non-null Graphics.
                Assert.True(GraphicsLib.SaveEmf(Path.Combine(folder, "x.png"), g => drawn = g != null));
                Assert.True(drawn);
                Assert.Equal(new[] { "x.emf" }, Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SaveEmfBitmapReturnsFalseWhenTheDrawingFails()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "x.emf");
            // The target folder was never created and the callback throws, yet the method returns
            // false instead of passing on an exception.
            Assert.False(GraphicsLib.SaveEmfBitmap(file, g => { throw new InvalidOperationException(); }));
        }

        [Fact]
        public void KRGetFollowsTheLanguageAndLooksInXlistFirst()
        {
            bool wasChinese = KR.IsChinese;
            try
            {
                // Lookup ignores case and picks the English or Chinese text by IsChinese. An xlist
                // entry overrides reslist, and an unknown key comes back as itself.
                KR.reslist.Add(new KR.ResPair("pump", "Pump", "泵"));
                KR.IsChinese = false;
                Assert.Equal("Pump", KR.Get("PUMP"));
                KR.IsChinese = true;
                Assert.Equal("泵", KR.Get("pump"));
                KR.xlist.Add(new KR.XPair("pump", "水泵"));
                Assert.Equal("水泵", KR.Get("pump"));
                Assert.Equal("valve", KR.Get("valve"));
            }
            finally
            {
                // Empties the static lists and resets the language flag so later tests start from
                // the same state.
                KR.reslist.Clear();
                KR.xlist.Clear();
                KR.IsChinese = wasChinese;
            }
        }
    }
}
