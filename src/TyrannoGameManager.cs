using UnityEngine;

/// <summary>
/// The state of the dinosaur game that its pieces read through current: whether a round is
/// playing (meteors and input run only then), which hand steers, and the meteor timings.
/// </summary>
public class TyrannoGameManager : MonoBehaviour {

    public static TyrannoGameManager current;

    public bool isPlaying = false;
    /// <summary>
    /// Swaps the screen halves: a left-handed player steers on the left and jumps on the right.
    /// </summary>
    public bool isPlayerLeftHanded = false;

    /// <summary>
    /// Each meteor falls at 1 plus a random value between these.
    /// </summary>
    public float animSpeedModifierMin = 0f;
    public float animSpeedModifierMax = 0.5f;

    /// <summary>
    /// Seconds after landing before a fallen meteorite's cinder fades, and before the piece
    /// crumbles and stops blocking.
    /// </summary>
    public float meteoriteCoolsAfter = 3f;
    public float meteoriteDiesAfter = 6f;

    /// <summary>
    /// Shows the dead menu when set.
    /// </summary>
    public TyrannoEventGUIController eventGUIController;

    /// <summary>
    /// Set in Awake so the character and the meteors can read current from their Start.
    /// </summary>
    void Awake() {
        current = this;
    }

    /// <summary>
    /// Stops the round when a meteor hits the dinosaur: meteors freeze, cooling stops and input is
    /// ignored, and the dead menu is shown.
    /// </summary>
    public void PauseGameWhenPlayerDead() {
        isPlaying = false;
        if (eventGUIController != null)
            eventGUIController.DoEventGUIShow(true);
    }
}
