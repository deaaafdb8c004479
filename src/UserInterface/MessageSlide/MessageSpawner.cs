/*
 * Creates a message slide from the MessageSlide resource, parents it and initialises it with the
 * given data. Returns the new GameObject, or null if loading or instantiation fails.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UserInterface.MessageSlide
{
    public static class MessageSpawner
    {
        public static GameObject SpawnMessage(MessageSlideData data, Transform parentTransform)
        {
            MessageSlideControl messageSlide = Resources.Load<MessageSlideControl>("MessageSlide");
            if(messageSlide == null)
            {
                Debug.LogError("Could not find message slide in resources!");
                return null;
            }

            MessageSlideControl newSlide = UnityEngine.Object.Instantiate(messageSlide);
            if(newSlide == null)
            {
                Debug.LogError("Failed to spawn message slide!");
                return null;
            }

            // Passing false keeps the prefab's local layout inside the parent.
            newSlide.transform.SetParent(parentTransform, false);

            // Init runs after parenting, so the slide is already in place when its header is
            // filled.
            newSlide.Init(data);

            return newSlide.gameObject;
        }
    }
}
