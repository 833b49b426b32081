using System;
using System.Collections.Generic;

namespace Fenviria.NShape.Advanced
{
    /// <summary>
    /// Describes a kind of shape of a library and creates its instances.
    /// </summary>
    public class ShapeType
    {
        /// <summary>
        /// Throws ArgumentException for a name that is empty, starts with a digit, or holds a
        /// character that is not a letter, digit or '_'.
        /// </summary>
        public ShapeType(string name, string libraryName, ResourceString categoryTitle,
            CreateShapeDelegate createShapeDelegate, GetPropertyDefinitionsDelegate getPropertyDefinitionsDelegate)
        {
            if (string.IsNullOrEmpty(name) || char.IsDigit(name[0]))
                throw new ArgumentException("A shape type name must start with a letter or '_'.", "name");
            foreach (char c in name)
                if (!char.IsLetterOrDigit(c) && c != '_')
                    throw new ArgumentException("A shape type name may hold only letters, digits and '_'.", "name");
            Name = name;
            LibraryName = libraryName;
            CategoryTitle = categoryTitle;
            this.createShapeDelegate = createShapeDelegate;
            this.getPropertyDefinitionsDelegate = getPropertyDefinitionsDelegate;
        }

        public string Name { get; private set; }

        public string LibraryName { get; private set; }

        public ResourceString CategoryTitle { get; private set; }

        public Shape CreateInstance(Template template)
        {
            return createShapeDelegate(this, template);
        }

        public IEnumerable<string> GetPropertyDefinitions(int version)
        {
            return getPropertyDefinitionsDelegate(version);
        }

        private readonly CreateShapeDelegate createShapeDelegate;
        private readonly GetPropertyDefinitionsDelegate getPropertyDefinitionsDelegate;
    }
}
