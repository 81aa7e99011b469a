// The stand-in's own pointer (Unity has no such class), written for this project: the host's click and hover commands
// and the tests press buttons and move the pointer onto objects through it, with the checks Unity's event system makes.
using System;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class StandInPointer
    {
        /// <summary>
        /// Clicks the Button on the object if Unity would let the click through. Returns null when
        /// clicked, else why not: "no button", "inactive", "not interactable" or "blocked by CanvasGroup NAME".
        /// </summary>
        public static string Click(GameObject go)
        {
            string why = WhyNot(go);
            if (why != null) return why;
            try
            {
                go.GetComponent<Button>().onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary>
        /// Why a click on the object would not reach a Button, or null when it would.
        /// </summary>
        public static string WhyNot(GameObject go)
        {
            var button = go != null ? go.GetComponent<Button>() : null;
            if (button == null) return "no button";
            if (!go.IsLive || !go.activeInHierarchy) return "inactive";
            if (!button.enabled || !button.interactable) return "not interactable";
            return BlockingGroup(go);
        }

        /// <summary>
        /// The pointer enters the object: OnPointerEnter on its enabled handlers. Returns null when
        /// one was called, else "inactive" or "no handler".
        /// </summary>
        public static string Enter(GameObject go)
        {
            return Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(new PointerEventData(EventSystem.current)));
        }

        /// <summary>
        /// The pointer leaves the object: OnPointerExit on its enabled handlers.
        /// </summary>
        public static string Exit(GameObject go)
        {
            return Send<IPointerExitHandler>(go, h => h.OnPointerExit(new PointerEventData(EventSystem.current)));
        }

        /// <summary>
        /// A CanvasGroup on the object or its parents (up to one that ignores parent groups) that
        /// is not interactable or does not block raycasts stops the click, as in Unity.
        /// </summary>
        private static string BlockingGroup(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                bool last = false;
                foreach (var group in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!group.interactable || !group.blocksRaycasts) return "blocked by CanvasGroup " + group.name;
                    last |= group.ignoreParentGroups;
                }
                if (last) break;
            }
            return null;
        }

        private static string Send<T>(GameObject go, Action<T> call)
        {
            if (go == null || !go.IsLive || !go.activeInHierarchy) return "inactive";
            bool sent = false;
            foreach (var handler in go.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.enabled) continue;
                sent = true;
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return sent ? null : "no handler";
        }
    }
}
