/*
 * Runs one level of the mouse-catching game: Start reads the selected level to set the gap between
 * spawns, or switches to test mode for level 4, and records spawnMax as the maximum score. Each
 * frame, Update calls either Spawn, which shows one enemy at a time, or SpawnTest, which shows a
 * target and a distractor and plays the target's command audio. Both count spawnMax down and call
 * finishLevel when it reaches zero, which saves the result and hands the end of the level to
 * GameController. No spawn happens while GameController's tapControl, tutorial or isPaused flag is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MouseSpawner : MonoBehaviour
{
    [SerializeField] private float nextSpawnTime;
    [SerializeField] private float spawnTimeGap;
    [SerializeField] private float pauseTime;
    /// <summary>
    /// Spawns left to show; Start copies its inspector value into ScoreManager.maxScore.
    /// </summary>
    [SerializeField] private int spawnMax;
    [SerializeField] private GameObject[] enemies;
    [SerializeField] private GameObject tutorialEnemy;
    [SerializeField] private GameObject TuturialTestEnemy1;
    [SerializeField] private GameObject TuturialTestEnemy2;
    /// <summary>
    /// index is the current or target enemy in enemies; indexDistractor is the second enemy shown
    /// in test mode.
    /// </summary>
    private int index;
    private int indexDistractor;
    private float secondsToClick;
    private float lastSpawnTime;
    private GameController gameController;
    private UIController uiController;
    private SoundController soundController;
    /// <summary>
    /// This flag is static, and Start sets it only for levels 1 to 4, so any other level keeps the
    /// previous value.
    /// </summary>
    public static bool spawnTest;
    public static string targetTag;

    // Start is called before the first frame update
    private void Start()
    {
        gameController = FindObjectOfType<GameController>();
        uiController = FindObjectOfType<UIController>();
        soundController = FindObjectOfType<SoundController>();

        // Starting from the current time lets the first spawn happen on the first frame the gates
        // in Spawn or SpawnTest are open.
        nextSpawnTime = Time.time;

        // Starta o tempo de um nivel
        Timer.startTimer();
        StartCoroutine(PlayTutorialAnimation());

        //Nivel 1
        if (GameController.selectedLevel == 1)
        {
            spawnTest = false;
            spawnTimeGap = 10;
        }
        //Nivel 2
        if (GameController.selectedLevel == 2)
        {
            spawnTest = false;
            spawnTimeGap = 3;
        }
        //Nivel 3
        if (GameController.selectedLevel == 3)
        {
            spawnTest = false;
            spawnTimeGap = 1.6f;
        }
        //Nivel 4
        if (GameController.selectedLevel == 4)
        {
            //Espera Tutorial para o nivel 4
            StartCoroutine(ShowTestTutorialEnemy());
            soundController.PlayTutorialTestB1Audio();
            // With this gap a later test round never starts by itself; it waits until
            // resetNextSpawnTime sets nextSpawnTime to 0.
            spawnTimeGap = int.MaxValue;
            spawnTest = true;
        }
        else
        {
            soundController.PlayTutorialB1Audio();
        }
        // This is recorded before any spawn decrements spawnMax, so finishLevel's percentage uses
        // the full count.
        ScoreManager.maxScore = spawnMax;
    }

    // Update is called once per frame
    void Update()
    {
        if (spawnTest)
        {
            SpawnTest();
            return;
        }
        Spawn();
    }

    /// <summary>
    /// Spawner para os testes dos níveis
    /// </summary>
    private void SpawnTest()
    {
        uiController.ShowSpeetchCanva();
        if ((Time.time > nextSpawnTime) && !gameController.tapControl && !gameController.tutorial && !gameController.isPaused)
        {
            enemies[indexDistractor].gameObject.SetActive(false);
            enemies[index].gameObject.SetActive(false);
            if (spawnMax == 0)
            {
                finishLevel();
                return;
            }
            if (spawnMax > 0)
            {
                // SpawnerTest sets tapControl before its first wait, so no further round starts
                // during its two seconds.
                StartCoroutine(SpawnerTest());
                lastSpawnTime = Time.time;
                nextSpawnTime = Time.time + spawnTimeGap;
                spawnMax--;
            }
        }
    }
    public IEnumerator SpawnerTest()
    {
        gameController.tapControl = true;
        enemies[index].GetComponent<Enemy>().StopCommandAudio();
        enemies[indexDistractor].gameObject.SetActive(false);
        enemies[index].gameObject.SetActive(false);

        // RandomExcept keeps the new target different from the previous one, and the distractor
        // below different from the new target.
        index = RandomExcept(0, enemies.Length, index);
        enemies[index].gameObject.SetActive(true);
        enemies[index].GetComponent<Enemy>().PlayCommandAudio();
        targetTag = enemies[index].gameObject.tag;
        var mouse1 = enemies[index].gameObject.transform.Find("Mouse");
        // The "Mouse" children stay hidden for two seconds while the command audio plays, then
        // reappear when tapControl is released.
        mouse1.gameObject.SetActive(false);

        indexDistractor = RandomExcept(0, enemies.Length, index);
        enemies[indexDistractor].gameObject.SetActive(true);
        var mouse2 = enemies[indexDistractor].gameObject.transform.Find("Mouse");
        mouse2.gameObject.SetActive(false);

        yield return new WaitForSeconds(2);
        gameController.tapControl = false;
        mouse1.gameObject.SetActive(true);
        mouse2.gameObject.SetActive(true);
    }


    /// <summary>
    /// Spawner normal dos jogos, termina quando spawnMax === 0, o termino do jogo
    /// pode ser feito de uma afora alterando o spawnTimeGap
    /// </summary>
    void Spawn()
    {
        if ((Time.time > nextSpawnTime) && !gameController.tapControl && !gameController.tutorial && !gameController.isPaused)
        {
            if (spawnMax == 0)
            {
                finishLevel();
                return;
            }
            if (spawnMax > 0)
            {
                // The previous enemy is hidden before another is picked, so only one is visible at
                // a time.
                enemies[index].gameObject.SetActive(false);
                index = RandomExcept(0, enemies.Length, index);
                enemies[index].gameObject.SetActive(true);
                lastSpawnTime = Time.time;
                nextSpawnTime = Time.time + spawnTimeGap;
                spawnMax--;
            }
        }
    }

    public void finishLevel()
    {
        enemies[index].gameObject.SetActive(false);
        // Dropping spawnMax to -1 stops Spawn and SpawnTest from calling finishLevel again, since
        // they act only on 0 or above.
        spawnMax--;
        Timer.stopTimer();
        //Salva no Pref e atualiza métricas
        //Regra de três (Pontuação)
        SavePref.SaveUserGameData(GameController.selectedUser, GameController.selectedGame, GameController.selectedLevel,
            ScoreManager.score, ScoreManager.erros, (int)(100f * ScoreManager.score / ScoreManager.maxScore), ScoreManager.amountCoins, Timer.gameTime);
        // The saved score is 100 times score over maxScore, truncated: 7 caught out of 10 spawns
        // saves 70.
        StartCoroutine(SavePref.SendMetricas());
        Timer.resetTimer();
        SavePref.SetGameConcluded(GameController.selectedUser, GameController.selectedLevel);
        gameController.finishLevel();
        GameController.mouseCatchLearnConcluded = true;
    }

    //Para o jogo irar para o proximo nivel
    public void resetNextSpawnTime()
    {
        // Zero is behind Time.time, so the next Update passes the time check; in level 4 this is
        // how each later test round begins.
        nextSpawnTime = 0;
    }

    //Caso o usuario aperte a caixa errada do test
    public IEnumerator ShowCorrectAnswer()
    {
        Enemy enemyDistractor = enemies[indexDistractor].gameObject.GetComponent<Enemy>();
        enemyDistractor.PlayWrongAnswerAudio();
        // Polls every 0.1 seconds until the distractor's wrong-answer sound ends, then has the
        // target enemy run its Catch coroutine.
        while (enemyDistractor.wrongAnswer.isPlaying)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Enemy enemy = enemies[index].gameObject.GetComponent<Enemy>();
        StartCoroutine(enemy.Catch(true, false));
    }

    public IEnumerator ShowTestTutorialEnemy()
    {
        //Faz a voz ativar antes
        soundController.PlayTutorialTestB1Audio();
        tutorialEnemy.gameObject.SetActive(false);
        // The two test enemies appear six seconds after the tutorial enemy is hidden.
        yield return new WaitForSeconds(6);
        TuturialTestEnemy1.gameObject.SetActive(true);
        TuturialTestEnemy2.gameObject.SetActive(true);
    }

    public IEnumerator PlayTutorialAnimation()
    {
        yield return new WaitForSeconds(5.5f);
        tutorialEnemy.GetComponent<Enemy>().PlayAnimation();
    }

    public void hideTutorialMouse()
    {
        TuturialTestEnemy2.gameObject.SetActive(false);
    }

    public void addSecondsToClick()
    {
        // Adds the time since the last spawn: a spawn at 12.0 and a call at 14.5 add 2.5 seconds.
        secondsToClick += Time.time - lastSpawnTime;
    }

    /// <summary>
    /// With min 0, as every call here passes, a roll equal to except steps one past it and wraps:
    /// with max 4 and except 3, a roll of 3 becomes 0, and with except 2, a roll of 2 becomes 3.
    /// </summary>
    public int RandomExcept(int min, int max, int except)
    {
        int result = Random.Range(min, max);
           
        if (result == except)
        {
            result = (++result) % max;
        }

        return result;
    }
}
