namespace Alnodor.Xhtml
{
	/// <summary>
	/// XHTML frameset
	/// </summary>
	public interface IFrameset
	{
		/// <summary>
		/// Frames in document order.
		/// </summary>
		IFrame[] GetFrames();
	}
}
