namespace Fenviria.NShape
{
    /// <summary>
    /// A named prototype shape; shapes created with a template copy its shape.
    /// </summary>
    public class Template
    {
        public Template(string name, Shape shape)
        {
            Name = name;
            Shape = shape;
        }

        public string Name { get; private set; }

        public Shape Shape { get; private set; }
    }
}
