using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UserInterface.System {
    public abstract class UiState : IState {
        protected UiState() {
        }

        public abstract string SceneToLoad { get; }
        protected abstract string UiToLoad { get; }

        /// <summary>
        /// Null until the state begins. After that it holds a key for each preloaded resource name.
        /// </summary>
        private Dictionary<string, Object> _stateResources;

        /// <summary>
        /// Gets the preload resources. Everything is kept in the PreloadResources Dictionary
        /// </summary>
        protected virtual string[] GetPreloadResources() {
            return new string[0];
        }

        /// <summary>
        /// Gets the secondary preload resources. Everything is kept in the PreloadResources Dictionary.
        /// These are only loaded when the state's UI has a control.
        /// </summary>
        protected virtual string[] GetAsyncPreloadResources() {
            return new string[0];
        }

        public virtual void BeginState() {
            // The UI is spawned first, because the async list below is only loaded when it has a
            // UiControl.
            SpawnUi(UiToLoad);
            PreloadResources();
        }

        public virtual void EndState() {
            DestroyUi();
        }

        public virtual void Escape() {
            //wasn't overridden.. do nothing
        }

        /// <summary>
        /// Gets the PreloadResources dictionary, which will have all the loaded, snynchronosu resources
        /// in the GetPreloadResources,
        /// as well as any resources in GetAsyncPreloadResources
        /// </summary>
        public Object GetResource(string resource) {
            if (_stateResources == null) {
                return null;
            }
            if (!_stateResources.ContainsKey(resource)) {
                return null;
            }
            return _stateResources[resource];
        }

        private void PreloadResources() {
            var preload = GetPreloadResources();
            _stateResources = new Dictionary<string, Object>();

            for (var i = 0; i < preload.Length; i++) {
                var resourceName = preload[i];
                // Add throws on a duplicate name, so each name may appear only once across both
                // lists.
                _stateResources.Add(resourceName, Resources.Load(resourceName));
            }
            var control = GetControl<UiControl>();
            if (control == null) {
                return;
            }

            var asyncPreload = GetAsyncPreloadResources();

            // Despite the name, these are loaded at once with Resources.Load, not as requests.
            foreach (var resourceName in asyncPreload) {
                _stateResources.Add(resourceName, Resources.Load(resourceName));
            }
        }

        private IEnumerator AsyncResourceRequest(string name, ResourceRequest request) {
            // Stops waiting if the resource table is cleared.
            while (!request.isDone && _stateResources != null) {
                yield return null;
            }

            if (_stateResources == null) {
                yield break;
            }

            if (_stateResources.ContainsKey(name)) {
                _stateResources[name] = request.asset;
            }
            else {
                _stateResources.Add(name, request.asset);
            }
        }

        protected GameObject SpawnedUi { get; private set; }

        public T GetControl<T>() where T : UiControl {
            return SpawnedUi == null ? null : SpawnedUi.GetComponent<T>();
        }

        private void SpawnUi(string resourceName) {
            DestroyUi();
            // Any earlier instance is destroyed first, so only one UI exists for each state.
            SpawnedUi = MainCanvas.AddGameObject(resourceName, UiDepth.Panel);
        }

        private void DestroyUi() {
            if (SpawnedUi != null) {
                // SpawnedUi is not cleared here. Unity's overloaded null check reports it as null
                // only after the destroy completes at the end of the frame.
                Object.Destroy(SpawnedUi);
            }
        }
    }
}
