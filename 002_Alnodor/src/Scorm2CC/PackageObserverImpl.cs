/*
 * Forwards each progress and status report from a package converter to the Scorm2ccConverter given
 * at construction, through its Update method.
 */
using System;
using Alnodor.Util;

namespace Alnodor.Scorm2CC
{
	public class PackageObserverImpl : IObserver
	{
        private Scorm2ccConverter converter;

		public PackageObserverImpl(Scorm2ccConverter converter)
		{
            this.converter = converter;
        }

        public void Callback(int progress, string status) {
            converter.Update(progress, status);
        }
	}
}
