using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the deliver-item level: a tutorial phase, then 4 random requests per difficulty, scored
/// and saved at the end.
/// </summary>
public class DeliverItemLevel : MonoBehaviour
{
	public static DeliverItemLevel instance; 

	/// <summary>
	/// Static so the value chosen before the scene loads survives into it; expected to be 1, 2 or
	/// 3, since any other value leaves maxIndex at 0.
	/// </summary>
	public static int difficulty = 3;
	public int tutorialMode = 1;
	public float delay = 1f;
	public int askedTag; // Index da tag do objeto atual

	public string[] tags; // Vetor das tags a serem espalhadas pela cena

	public GameObject objects; // O container que tem a cena toda

	public GameObject tutorialHands; // Objetos que indicam o drag and drop correto d eacordo com a dificuldade
	public GameObject[] appearOnlyAtLevel2;
	public GameObject[] appearOnlyAtLevel3;

	public Animator tutorialAnim; // Para exibir as setas indicando o jeito correto no tutorial

	public AudioSource introAudio;

	// In-game vars
	private int maxIndex; // Valor para limitar o índice ao vetor de tags de acordo com a dificuldade
	private int numberRequests; // O número de requisições que o jogador terá de acordo com a dificuldade
	bool bIsInTutorial = true; // Controle para saber se tutorial está rolando
	private int previousTag; // Índice da tag do objeto anterior
	private bool bIsTalking; // Controlar a emissão de áudios

	// Inicialização
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		if (tutorialMode == 1)
			askedTag = 0; // Começa pelo vegetable
		else
			askedTag = 1; // Começa já pelo metal

		// With difficulty 3 this gives 12 requests, and it is also the score maximum used for the
		// saved percentage.
		numberRequests = 4 * difficulty; // Faz 4 pedidos por dificuldade
		ScoreManager.maxScore = numberRequests;

		// Ajustar o número de requisições
		switch(difficulty)
		{
			case 1:
				// Exclusive upper bound for Random.Range: with 5 tags, difficulty 1 draws from
				// indices 1..2, difficulty 3 from 1..4.
				maxIndex = tags.Length - 2;
				hideLevel2Objects();
				hideLevel3Objects();
				break;
			case 2:
				maxIndex = tags.Length - 1;
				hideLevel3Objects();
				break;
			case 3:
				maxIndex = tags.Length;
				break;
		}

