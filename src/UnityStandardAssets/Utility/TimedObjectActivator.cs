using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectActivator : MonoBehaviour
    {
        [Serializable]
        public class Entry
        {
            public GameObject target;       // the object that this action applies to
            public Action action;           // the type of action to perform.
            /// <summary>
            /// Seconds of scaled game time, counted from this component's Awake.
            /// </summary>
            public float delay;             // the delay after which to perform the action
        }

        [Serializable]
        public class Entries
        {
            public Entry[] entries;         // The entries that define the action to perform, and when
        }

        // The actions that can be performed
        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call,
        }

        // the entries defining the actions to perform
        public Entries entries = new Entries();


        /// <summary>
        /// All timers start together at Awake, so every delay is measured from that moment and not
        /// from the previous entry.
        /// </summary>
        private void Awake()
        {
            // for each entry, start a coroutine
            // which waits for the delay, then performs the appropriate action
            // (activate, deactivate, destroy, or reload)
            foreach (var entry in entries.entries)
            {
                // An action with no case here, such as Call, starts nothing.
                switch (entry.action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entry));
                        break;

                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entry));
                        break;

                    // Uses the engine's delayed Destroy rather than a coroutine, so the target is
                    // still destroyed if this object is disabled first.
                    case Action.Destroy:
                        Destroy(entry.target, entry.delay);
                        break;

                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entry));
                        break;
                }
            }
        }


        /// <summary>
        /// Coroutines stop if this object is disabled or destroyed before the delay ends, and the
        /// action is then skipped.
        /// </summary>
        private IEnumerator Activate(Entry entry)
        {
            // wait for the delay
            yield return new WaitForSeconds(entry.delay);

            // activate the target game object
            entry.target.SetActive(true);
        }


        private IEnumerator Deactivate(Entry entry)
        {
            // wait for the delay
            yield return new WaitForSeconds(entry.delay);

            // deactivate the target game object
            entry.target.SetActive(false);
        }


        private IEnumerator ReloadLevel(Entry entry)
        {
            // wait for the delay
            yield return new WaitForSeconds(entry.delay);

            // reload the level
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
        }
    }
}
