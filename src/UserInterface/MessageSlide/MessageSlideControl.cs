/*
 * One message slide. Init fills the header from a MessageSlideData, and Apply runs the data's
 * accept action, removes the message from SocialConduit and destroys the slide. The picture comes
 * from the data's sprite, else from the social network avatar fetched asynchronously, else from a
 * local fallback sprite.
 */
using System;
using SocialModule;
using UnityEngine;
using UnityEngine.UI;

namespace UserInterface.MessageSlide
{
    public class MessageSlideControl : MonoBehaviour
    {
        [SerializeField]
        private Text _subtext;
        [SerializeField]
        private Image _pic;
        [SerializeField]
        private Transform _iconParent;
        [SerializeField]
        private Text _buttonText;
        [SerializeField]
        private Text _headerText;

        private MessageSlideData _data;

        public virtual void Init(MessageSlideData data)
        {
            PopulateHeader(data);

            // _data is stored after the header is filled, so Apply works only after Init.
            _data = data;
        }

        public void Apply(bool acceptAll = false)
        {
            if(_data.onAccept == null)
            {
                Debug.LogError("Message slide data has not been given an action");
                return;
            }

            _data.onAccept(acceptAll);

            // The message is removed only after its action runs, and the slide is destroyed last.
            SocialConduit.RemoveMessage(_data.message);

            Close();
        }

        protected void PopulateHeader(MessageSlideData data)
        {
            if (_subtext != null)
            {
                _subtext.text = data.text;
            }

            if(_pic != null)
            {
                // The implicit bool test fails for a null or destroyed sprite.
                if (data.pic)
                {
                    _pic.sprite = data.pic;
                }
                else if(!string.IsNullOrEmpty(data.avatarId))
                {
                    SocialNetwork.Service.RetrieveProfilePicture(data.avatarId, (result, pic) =>
                    {
                        // The profile picture arrives later; the slide may have been destroyed by
                        // then, and Unity reports destroyed objects as null.
                        if(this == null)
                        {
                            return;
                        }

                        if(result.Succeeded)
                        {
                            _pic.sprite = SpriteTools.SpriteFromTexture(pic);
                        }
                    });
                }
                else
                {
                    _pic.sprite = Resources.Load<Sprite>("Messages_Support_Avatar");
                    // The fallback avatar hides the parent frame and uses the sprite's native
                    // size.
                    Image frame = _pic.transform.parent.GetComponent<Image>();
                    frame.enabled = false;
                    _pic.SetNativeSize();
                }
            }

            if(_headerText != null)
            {
                _headerText.text = data.title;
            }

            if(_iconParent != null && data.icon != null)
            {
                GameObject iconObj = UnityEngine.Object.Instantiate(data.icon);
                if(iconObj != null)
                {
                    iconObj.transform.SetParent(_iconParent, false);
                }
            }

            if(_buttonText != null)
            {
                // buttonText is a localization key, not display text.
                _buttonText.text = I2.Loc.ScriptLocalization.Get(data.buttonText);
            }
        }

        public void Close()
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
