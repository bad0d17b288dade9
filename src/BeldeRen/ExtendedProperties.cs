namespace BeldeRen
{
	/// <summary>
	/// Server independently controlled properties for the overall solution.
	/// </summary>
	public class ExtendedProperties
	{
		/// <summary>
		/// The class declares no fields, so an instance carries no data.
		/// </summary>
		public ExtendedProperties()
		{
		}
	}
}
