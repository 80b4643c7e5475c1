using System;
using System.Collections.Generic;
using GARDEZO.Core.Platform.Timers;

namespace App
{
	/// <summary>
	/// Adds a timer to the list of disposable objects when it is created through the underlying factory.
	/// </summary>
	internal class TrackingTimerFactory : ITimerFactory
	{
		private readonly ITimerFactory actual;
		private readonly IList<IDisposable> resources;

		/// <summary>
		/// The list is stored, not copied, so timers added here show up in the caller's list, which
		/// then disposes them.
		/// </summary>
		public TrackingTimerFactory(ITimerFactory actual, ref IList<IDisposable> resources)
		{
			this.actual = actual;
			this.resources = resources;
		}

		public ITimer Create()
		{
			var timer = actual.Create();
			// The cast throws InvalidCastException if the created timer does not implement
			// IDisposable; the timer is only returned once it is in the list.
			resources.Add((IDisposable)timer);
			return timer;
		}
	}
}
