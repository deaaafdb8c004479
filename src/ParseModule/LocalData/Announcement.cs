using UnityEngine;

namespace ParseModule.LocalData {
    /// <summary>
    /// A news popup: title and text terms, an optional link, an optional reward (unit "acorn", "life",
    /// "hint" or "spinToken" and its amount) and its images.
    /// </summary>
    public class Announcement {
        public string title;
        public string textInfo;
        public string url;
        public string unit;
        public int amount;
        public Texture2D popImage;
        public Texture2D fullScreen;
    }
}
