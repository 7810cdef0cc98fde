/*
 * Tab switcher: SelectPage shows the chosen tab's root view, tints the background with its color
 * and hides every other view. Unselected buttons get sorting order 2 with their shadow on, so they
 * draw above the selected one. It then raises OnPageSelected, and Start selects page 0.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabbedControlUI : MonoBehaviour {
    
    [Serializable]
    public class TabData {
        public Color tabColor;
        public GameObject rootView;
        public Canvas button;
        public GameObject shadow;

    }

    public event Action<int> OnPageSelected;

    [SerializeField]
    private System.Collections.Generic.List<TabData> tabs;

    [SerializeField]
    private Image bgImage;

    void Awake() {
        OnPageSelected = (a) => {};
    }

    void Start() {

        SelectPage(0);
    }


    /// <summary>
    /// A pageNum outside the list hides every view and still raises the event.
    /// </summary>
    public void SelectPage(int pageNum) {
        int index = 0;
        foreach(var t in tabs) {
            if(index == pageNum) {
                bgImage.color = t.tabColor;
                t.rootView.SetActive(true);
                t.button.sortingOrder = 0;
                t.shadow.SetActive(false);
            } else {
                t.rootView.SetActive(false);
                t.button.sortingOrder = 2;
                t.shadow.SetActive(true);
            }
            index++;
        }
        OnPageSelected(pageNum);
    }
}
