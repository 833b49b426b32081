/*
 * Wraps a display text in its own type. A string becomes one only through the explicit cast, and
 * ToString returns the same text.
 */
namespace Fenviria.NShape.Advanced
{
    /// <summary>
    /// A display text.
    /// </summary>
    public class ResourceString
    {
        private readonly string text;

        private ResourceString(string text)
        {
            this.text = text;
        }

        public static explicit operator ResourceString(string text)
        {
            return new ResourceString(text);
        }

        public override string ToString()
        {
            return text;
        }
    }
}
