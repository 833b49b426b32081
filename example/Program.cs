/*
 * Command-line sample that registers every shape type from the general and meta shape libraries.
 * For each type it builds a styled template, creates a shape from it at a fixed size and writes a
 * 200 x 200 PNG named after the type. Level boxes also get the level from the command line and are
 * written again as BoxLevel.emf, so each such type overwrites the same file. The registrar only
 * collects the types and logs them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Fenviria.NShape.Advanced;
using Fenviria.NShape.GeneralShapes;
using Fenviria.NShape.MetaShapes;

namespace Fenviria.NShape.Example
{
    /// <summary>
    /// Loads both shape libraries and draws a shape of each type that they register.
    /// </summary>
    static class Program
    {
        class Registrar : IRegistrar
        {
            public List<ShapeType> ShapeTypes = new List<ShapeType>();

            public void RegisterLibrary(string name, int preferredRepositoryVersion)
            {
                Console.WriteLine("library {0}, version {1}", name, preferredRepositoryVersion);
            }

            public void RegisterShapeType(ShapeType shapeType)
            {
                ShapeTypes.Add(shapeType);
                Console.WriteLine("shape type {0}, library {1}, category {2}", shapeType.Name, shapeType.LibraryName, shapeType.CategoryTitle);
            }
        }

        static int Main(string[] args)
        {
            // Anything other than exactly an output folder and a level prints the usage and exits
            // with 1.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Fenviria.NShape.Example.exe <output folder> <level in percent>");
                return 1;
            }
            string folder = args[0];
            // Parsed with the invariant culture, so "12.5" reads the same on every machine. A
            // malformed number throws.
            double level = double.Parse(args[1], CultureInfo.InvariantCulture);
            Directory.CreateDirectory(folder);
            Registrar registrar = new Registrar();
            GeneralShapes.NShapeLibraryInitializer.Initialize(registrar);
            MetaShapes.NShapeLibraryInitializer.Initialize(registrar);
            foreach (ShapeType type in registrar.ShapeTypes)
            {
                // This bare instance is made without a template only to carry the styles into the
                // template that the drawn shape is created from.
                Shape prototype = type.CreateInstance(null);
                prototype.LineStyle = new LineStyle(Color.Navy, 2);
                prototype.FillStyle = new FillStyle(Color.SteelBlue);
                // The cast throws if a registered type yields something that is not a BoxBase.
                BoxBase shape = (BoxBase)type.CreateInstance(new Template(type.Name, prototype));
                // X and Y are the center, so 120 x 160 spans 40..160 by 20..180 and stays inside
                // the 200 x 200 bitmap.
                shape.X = 100;
                shape.Y = 100;
                shape.Width = 120;
                shape.Height = 160;
                BoxLevel box = shape as BoxLevel;
                if (box != null) box.setNewLevelHeight(level);
                string file = Path.Combine(folder, type.Name + ".png");
                using (Bitmap bitmap = new Bitmap(200, 200))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.White);
                        shape.Draw(graphics);
                    }
                    bitmap.Save(file, ImageFormat.Png);
                }
                Console.WriteLine("wrote " + file);
                if (box != null)
                {
                    string emf = Path.Combine(folder, "BoxLevel.emf");
                    GraphicsLib.SaveEmf(emf, box.Draw);
                    Console.WriteLine("wrote {0}, {1} bytes", emf, new FileInfo(emf).Length);
                }
            }
            return 0;
        }
    }
}
