namespace Alnodor.Xhtml
{
	/// <summary>
	/// XHTML html element
	/// </summary>
	public interface IHtml
	{
		/// <summary>
		/// The frameset directly under html.
		/// </summary>
		IFrameset GetTopLevelFrameset();
	}
}
