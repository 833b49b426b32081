namespace Fenviria.NShape.MetaShapes
{
	/// <summary>
	/// A control point of an image; x and y are percentages of the image's width and height.
	/// </summary>
	public class VarControlPoint
	{
		public int id;
		public int x;
		public int y;
	}
}
