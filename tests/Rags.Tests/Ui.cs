using System;
using System.Threading;

// The tests share the static Program.DATA and the windows built on it, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Rags.Tests
{
	/// <summary>
	/// Runs a piece of a test on a single-threaded apartment thread, as the program's own windows
	/// run, and hands on what it throws.
	/// </summary>
	internal static class Ui
	{
		public static void Run(ThreadStart body)
		{
			Exception failure = null;
			Thread thread = new Thread(delegate()
			{
				try
				{
					body();
				}
				catch (Exception e)
				{
					failure = e;
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (failure != null)
			{
				throw new Exception(failure.Message, failure);
			}
		}
	}
}
