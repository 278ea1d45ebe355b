/*
 * Keeps the current level's score, error count and coin total in static fields that other scripts
 * update. Awake clears score and errors on each scene load, coins carry over, and every score
 * change refreshes the HUD.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static int score;
    public static int amountCoins = 0;
    public static int erros;

    public static float maxScore = 100f;

    public static ScoreManager instance;

    private void Awake() {
        instance = this;
        score = 0;
        erros = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        HUDController.updateCoinDisplay(amountCoins);
    }

    public static void updateScore(int delta, int deltaCoins) {
        score = score + delta;
        amountCoins = amountCoins + deltaCoins;
        HUDController.updateCoinDisplay(deltaCoins);
        // Progress is a fraction: with maxScore 9, a score of 3 gives about 0.33.
        HUDController.updateProgressBar(score / maxScore);
    }
    
    public static void registerError() {
        erros = erros + 1;
    }
}
