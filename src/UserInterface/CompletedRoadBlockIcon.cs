/*
 * Map icon that opens a CompletedRoadblockPopup for its icon data and plays press and release
 * clips on its Animation.
 */
using UnityEngine;
using UserInterface.System;

namespace UserInterface
{
    public class CompletedRoadBlockIcon : Icon
    {
        [SerializeField]
        private Animation anim;
        
        internal override void Open()
        {
            PopupMachine.Spawn(new CompletedRoadblockPopup(_iconData));
        }

        internal override void ButtonDown()
        {
            // Each press state plays its named clip before passing on to the base Icon handling.
            anim.Play("ButtonDown");
            
            base.ButtonDown();
        }

        internal override void ButtonUp()
        {
            anim.Play("ButtonUp");
            
            base.ButtonUp();
        }
    }
}
