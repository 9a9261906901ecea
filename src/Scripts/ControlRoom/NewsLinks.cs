/*
 * Serializable data classes for a list of blog posts, each holding a rendered excerpt, a featured
 * image URL and a link.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace LanleVik
{
	[System.Serializable]
	public class NewsPosts
	{
		public BlogPost[] posts;
	}

	[System.Serializable]
	public class BlogPost
	{
		public BlogRendered excerpt;
		public string jetpack_featured_media_url;
		public string link;
	}
	[System.Serializable]
	public class BlogRendered
	{
		public string rendered;
	}
}
