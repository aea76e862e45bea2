/*
 * Contract through which long operations report a progress number and status text.
 */
using System;

namespace Alnodor.Util
{
	public interface IObserver
	{
        void Callback(int progress, string status);
	}
}
