using System;
using Fenviria.NShape.Advanced;

namespace Fenviria.NShape.GeneralShapes
{
	/// <summary>
	/// Registers the general shapes library and its level box with the caller's registrar.
	/// </summary>
	public static class NShapeLibraryInitializer
	{
		/// The library that the ShapeTypes are in
		private static string namespaceName = "GeneralShapes";

		private const int preferredRepositoryVersion = 5;

		public static void Initialize(IRegistrar registrar)
		{
			if (registrar == null)
				throw new ArgumentNullException("registrar");
			registrar.RegisterLibrary(namespaceName, preferredRepositoryVersion);
			registrar.RegisterShapeType(new ShapeType("BoxLevel", namespaceName, (ResourceString)namespaceName,
										BoxLevel.CreateInstance, BoxLevel.GetPropertyDefinitions));
		}
	}
}
