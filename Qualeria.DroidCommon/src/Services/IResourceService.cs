/*
 * Supplies app-specific notification icon resource ids and the start page's activity type.
 */
using System;

namespace Qualeria.DroidCommon.Services
{
	public interface IResourceService
	{
		int NotificationIcon { get; }
		int NotificationIconError { get; }

		Type StartPageActivity { get; }
	}
}
