using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HUDController : MonoBehaviour
{
	public static HUDController instance;

	// UI References
	public L1ProgressBar progressBar;

	public TextMeshProUGUI coinUIText;
	public GameObject endPanel;
	public TextMeshProUGUI textLevel;
    public TextMeshProUGUI endPanelCoinText;

	// Itens que tem de sumir quando acabar o jogo
	public GameObject[] objectsToHide;

	// Pause Menu
    public GameObject pauseMenuPanel;
    public static bool bIsPaused;

	// Internal variables
	private int newCoinAmount;
	private float newBarPercent;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Counts the coin text up by 1 and the bar up by 0.01 each physics step, animating toward the
	/// targets instead of jumping.
	/// </summary>
	void FixedUpdate()
	{
		if(instance.coinUIText)
		{
			// Check if value is beyond new value

			int coin;
			// If the text isn't an integer, the counter stops animating.
			bool bIsNumber = int.TryParse(instance.coinUIText.text, out coin);

			if(bIsNumber && coin < instance.newCoinAmount)
			{
				coin += 1;
				instance.coinUIText.text = coin.ToString();
			}
		}

		if(instance.progressBar)
		{
			// Check if bar is beyond new value
			if(instance.progressBar.slider.value < instance.newBarPercent)
			{
				// 100 steps cover a full bar; with the default 0.02 s step that is about 2
				// seconds.
				instance.progressBar.slider.value += .01f;
			}
		}
	}

	public static void updateCoinDisplay(int delta)
	{
		// Accumulates a target; the visible text catches up in FixedUpdate.
		instance.newCoinAmount += delta;
	}

	public static void updateProgressBar(float newPercent)
	{
		instance.newBarPercent = newPercent;
	}

	public static void endLevel(int difficulty)
	{
		// Esconder coisas da UI
		foreach(GameObject obj in instance.objectsToHide)
		{
			obj.SetActive(false);
		}

		instance.progressBar.gameObject.SetActive(false);
		instance.coinUIText.gameObject.SetActive(false);
		// Also hides the coin's parent, the container around the counter.
		instance.coinUIText.gameObject.transform.parent.gameObject.SetActive(false);

		// Mostrar o endpanel
		instance.endPanel.SetActive(true);
        instance.textLevel.text = difficulty.ToString();
        // Shows the counter's target, which the text may not have reached yet mid-animation.
        instance.endPanelCoinText.text = instance.newCoinAmount.ToString();
	}

	public void pauseGame()
    {
        pauseMenuPanel.SetActive(true);

        foreach(GameObject obj in objectsToHide)
		{
			obj.SetActive(false);
		}

        // Timescale 0 freezes scaled time and FixedUpdate; Timer also checks bIsPaused.
        Time.timeScale = 0;
        bIsPaused = true;
    }

    public void resumeGame()
    {
        foreach(GameObject obj in objectsToHide)
		{
			obj.SetActive(true);
		}

        pauseMenuPanel.SetActive(false);
        Time.timeScale = 1;
        bIsPaused = false;
    }

    public void backToMainMenu()
    {
        // continuar de onde parou
        GameController.clickBackMenu = true;

        // encerrar jogo
        Time.timeScale = 1;
        bIsPaused = false;
        Timer.stopTimer();
        Timer.resetTimer();

        SceneManager.LoadScene("MenuScene");
        
        // descarregar a cena
        SavePref.habilidadeTrabalhada = "CLASSIFICAR_OBJETOS";
        // Runs after LoadScene was requested, so the active scene is still this one.
        SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().name);
    }

    public void exitGame()
    {
        Application.Quit();
    }
}
