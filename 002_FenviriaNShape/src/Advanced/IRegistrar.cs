using System.Collections.Generic;

namespace Fenviria.NShape.Advanced
{
    /// <summary>
    /// Takes the libraries and shape types that a shape library's initializer registers.
    /// </summary>
    public interface IRegistrar
    {
        void RegisterLibrary(string name, int preferredRepositoryVersion);

        void RegisterShapeType(ShapeType shapeType);
    }

    public delegate Shape CreateShapeDelegate(ShapeType shapeType, Template template);

    /// <summary>
    /// Returns the names of the properties that a shape of the type stores.
    /// </summary>
    public delegate IEnumerable<string> GetPropertyDefinitionsDelegate(int version);
}
