/*
 * Grants coins for time spent away from the game. Shortly after Start, RewardCheck compares the
 * current time with GameData's last activity time and, once the configured gap has passed,
 * computes a reward and shows the DailyReward panel. Collect pays the reward, CollectDouble pays
 * double after a successful rewarded video, and both close the panel with a coin particle effect.
 * The focus, pause and quit handlers store the last activity time that the next check measures
 * from.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DoozyUI;
using UniRx;

public class OfflineReward : MonoBehaviour 
{
    [SerializeField]
    private ParticleSystem coinsParticles;
    [SerializeField]
    public Transform Target;
    [SerializeField]
    public float particleSpeed;
    [SerializeField]
    public Text rewardText;
    [SerializeField]
    public Text rewardTextDouble;

    [SerializeField]
    private UIButton doubleRewardButton;

    /// <summary>
    /// Shared buffer sized to the 50 particles emitted per collect, so GetParticles returns at most
    /// 50.
    /// </summary>
    private static ParticleSystem.Particle[] particles = new ParticleSystem.Particle[50];
    private int reward = 0;

    void Awake()
    {
       
    }

    private void Start()
    {
        Observable.FromCoroutine(RewardCheck).Subscribe();
        StartCoroutine(CheckAvailableAds());
    }

    private void OnEnable()
    {
    }
    private IEnumerator CheckAvailableAds()
    {
        while (true)
        {
            doubleRewardButton.Interactable = BaiduAdManager.Instance.IsRewardVideoAvailable();
            // Polls ad availability once per real-time second, unaffected by timeScale, for the
            // life of the object.
            yield return new WaitForSecondsRealtime(1);
        }
    }

    private IEnumerator RewardCheck()
    {
        yield return new WaitForSeconds(0.1f);
        TimeSpan dif = DateTime.Now - GameData.Instance.LastDailyActivity;

        if (dif.TotalMinutes > GameSettings.Instance.MinutesBettwenDailyReward)
        {
            float koeff = GameData.Instance.GetCurrentOfflineKoeff();
            // Minutes are truncated before scaling and the product is rounded up: 125.7 minutes
            // with koeff 2 and RewardMultiply 1.5 gives 125 × 2 × 1.5 = 375 coins.
            SetReward(Mathf.CeilToInt((int)dif.TotalMinutes * koeff * GameSettings.Instance.RewardMultiply));
            UIManager.ShowUiElement("DailyReward", "MainScreen");
        }
    }

    private void SetReward(int r)
    {
        reward = r;

        rewardText.text = reward.ToString();
        rewardTextDouble.text = (reward * 2).ToString();
    }

    public void Collect()
    {
        GameData.Instance.AddCoins(reward);
        GameData.Instance.IsDailyUpdateNeeded(true);
        PlayCollectAndClose();
        
    }
    public void CollectDouble()
    {
        BaiduAdManager.Instance.ShowRewardedVideo((a) =>
        {
            if (a)
            {
                Analytic.ClaimDoubleReward();
                GameData.Instance.AddCoins(reward*2);
                GameData.Instance.IsDailyUpdateNeeded(true);
            }
            // The panel closes whether or not the video was watched, but coins are added only on a
            // successful view.
            PlayCollectAndClose();
        });
    }

    private void PlayCollectAndClose()
    {
        Observable.FromCoroutine(PlayEffectAndClose).Subscribe();
    }

    private IEnumerator PlayEffectAndClose()
    {
        coinsParticles.Emit(50);
        UIManager.HideUiElement("DailyReward", "MainScreen");

        while (coinsParticles.isPlaying)
        {
            int count = coinsParticles.GetParticles(particles);

            for (int i = 0; i < count; i++)
            {
                ParticleSystem.Particle p = particles[i];

                // Each frame, every live particle moves a fraction of its distance toward Target,
                // and particles within 0.1 units stay where they are. The loop ends when the
                // system stops playing.
                float distance = Vector3.Distance(Target.position, p.position);

                if (distance > 0.1f)
                {
                    p.position = Vector3.Lerp(p.position, Target.position, Time.deltaTime * particleSpeed);
                    particles[i] = p;
                }

            }
            coinsParticles.SetParticles(particles, count);

            yield return null;
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if(!hasFocus)
        {
            GameData.Instance.UpdateLastActivityTime();
        }
    }

    private void OnApplicationPause(bool isPaused)
    {
        if(isPaused)
        {
            GameData.Instance.UpdateLastActivityTime();
        }
    }

    private void OnApplicationQuit()
    {
        GameData.Instance.UpdateLastActivityTime();
    }
}
