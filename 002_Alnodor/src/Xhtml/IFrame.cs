namespace Alnodor.Xhtml
{
	/// <summary>
	/// XHTML frame
	/// </summary>
	public interface IFrame
	{
		/// <summary>
		/// Value of the frame's src attribute.
		/// </summary>
		string GetSrc();
		void SetSrc(string src);
	}
}