		Timer.startTimer();
		StartCoroutine(waitBeforeTutorial());
	}

	void Update()
	{
		// Step 0 tells the animator to show no hint, both while audio plays and after the tutorial
		// ends.
		int step = (bIsInTutorial && !bIsTalking) ? askedTag : 0;  // Index da tag que está sendo pedida

		if (tutorialMode == 1)
		{
			tutorialAnim.SetBool("bInTutorial", bIsInTutorial && !bIsTalking);
		}
		else
		{
			tutorialAnim.SetInteger("Step", step);
		}

		tutorialHands.SetActive(bIsInTutorial); // Controlar se as setas aparecem no tutorial ou não.
	}

	// Espera o áudio introdutório para habilitar o tutorial
	IEnumerator waitBeforeTutorial()
	{
		bIsTalking = true;
		// Waits the intro clip plus half a second so the hint arrows don't appear over the spoken
		// introduction.
		yield return new WaitForSeconds(this.introAudio.clip.length + .5f);
		bIsTalking = false;
	}

	// Finaliza o tutorial de forma alternativa ao ação e utilizando a referência ao áudio
	IEnumerator endTutorial()
	{
		yield return new WaitForSeconds(SoundController.PlayFinishTutorialAudio() + delay);
		
		askNextObject();
	}

	// "Toca" o áudio do passo atual do tutorial e espera o seu término + 1
	IEnumerator playTutorialStep(int step)
	{
		bIsTalking = true;
		// Audio index is offset by one from the tag index, matching askNextObject's askedTag - 1.
		yield return new WaitForSeconds(SoundController.playTutorialAudio(step - 1) + 1);
		bIsTalking = false;
	}

	// Metodo para o desenrolar de acertos para a criança
	public void checkObjectTag(GameObject objeto)
	{
		// Tag index 0 is only ever asked during the tutorial; askNextObject draws from 1 upward.
		if(objeto.tag == instance.tags[askedTag])
		{
			if(instance.bIsInTutorial) // Se tutorial não acabou
			{
				if(tutorialMode == 1)
				{
					// Tutorial alternativo
					Destroy(objeto);
					StartCoroutine(endTutorial());

					// Cleared right after starting endTutorial, so a second correct drop before
					// the audio ends is scored as a normal request.
					bIsInTutorial = false;
				}
				else
				{
					// Tutorial fodão
					if(askedTag < maxIndex - 1)
					{
						askedTag++;

						// Reactivates all items, including wrongly dropped ones that were
						// deactivated, then re-hides the ones above this difficulty.
						for(int i = 0, j = objects.transform.childCount; i < j; i++)
						{
							objects.transform.GetChild(i).gameObject.SetActive(true);
						}

						if(difficulty < 3)
						{
							hideLevel3Objects();

							if(difficulty < 2)
							{
								hideLevel2Objects();
							}
						}
						StartCoroutine(playTutorialStep(askedTag));
					}
					else
					{
						StartCoroutine(endTutorial());
						bIsInTutorial = false;
					}
				}
			}
			else // Se tutorial acabou
			{
				ScoreManager.updateScore(1, 5);
				// Decremented before the audio so the last correct drop ends the level immediately
				// instead of asking again.
				instance.numberRequests--; // Já retirar uma requisição preventivamente

				// Tocar áudio de correct answer
				// Startar coroutine para quegrênica de requisições depois do áudio
				if(instance.numberRequests <= 0)
				{
					askedTag = 0;
					
					StartCoroutine(endLevel());
				}
				else
				{
					StartCoroutine(instance.correctAnswer());
				}
			}
		}
		else
		{
			objeto.SetActive(false);

			ScoreManager.registerError();

			if(!instance.bIsInTutorial) // Se não está no tutorial
			{
				SoundController.playWrongAnswerAudio();
				// A wrong drop also uses up a request, so errors shorten the session and lower the
				// final percentage; the last one ends the level as the last right one does.
				instance.numberRequests--;
				if(instance.numberRequests == 0)
				{
					askedTag = 0;
					StartCoroutine(endLevel());
				}
			}
			else // Está no tutorial
			{
				SoundController.playWrongAnswerAudio();
			}
		}
	}

	// Coroutine que faz corrente de acertos, toca o áudio de correct
	// Espera e então pede próximo (retirando corrente de requisições)
	IEnumerator correctAnswer()
	{
		yield return new WaitForSeconds(SoundController.playCorrectAnswerAudio() + delay);

		askNextObject();
	}

	// Pedir o próximo objeto e evitar repetições
	void askNextObject()
	{
		previousTag = askedTag;

		// Loops until a different tag comes up; with only one drawable index (maxIndex 2) this
		// never exits when the previous tag is that index.
		while(askedTag == previousTag)
		{
			// Integer Range excludes maxIndex, so the result stays inside the tags allowed for the
			// difficulty.
			askedTag = Random.Range(1, maxIndex);
		}

		Debug.Log(tags[askedTag]);

		if(askWithAudio){
			SoundController.playAskObjectAudio(askedTag - 1);
		}

		for(int i = 0, j = objects.transform.childCount; i < j; i++)
		{
			objects.transform.GetChild(i).gameObject.SetActive(true);
		}

		if(difficulty < 3)
		{
			hideLevel3Objects();

			if(difficulty < 2)
			{
				hideLevel2Objects();
			}
		}
	}

	public bool askWithAudio = false; // Controlar se é pra tocar os áudios de instrução de objeto a cada novo objeto

	// Esconde os objetos do nível 2 que deveriam aparecer somente no nível 3
	void hideLevel2Objects()
	{
		foreach(GameObject obj in appearOnlyAtLevel2)
		{
			obj.SetActive(false);
		}
	}

	// Esconde os objetos do nível 3
	void hideLevel3Objects()
	{
		foreach(GameObject obj in appearOnlyAtLevel3)
		{
			obj.SetActive(false);
		}
	}

	// Passar a coroutine de endLevel
	IEnumerator endLevel()
	{
		Timer.stopTimer();
		// Percentage is score over maxScore times 100, truncated: 9 of 12 gives 75.
		SavePref.SaveUserGameData(GameController.selectedUser, GameController.selectedGame, difficulty, ScoreManager.score, ScoreManager.erros, (int)(100f * ScoreManager.score/ScoreManager.maxScore), ScoreManager.amountCoins, Timer.gameTime);
        StartCoroutine(SavePref.SendMetricas());
		// Reset after the save so the stored time is this session's.
		Timer.resetTimer();
        SavePref.SetGameConcluded(GameController.selectedUser, difficulty);

		// Waits for the correct-answer audio before showing the end panel.
		yield return new WaitForSeconds(SoundController.playCorrectAnswerAudio() + delay);

		HUDController.endLevel(difficulty);
	}
}
