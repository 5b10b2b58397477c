/*
 * Stands in for a real page manager: each IPageManager call only writes a "starts" entry to the UI
 * log at the configurable level, which is Debug by default.
 */
using Common.Logging;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.DatabaseObjectPresenter.PageManagers
{
	public class DummyPageManager : IPageManager
	{
		private LogLevel logLevel = LogLevel.Debug;

		public LogLevel LogLevel { get => this.logLevel; set => this.logLevel = value; }

		public void Close()
		{
			this.Log("UI", this.LogLevel, null, "starts");
		}

		public void ShowProgressIndicator()
		{
			this.Log("UI", this.LogLevel, null, "starts");
		}

		public void HideProgressIndicator(bool force = false)
		{
			this.Log("UI", this.LogLevel, null, "starts");
		}
	}
}
