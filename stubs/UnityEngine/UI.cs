// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): the state the scripts set, and clicks that the host passes on.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
        public FontStyle fontStyle;
    }

    public class Image : Component {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Selectable : Component {
        public bool interactable = true;

        // A touch reaches only an active, interactable control.
        public void OnPointerClick() {
            if (gameObject.activeInHierarchy && interactable) Press();
        }

        protected virtual void Press() { }
    }

    public class Button : Selectable {
        public UnityEvent onClick = new UnityEvent();

        protected override void Press() => onClick.Invoke();
    }

    public class Toggle : Selectable {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool on;

        public bool isOn {
            get => on;
            set {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        protected override void Press() => isOn = !isOn;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        /// <summary>
        /// Only listeners added in code run here; Unity's UnityEvent also invokes persistent
        /// listeners set in the Inspector.
        /// </summary>
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0> {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : Component { }
}
