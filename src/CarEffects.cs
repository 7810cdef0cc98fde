/*
 * Holds the car's upgrade particle system and plays it when asked.
 */
using UnityEngine;

public class CarEffects : MonoBehaviour {
    [SerializeField] private ParticleSystem upgradeParticles;

    public void PlayUpgradeEffect() {
        upgradeParticles.Play();
    }
}
