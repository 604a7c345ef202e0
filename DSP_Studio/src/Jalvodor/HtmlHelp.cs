using System;
using System.Reflection;

namespace Jalvodor
{
	/// <summary>
	/// Holds only version helpers. Ver is fixed text, while Ver_Build reads the assembly version.
	/// </summary>
	public class HtmlHelp
	{
		#region Revision

		public static string Ver()
		{
			return "1.0.0"; // Major, Minor, Revision - Mayor, Menor, Revisión
		}

		public static string Ver_Build()
		{
			return (Assembly.GetExecutingAssembly().GetName().Version.ToString() ); // Major, Minor, Build, Revision - Mayor, Menor, Lanzamiento, Revisión
		}

		#endregion Revision
	}
}
