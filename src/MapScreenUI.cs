/*
 * Drives the world-selection map, where each serialized MapLocation pairs a world id with its dot,
 * connecting line, progress fill and button. Start first lays out the connecting lines between
 * consecutive ids. RefreshForActiveWorld then marks the current world active and sets each other
 * button to unlocked or locked. It fills each path by distance reached over the distance needed to
 * unlock the next world, and can place the distance flag on the current world's unfinished path.
 * ShowScreen repeats that refresh and can highlight the last unlocked world. Clicking a different
 * world switches it in GameData, saves and refreshes, and every click closes back to the start
 * screen with highlights cleared.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DoozyUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapScreenUI : MonoBehaviour {
    [SerializeField]
    private List<MapLocation> locations;
    
    [SerializeField]
    private RectTransform flagObject;

    [SerializeField]
    private Text flagLabel;

    private GameData gameData;
    [SerializeField]
    private float lineWidth = 75f;
    [SerializeField]
    private Color pathCompletedColor = Color.green;
    [SerializeField]
    private Color pathInProgressColor = Color.yellow;

    [Serializable]
    public class MapLocation {
        public RectTransform progressLine;
        public Image progressImage;
        public Image shadow;
        public GameObject imageBlock;
        public Image dotActive;
        public Image dotPassive;
        public RectTransform dotPoint;

        public MapLocationButtonUI locationButton;
        public int locationId;

        /// <summary>
        /// Endless pulsing tween kept while the node is active, so it can be killed before a new
        /// one starts or on Deactivate instead of stacking tweens on the same transform.
        /// </summary>
        private DG.Tweening.Tweener scaleTweener;
        
        /// <summary>
        /// Shows the shadow and active dot and restarts the pulse; the 0.25 fill is only a starting
        /// value that RefreshForActiveWorld may overwrite later in the same pass.
        /// </summary>
        public void Activate() {
            shadow.gameObject.SetActive(true);                   
            if(progressImage != null)
                progressImage.fillAmount = 0.25f;
            dotActive.gameObject.SetActive(true);
            dotPassive.gameObject.SetActive(false);
            // Scale is reset before the new tween so the yoyo swings between 1 and 1.05, not from
            // wherever an earlier tween left it.
            imageBlock.transform.localScale = Vector3.one;
            if(scaleTweener != null) {
                scaleTweener.Kill();
                scaleTweener = null;
            }
            // A loop count of -1 repeats forever; Yoyo grows to 1.05 over 1.25 seconds and then
            // shrinks back.
            scaleTweener = imageBlock.transform.DOScale(1.05f, 1.25f).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
        }
        public void Deactivate() {
            shadow.gameObject.SetActive(false);
            if(progressImage != null)
                progressImage.fillAmount = 0f;
            dotActive.gameObject.SetActive(false);
            dotPassive.gameObject.SetActive(true);
            if(scaleTweener != null) {
                scaleTweener.Kill();
                scaleTweener = null;
            }
            // Reset after the kill, since killing a tween leaves the transform at whatever scale
            // it had reached.
            imageBlock.transform.localScale = Vector3.one;
        }
    }

    void Awake() {
        // Cached in Awake so Start and any later ShowScreen or click handler can use it.
        gameData = GameData.Instance;
    }

    void Start() {
        PrepareMap();
        RefreshForActiveWorld();
    }

    public void ShowScreen(bool dohighlightLast = false) {        
        RefreshForActiveWorld();
        if(dohighlightLast) { 
            HighlightLast();            
        }
    }

    public void OnLeavingScreen() {
        DisableHighlights();
    }

    public void CloseScreen() {
        UIManager.HideUiElement("MapScreen", "MainScreen");
        OnLeavingScreen();
        GameUI.Instance.ShowStartScreen();
    }

    /// <summary>
    /// Stretches and rotates each node's progressLine from its own dot to the dot of the node with
    /// id plus one; nodes with no line or no next node are left as authored.
    /// </summary>
    void PrepareMap() {
        foreach(var map in locations) {
            if (map.progressLine != null) {
                var startPoint = map.dotPoint;
                var line = map.progressLine;

                var nextLocation = locations.Find(p => p.locationId == map.locationId + 1);
                if (nextLocation != null) {
                    var endPoint = nextLocation.dotPoint;
                    // The line's length and angle come from the offset between dots; for an offset
                    // of (300, 400) the line is 500 long and rotated about 53.1 degrees.
                    Vector3 vec = endPoint.localPosition - startPoint.localPosition;
                    line.sizeDelta = new Vector2(vec.magnitude, lineWidth);
                    // Pivot on the left-middle edge so placing it on the start dot and rotating
                    // swings the line around that dot, with its length reaching toward the next
                    // one.
                    line.pivot = new Vector2(0f, 0.5f);
                    line.position = startPoint.position;
                    var angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
                    line.localRotation = Quaternion.Euler(0, 0, angle);
                }
            }
        }
    }



    /// <summary>
    /// Turns on the highlight for the node matching the last unlocked world id; if no node has that
    /// id nothing happens.
    /// </summary>
    public void HighlightLast() {
        int lastWorld = gameData.GetLastUnlockedWorldId();
        var lastMapLocation = locations.Find(p => p.locationId == lastWorld);
        if(lastMapLocation != null) {
            lastMapLocation.locationButton.SetEnabledHighlight(true);
        }
    }

    /// <summary>
    /// Clears the highlight on every node's button; called when leaving the map.
    /// </summary>
    public void DisableHighlights() {
        foreach(var map in locations) {
            map.locationButton.SetEnabledHighlight(false);
        }
    }

    /// <summary>
    /// One pass over all nodes sets their state visuals and then their path fill. The flag is
    /// hidden first and is shown again only for the current world when its outgoing path is
    /// unfinished.
    /// </summary>
    void RefreshForActiveWorld() {
        int worldId = gameData.CurrentWorldId;
        MapLocation currentMapLocation = null;
        flagObject.gameObject.SetActive(false);
        foreach(var map in locations) {
            
            if(map.locationId == worldId) {
                currentMapLocation = map;
                map.Activate();
                map.locationButton.SetForCurrentWorld();
            } else {
                map.Deactivate();
                if(gameData.IsWorldUnlocked(map.locationId)) {
                    map.locationButton.SetForUnlockedWorld();
                } else {
                    map.locationButton.SetForLockedWorld();
                }
            }

            var world = ConfigData.Current.WorldsConfig.GetById(map.locationId);
            var worldNext = ConfigData.Current.WorldsConfig.GetById(map.locationId + 1);
            var nextLocation = locations.Find(p => p.locationId == map.locationId + 1);
            // Fetched for every node, but only read after an unlock check or in the last-world
            // branch below.
            var unlockedWorld = gameData.GetUnlockedWorld(map.locationId);
            
            // Path fill is set only when this world's config, the next world's config and the next
            // map node all exist; reaching this world's UnlockDistance shows the path as complete.
            if(world != null && worldNext != null && nextLocation != null) {

                if(gameData.IsWorldUnlocked(map.locationId)) { 
                    if(unlockedWorld.MaxDistance >= world.UnlockDistance) { //   if open world next
                        if(map.progressImage != null) {
                            map.progressImage.color = pathCompletedColor;
                            map.progressImage.fillAmount = 1f;
                        }
                    } else { // there is path left to unlock the next world
                        // The cast makes the division floating point; MaxDistance 300 with
                        // UnlockDistance 1200 gives 0.25, a quarter-filled path and a flag a
                        // quarter of the way from this dot to the next.
                        float ratio = unlockedWorld.MaxDistance / (float)world.UnlockDistance;
                        if(map.progressImage != null) {
                            map.progressImage.color = pathInProgressColor;
                            map.progressImage.fillAmount = ratio;
                        }                        
                        var endPoint = nextLocation.dotPoint;
                        Vector3 vec = endPoint.localPosition - map.dotPoint.localPosition;
                        // The flag's position and label are written for each unlocked, unfinished
                        // path, but only the current world's path makes it visible.
                        flagObject.localPosition = map.dotPoint.localPosition + vec * ratio;
                        flagLabel.text = unlockedWorld.MaxDistance.ToString();
                        if(gameData.CurrentWorldId == map.locationId) {
                            flagObject.gameObject.SetActive(true);
                        }
                    }                    
                }
            }

            // The last world has no next config, so its own fill shows progress, only while it is
            // current; the clamp keeps it within 0..1, so 1500 of 1200 stays at 1.
            if(world != null && worldNext == null && worldId == world.WorldId) { // World progress
                                
                float ratio = Mathf.Clamp01(unlockedWorld.MaxDistance / (float)world.UnlockDistance);
                if(map.progressImage != null) {
                    map.progressImage.color = pathInProgressColor;
                    map.progressImage.fillAmount = ratio;
                }                        
                
            }

        }
        Debug.Log("MapScreenUI::Refresh acrive world finished....");
    }

    /// <summary>
    /// The world changes only when a different one is chosen and GameData accepts it; the screen
    /// closes in every case, including a click on the current world.
    /// </summary>
    public void ClickedToWorld(int worldId) {        
        if(gameData.CurrentWorldId != worldId) {
            var succeed = gameData.SetCurrentWorld(worldId);
            if(succeed) {                
                gameData.Save();
                RefreshForActiveWorld();
                Analytic.SelectWorld(worldId);                
            }
        }
        CloseScreen();
    }
}
