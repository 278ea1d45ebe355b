/*
 * Shows the end-of-game panel. On start it caches its Animator and two audio sources, then waits
 * out the end-game clip before it highlights the continue button and plays the back-to-menu audio.
 * BackToMainMenu flags the return, sets SavePref.habilidadeTrabalhada and loads MenuScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGamePanel : MonoBehaviour
{
	private Animator anim;
    private AudioSource audio;
    private AudioSource audioEndGame;

    // Start is called before the first frame update
    void Start()
    {
        anim = this.gameObject.GetComponent<Animator>();
        audio = transform.Find("AudioBackToMenu")?.gameObject.GetComponent<AudioSource>();
        audioEndGame = this.GetComponent<AudioSource>();
        StartCoroutine(highlightContinueButton());
    }

    private IEnumerator highlightContinueButton(){
        // The wait lasts the clip's full length, so the highlight comes only after the end-game
        // audio has finished.
        yield return new WaitForSeconds(audioEndGame.clip.length);
        anim.SetBool("highlight", true);
        audio.Play();
    }

    public void BackToMainMenu()
    {
        // continuar de onde parou
        GameController.clickBackMenu = true;
        SavePref.habilidadeTrabalhada = "CLASSIFICAR_OBJETOS";
        SceneManager.LoadScene("MenuScene");
    }
}
