/*
 * Waits until EndLoader marks loading complete, then on the next frame requests a DownloadState
 * once. _loading blocks repeat requests, and BeginLoader clears it to allow another request.
 */
using UserInterface.System;

namespace UserInterface
{
    public class FirstLoadControl : UiControl
    {
        private bool _loaded;
        private bool _loading;

        public void BeginLoader()
        {
            _loading = false;
        }

        public void EndLoader()
        {
            _loaded = true;
        }

        private void Update()
        {
            if (!_loaded || _loading)
                return;

            _loading = true;
            StateMachine.NewState(new DownloadState());
        }
    }
}
