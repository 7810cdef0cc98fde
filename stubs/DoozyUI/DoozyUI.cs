// Stand-in for DoozyUI (not the real library): named UI elements shown by activation, and a button wrapper.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DoozyUI {
    public class UIElement : MonoBehaviour {
        public string elementName;
        public string elementCategory;
    }

    public static class UIManager {
        public static void ShowUiElement(string name, string category) { SetActive(name, category, true); }

        public static void HideUiElement(string name, string category) { SetActive(name, category, false); }

        /// <summary>
        /// Elements switch at once with no animation. DoozyUI plays each element's in and out
        /// animations when showing and hiding.
        /// </summary>
        static void SetActive(string name, string category, bool active) {
            foreach(var e in Object.FindObjectsOfType<UIElement>(true)) {
                if(e.elementName == name && e.elementCategory == category) e.gameObject.SetActive(active);
            }
        }
    }

    public class UIButton : MonoBehaviour {
        public UnityEvent OnClick = new UnityEvent();

        public bool Interactable {
            get { return GetComponent<Button>().interactable; }
            set { GetComponent<Button>().interactable = value; }
        }

        void Awake() {
            GetComponent<Button>().onClick.AddListener(OnClick.Invoke);
        }
    }
}
