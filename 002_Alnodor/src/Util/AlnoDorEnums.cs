/*
 * Names SCORM content types (asset, sco) and four SCORM version editions.
 */
namespace Alnodor.Util
{
	public enum ScormType {asset, sco}; 
	public enum ScormVersion
	{ 
		scorm1p2,
		scorm2004_2ed,
		scorm2004_3ed,
		scorm2004_4ed
	}; 
}
