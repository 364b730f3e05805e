// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements) ShowOptions and ShowResult.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public enum ShowResult { Failed, Skipped, Finished }
}
