/*
 * Observer contract that adds a callback receiving numeric progress and status text.
 */
using System;
using System.Windows.Forms;
using System.Xml.Schema;
using System.IO.Compression;

namespace Alnodor.Scorm2CC
{
    public interface IObserver : Alnodor.Util.IObserver {

		void Callback(int progress, string status);
	}
}
