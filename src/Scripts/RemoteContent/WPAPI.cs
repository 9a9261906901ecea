/*
 * Static coroutine helpers for the site's REST API: Get sends a GET and TryToLogin posts
 * credentials, each passing the raw response body to a callback. Nothing is sent until a caller
 * drives the returned IEnumerator, for example with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.Networking;

using System.Security.Cryptography;
using System.Globalization;

namespace LanleVik
{
	public static class WpApi
	{
		public static string siteUrl = "https://vendor.example/";
		public static string hostUrl = "https://vendor.example/wp-json/";

		public static string endpointToken = "jwt-auth/v1/token";
		public static string endpointVerify = "jwt-auth/v1/token/validate";
		public static string endpointAccount = "unity3d/v2/account";
		public static string endpointBlog = "wp/v2/posts";

		public static IEnumerator Get(string endpoint, Action<string> resultCallback)
		{
			// The endpoint is appended to hostUrl, so an endpoint field such as endpointBlog
			// becomes a path under it.
			string requestUrl = hostUrl + endpoint; 
			using (UnityWebRequest www = UnityWebRequest.Get(requestUrl))
			{
				www.SetRequestHeader("Content-Type", "application/json");
				// Requires GameFileManager.gameData to be loaded; a bearer token is attached only
				// when a non-empty one is stored.
				if(GameFileManager.gameData.playerInfo.token != null && GameFileManager.gameData.playerInfo.token.Length > 0 )
				{
					www.SetRequestHeader("Authorization", "Bearer " + GameFileManager.gameData.playerInfo.token);
				}
				yield return www.SendWebRequest();

				if (www.isNetworkError || www.isHttpError) 
				{
					Debug.Log(www.error);
				}
				// The callback runs on success and failure alike with whatever body text arrived;
				// errors are only logged.
				resultCallback(www.downloadHandler.text);
			}
		}

		public static IEnumerator TryToLogin(string username, string password, Action<string> resultCallback)
		{
			string requestUrl = hostUrl + endpointToken;
			// The hex digest from Hash is uppercase, so it is lowercased before sending.
			string passwordHash = Hash(password).ToLower();
			// Backslashes are escaped before quotes, so the backslash added in front of a quote is
			// not doubled again.
			string jsonData = "{\"username\":\""+ username.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"password\":\""+ passwordHash + "\"}";
			byte[] jsonDataBytes = System.Text.Encoding.UTF8.GetBytes(jsonData);


			// Put supplies a raw-bytes upload body, and switching method to POST sends that same
			// body as a POST.
			using (UnityWebRequest www = UnityWebRequest.Put(requestUrl, jsonDataBytes))
			{
				www.SetRequestHeader("Content-Type", "application/json");
				www.method = "POST";
				yield return www.SendWebRequest();

				if (www.isNetworkError || www.isHttpError) 
				{
					Debug.Log(www.downloadHandler.text);
					resultCallback(www.downloadHandler.text);
				}
				else
				{
					resultCallback(www.downloadHandler.text);
				}
			}
		}

		/// <summary>
		/// Convert a hashing algorithm in C# into something nodejs crypto understands.
		/// </summary>
		/// <returns>The PasswordHash.</returns>
		/// <param name="password">Password.</param>
		public static string Hash(string password)
		{
			string hashPassword = "";
			byte[] data = System.Text.Encoding.UTF8.GetBytes(password);
			byte[] temporaryData = new SHA512Managed().ComputeHash(data);
			foreach (byte item in temporaryData)
			{
				// Each of the 64 digest bytes becomes two uppercase hex characters, giving 128 in
				// total.
				hashPassword += item.ToString("X2", CultureInfo.InvariantCulture.NumberFormat);
			}

			return hashPassword;
		}

		public static bool IsError(string errorString)
		{
			// Case-insensitive substring test, so "Invalid password" counts as an error.
			if( errorString.ToLower().Contains("invalid"))
			{
				return true;
			}
			return false;
		}


	}
}
