/*
 * Wraps another page manager, forwards close and progress-indicator calls to it, and adds helpers
 * that run a synchronous or asynchronous action while the indicator is shown. Failures are logged
 * and rethrown unless suppressed, and the finally block hides the indicator so it never stays
 * visible after an exception.
 */
using System;
using System.Threading.Tasks;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.DatabaseObjectPresenter.PageManagers
{
	public class PageManagerDecorator : IPageManager
	{
		private readonly IPageManager pageManager;

		public IPageManager PageManager { get => this.pageManager; }

		public PageManagerDecorator(IPageManager pageManager)
		{
			// A null inner manager becomes a DummyPageManager, so the forwarding members never
			// dereference null.
			this.pageManager = pageManager ?? new DummyPageManager();
		}

		public void Close()
		{
			this.PageManager.Close();
		}

		public void ShowProgressIndicator()
		{
			this.PageManager.ShowProgressIndicator();
		}

		public void HideProgressIndicator(bool force = false)
		{
			this.PageManager.HideProgressIndicator(force);
		}

		public void ExecuteWithProgressIndicator(Action action, bool withProgressIndicator = true, bool suppressExceptions = false)
		{
			try
			{
				if (withProgressIndicator)
				{
					this.ShowProgressIndicator();
				}

				action();
			}
			catch (Exception e)
			{
				this.LogError(e, $"Failed to execute action with message '{e.Message}'.");
				if (!suppressExceptions)
				{
					throw;
				}
			}
			finally
			{
				if (withProgressIndicator)
				{
					// This runs on both success and failure, without force, and is skipped when
					// the indicator was never shown.
					this.HideProgressIndicator(force: false);
				}
			}
		}

		public async Task ExecuteWithProgressIndicator(Func<Task> asyncFunc, bool withProgressIndicator = true, bool suppressExceptions = false)
		{
			try
			{
				if (withProgressIndicator)
				{
					this.ShowProgressIndicator();
				}

				// Awaiting inside the try keeps the indicator up until the task finishes and
				// routes its faults into the catch below.
				await asyncFunc();
			}
			catch (Exception e)
			{
				this.LogError(e, $"Failed to execute action with message '{e.Message}'.");
				if (!suppressExceptions)
				{
					throw;
				}
			}
			finally
			{
				if (withProgressIndicator)
				{
					this.HideProgressIndicator(force: false);
				}
			}
		}
	}
}
