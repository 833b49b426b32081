/*
 * Groups properties marked with this attribute under one SCADA category whose name, both at
 * construction and at lookup, comes from the resource string Text_SCADACategory.
 */
namespace Fenviria.NShape.Advanced
{
    public class CategorySCADA : System.ComponentModel.CategoryAttribute
    {
        public CategorySCADA()
            : base(categoryNameSCADA)
        {
        }

        /// <summary>
        /// Ignores the value passed in and always returns the resource text, so the shown category
        /// name follows the resource.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return Fenviria.NShape.Properties.Resources.Text_SCADACategory;
        }

        static readonly string categoryNameSCADA = Fenviria.NShape.Properties.Resources.Text_SCADACategory;
    }
}
