/*
 * Requests up to three published News posts from the blog endpoint in Start and shows one link
 * widget per post. The callback wraps the returned JSON array as {"posts": ...} because
 * JsonUtility cannot parse a bare array. Each post's featured image downloads in its own
 * coroutine, and its widget is created only if that download succeeds. So widgets appear in the
 * order the downloads finish, and a failed image leaves its post out.
 */
using UnityEngine;
using TMPro;
using System.Text.RegularExpressions;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.UI;
using LanleVik.UI;

namespace LanleVik.UI
{
    public class HubNewsPanel : UIPanel
    {
        public HUBMain mainMenu;
        public Transform listParent;
        NewsPosts allPosts;
        GameObject blogPrefab;

        private string ScrubHtml(string value)
        {
            // Removes tags, turns &nbsp; into spaces, trims, and then collapses runs of
            // whitespace. For example, "<p>Hi&nbsp;&nbsp;there</p>" becomes "Hi  there" and then
            // "Hi there".
            var withoutTags = Regex.Replace(Regex.Replace(value, @"<[^>]+>", ""), "&nbsp;", " ").Trim();
            return Regex.Replace(withoutTags, @"\s{2,}", " ");
        }
        void Start()
        {
            string thisUrl = WpApi.endpointBlog + "/?filter[category_name]=News&per_page=3&status=publish";
            StartCoroutine(WpApi.Get(thisUrl, (string value) =>
            {
                DisplayNews(value);
            }));
            blogPrefab = (Resources.Load(PrefabLocations.newsLinkArea) as GameObject);
        }
        public override void OnEnable()
        {
            base.OnEnable();
        }
        void DisplayNews(string callbackMsg)
        {
            allPosts = JsonUtility.FromJson<NewsPosts>("{\"posts\":" + callbackMsg + "}");

            for (int i = 0; i < allPosts.posts.Length; i++)
            {
                StartCoroutine(DownloadImage(allPosts.posts[i]));
            }
        }
        IEnumerator DownloadImage(BlogPost thispost)
        {
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(thispost.jetpack_featured_media_url);
            yield return request.SendWebRequest();
            // On a network or HTTP error the post gets no widget; only the error is logged.
            if (request.isNetworkError || request.isHttpError)
                Debug.Log(request.error);
            else
            {
                GameObject thisBlog = Instantiate(blogPrefab, listParent.position, listParent.rotation);
                // worldPositionStays false lets listParent's layout place the widget.
                thisBlog.transform.SetParent(listParent, false);
                WidgetNewsLink thisBlogData = thisBlog.GetComponent<WidgetNewsLink>();
                thisBlogData.linkUrl = thispost.link;
                thisBlogData.excerptText.text = ScrubHtml(thispost.excerpt.rendered);
                thisBlogData.featuredImg.texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
            }
            // The request is disposed on both the success path and the error path.
            request.Dispose();
        }
    }
}
