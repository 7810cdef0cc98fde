/*
 * End-of-run reward popup. ShowReward opens it with the coin reward, its doubled amount and the
 * distance. It picks one of two titles by whether the player's gearbox is in its Destroy state,
 * and enables the double button only when a rewarded video is available. Collect adds the plain
 * reward; CollectDouble plays a video and adds twice the reward on success, otherwise the plain
 * amount. Both then hide the popup and fly coin particles toward Target. OnRewardCollected is
 * raised with whether the double was claimed once the particle system stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DoozyUI;
using System.Collections;

public class RewardPopupUI : MonoBehaviour {
    [SerializeField]
    private Text rewardLabel;

    [SerializeField]
    private Text rewardButtonText;

    [SerializeField]
    private Text doubleRewardButtonText;

    [SerializeField]
    private ParticleSystem coinsParticles;

    [SerializeField]
    public Transform Target;

    /// <summary>
    /// Shared read buffer for GetParticles, sized to the 50 coins emitted per collect.
    /// </summary>
    private static ParticleSystem.Particle[] particles = new ParticleSystem.Particle[50];

    [SerializeField]
    public float particleSpeed;

    [SerializeField]
    private GameObject title;

    [SerializeField]
    private GameObject titleLate;

    [SerializeField]
    private ParticleSystem confettisParticles;
    [SerializeField]
    private UIButton doubleButton;

    [SerializeField]
    private Text distance;

    private int reward;
    private GameData gameData;
    private bool doubleClaimed;
    public event Action<bool> OnRewardCollected;

    void Awake() {
        // An empty handler lets the event be invoked without a null check.
        OnRewardCollected = (a) => { };
        gameData = GameData.Instance;
    }

    void Start() {
        
    }

    public void ShowReward(int reward, int dist) {
        UIManager.ShowUiElement("GameOverPopup", "MainScreen");
        this.reward = reward;
        rewardLabel.text = reward.ToString();
        rewardButtonText.text = reward.ToString();
        doubleRewardButtonText.text = (reward * 2).ToString();
        IDisposable timer = null;
        if (GameController.Instance.player.gearBox.CurrentState == GearBox.State.Destroy)
        {
            title.SetActive(false);
            titleLate.SetActive(true);
        }
        else
        {
            title.SetActive(true);
            titleLate.SetActive(false);
            // Confetti restarts 1.5 seconds after opening; the subscription disposes itself from
            // its own callback, which works because timer is assigned before the delay can elapse.
            timer = Observable.Timer(TimeSpan.FromSeconds(1.5)).Subscribe(t => {
                confettisParticles.Stop();
                confettisParticles.Play();
                timer.Dispose();
            });
        }
        distance.text = dist.ToString();
        doubleButton.Interactable = BaiduAdManager.Instance.IsRewardVideoAvailable();
        // Reset each time the popup opens so an earlier double claim does not carry over.
        doubleClaimed = false;
    }

    public void Collect() {
        doubleClaimed = false;
        gameData.AddCoins(reward);
        PlayCollectAndClose();
    }

    public void CollectDouble() {
        BaiduAdManager.Instance.ShowRewardedVideo(a => {
            if(a) {
                doubleClaimed = true;
                Analytic.ClaimDoubleReward();
                gameData.AddCoins(reward * 2);
            } else {
                gameData.AddCoins(reward);
            }
            PlayCollectAndClose();
        });
    }

    void PlayCollectAndClose() {
        Observable.FromCoroutine(PlayEffectAndClose).Subscribe();
    }

    IEnumerator PlayEffectAndClose() {
        coinsParticles.Emit(50);
        UIManager.HideUiElement("GameOverPopup", "MainScreen");

        // Each frame every coin moves a fraction of its remaining distance toward Target;
        // particleSpeed 5 at 60 fps covers about 8% per frame, and coins within 0.1 units are left
        // in place.
        while(coinsParticles.isPlaying) {
            int count = coinsParticles.GetParticles(particles);
            for(int i = 0; i < count; i++) {
                var particle = particles[i];
                var dist = Vector3.Distance(Target.position, particle.position);
                if(dist > 0.1f) {
                    particle.position = Vector3.Lerp(particle.position, Target.position, Time.deltaTime * particleSpeed);
                    particles[i] = particle;
                }
            }
            coinsParticles.SetParticles(particles, count);
            yield return null;
        }
        // Raised only after the particle system has stopped playing.
        OnRewardCollected(doubleClaimed);
    }
}
