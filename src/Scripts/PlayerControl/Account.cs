using UnityEngine;
using System.Security.Cryptography;
using System;

namespace LanleVik.Player
{
	public static class Account
	{
		/// <summary>
		/// Tries the login and calls the callback when it completes.
		/// </summary>
		/// <param name="username">Username.</param>
		/// <param name="password">Password.</param>
		/// <param name="callback">Callback.</param>
		public static void TryLogin(string username, string password, Action<string> callback)
		{
			// A temporary object runs the coroutine, since a static class cannot. It is destroyed
			// before the callback runs.
			WpApi_CoroutineCaller caller = WpApi_CoroutineCaller.Create();
			caller.StartCoroutine(WpApi.TryToLogin(username, password, delegate(string value) 
				{ 
					WpApi_Methods.Destroy(caller);
					callback(value);
					return;
				}));
		}
	}
}
