/*
 * Stores players, therapists and per-match results in Unity's PlayerPrefs, under string keys built
 * by joining a prefix with an index, a user name, a phase name and a difficulty, and writes a
 * readable per-user match report to a text file. Players and therapists are kept as numbered keys
 * plus a ".length" counter, so the list readers return entries 0 to length-1 in save order.
 * SaveUserGameData records one match, builds the metrics body and regenerates the report.
 * SendMetricas then serializes that body and POSTs it, so it must run after SaveUserGameData, on
 * the instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Net;

public class SavePref : MonoBehaviour
{
    /// <summary>
    /// Set by SaveUser to the index of the player it just added.
    /// </summary>
    public static int selectedUser;
    public static SavePref instance;
    /// <summary>
    /// Copied into the metrics body as jogoId on every SaveUserGameData call.
    /// </summary>
    public static int selectedLevel;
    public static string habilidadeTrabalhada = "CLASSIFICAR_OBJETOS";

    /// <summary>
    /// Metrics for the last saved match: written by SaveUserGameData, read by SendMetricas, and
    /// null until the first save.
    /// </summary>
    private GameData requestBody;
    [SerializeField] private string apiUrl = "https://metrics.example/api/v1/metricas/save";

    /// <summary>
    /// The static methods that use instance need a SavePref in the scene whose Awake has already
    /// run.
    /// </summary>
    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Appends a player at index Players.length, which reads 0 when the key is missing, so the
    /// first player is stored as "User0". For example, with length 2 every field gets the suffix 2,
    /// and length becomes 3.
    /// </summary>
    public static void SaveUser(string userName, string parent1Name, string parent2Name, int selectedTherapist, int bStudies, string scholarSeries, int age, string city) {
        int playerLastIndex = PlayerPrefs.GetInt("Players.length");
        selectedUser = playerLastIndex;
        PlayerPrefs.SetString("User" + playerLastIndex, userName);
        PlayerPrefs.SetString("Players.Parent1"+playerLastIndex, parent1Name);
        PlayerPrefs.SetString("Players.Parent2"+playerLastIndex, parent2Name);
        PlayerPrefs.SetInt("Players.Therapist"+playerLastIndex, selectedTherapist);
        PlayerPrefs.SetInt("Players.bStudies"+playerLastIndex, bStudies);
        PlayerPrefs.SetString("Players.ScholarSeries"+playerLastIndex, scholarSeries);
        PlayerPrefs.SetInt("Players.Age"+playerLastIndex, age);
        PlayerPrefs.SetString("Players.City"+playerLastIndex, city);
        PlayerPrefs.SetInt("Players.length", ++playerLastIndex);
        // Seeding with -1 means any score of 0 or more beats it in SaveUserMouseGameScore; this
        // key uses the user name, not the index.
        PlayerPrefs.SetInt("Players.MouseGameScore" + userName, -1);
    }

    public static void SaveTherapist(string name, string speciality, string email) {
        // The HasKey check gives the same 0 that GetInt returns for a missing key.
        int therapistLastIndex = PlayerPrefs.HasKey("Therapists.length") ? PlayerPrefs.GetInt("Therapists.length") : 0;
        PlayerPrefs.SetString("Therapist" + therapistLastIndex, name);
        // Speciality and email are keyed by therapist name, while the name itself is keyed by
        // index.
        PlayerPrefs.SetString("Therapists.speciality" + name, speciality);
        PlayerPrefs.SetString("Therapists.email" + name, email);
        PlayerPrefs.SetInt("Therapists.length", ++therapistLastIndex);

    }

    /// <summary>
    /// Returns names in index order; the array is empty when no player was saved.
    /// </summary>
    public static string[] GetUser() {
        int playerLastIndex = PlayerPrefs.GetInt("Players.length");
        string[] allUsers = new string[playerLastIndex];
        for (int i = 0; i < playerLastIndex; i++) {
            allUsers[i] = PlayerPrefs.GetString("User" + i);
        }
        return allUsers;
    }

    public static string[] GetTherapists() {
        int therapistLastIndex = PlayerPrefs.GetInt("Therapists.length");
        string[] allTherapists = new string[therapistLastIndex];
        for (int i = 0; i < therapistLastIndex; i++) {
            allTherapists[i] = PlayerPrefs.GetString("Therapist" + i);
        }
        return allTherapists;
    }

    /// <summary>
    /// Reads -1 for a player added by SaveUser who has no score yet, and 0 when the key was never
    /// written.
    /// </summary>
    public static int GetUserMouseGameScore(string userName) {
        return PlayerPrefs.GetInt("Players.MouseGameScore" + userName);
    }

    /// <summary>
    /// Keeps only the best score: with 7 stored, a score of 5 or 7 leaves 7, while 9 replaces it.
    /// </summary>
    public static void SaveUserMouseGameScore(string userName, int score) {
        if (PlayerPrefs.GetInt("Players.MouseGameScore" + userName) < score) {
            PlayerPrefs.SetInt("Players.MouseGameScore" + userName, score);
        }
    }

    public static int GetUserCoinsAmount(string userName) {
        return PlayerPrefs.GetInt("Players.CoinsAmount." + userName);
    }

    /// <summary>
    /// Reads the plain ".Level&lt;difficulty&gt;" key that SetInitialUserData writes, and 0 when it
    /// is missing.
    /// </summary>
    public static int GetPhaseProgress(string userName, string phase, int difficulty) {
        return PlayerPrefs.GetInt("Players.PhaseProgress." + userName + "." + phase + ".Level" + difficulty);
    }

    /// <summary>
    /// Zeroes match counts, coins, progress and worst times for the three phases at difficulties 1
    /// to 3. Because the worst time starts at 0, the first match with any positive time becomes the
    /// worst.
    /// </summary>
    public static void SetInitialUserData(string userName) {
        PlayerPrefs.SetInt("Players.BootsAndShovels.Qty." + userName, 0);
        PlayerPrefs.SetInt("Players.Flowers.Qty." + userName, 0);
        PlayerPrefs.SetInt("Players.Animals.Qty." + userName, 0);

        PlayerPrefs.SetInt("Players.CoinsAmount." + userName, 0);

        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".BootsAndShovels.Level1", 0);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".BootsAndShovels.Level2", 0);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".BootsAndShovels.Level3", 0);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".Flowers.Level1", 0);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".Flowers.Level2", 0);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".Flowers.Level3", 0);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".Animals.Level1", 0);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".Animals.Level2", 0);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + ".Animals.Level3", 0);

        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".BootsAndShovels.D1", 0f);
        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".BootsAndShovels.D2", 0f);
        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".BootsAndShovels.D3", 0f);
        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".Flowers.D1", 0f);
        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".Flowers.D2", 0f);
        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".Flowers.D3", 0f);
        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".Animals.D1", 0f);
        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".Animals.D2", 0f);
        PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + ".Animals.D3", 0f);
    }

    /// <summary>
    /// Raises the per-phase match counter and uses the new count n as the match number, so all keys
    /// for this match end in n. With 2 earlier matches in the phase, this one writes ".Partida3"
    /// and ".3" keys.
    /// </summary>
    public static void SaveUserGameData(string userName, string phase, int difficulty, int qtdCorrectAnswers, int qtdWrongAnswers, int progress, int coinsAmount, float totalTime) {

        int qtdMatches = PlayerPrefs.GetInt("Players." + phase + ".Qty." + userName);
        qtdMatches++;
        PlayerPrefs.SetInt("Players." + phase + ".Qty." + userName, qtdMatches);
        // Stores the phase under a key that contains the phase, so GetUserGameData can find it
        // again from the user and the selected game alone.
        PlayerPrefs.SetString("Players.Phase." + userName + "." + phase + ".Partida." + qtdMatches, phase);
        // Coins are overwritten with the passed total, not added to the stored value.
        PlayerPrefs.SetInt("Players.CoinsAmount." + userName, coinsAmount);
        PlayerPrefs.SetInt("Players.PhaseProgress." + userName + "." + phase + ".Level" + difficulty + ".Partida" + qtdMatches, progress);
        PlayerPrefs.SetInt("Players.CorrectAnswers." + userName + "." + phase + ".Level" + difficulty + ".Partida" + qtdMatches, qtdCorrectAnswers);
        PlayerPrefs.SetInt("Players.WrongAnswers." + userName + "." + phase + ".Level" + difficulty + ".Partida" + qtdMatches, qtdWrongAnswers);
        // Difficulty is kept per match so the report can rebuild the ".Level" and ".D" parts of
        // the other keys.
        PlayerPrefs.SetInt("Players." + phase + "Level." + userName + "." + qtdMatches, difficulty);

        // Worst time is the maximum seen; a missing key reads 0, so any positive time is stored.
        if (totalTime > PlayerPrefs.GetFloat("Players.WorstTimeOnPhase." + userName + "." + phase + ".D" + difficulty)) {
            PlayerPrefs.SetFloat("Players.WorstTimeOnPhase." + userName + "." + phase + ".D" + difficulty, totalTime);
        }

        PlayerPrefs.SetFloat("Players.TimeOnPhase." + userName + "." + phase + ".D" + difficulty + ".Partida" + qtdMatches, totalTime);


        // Body for the next SendMetricas call. tempoSessao truncates the time, so 42.9 seconds
        // becomes 42. numeroFase and dificuldadeFase both take difficulty.
        instance.requestBody = new GameData
        {
            criancaUUID = "00000000-0000-0000-0000-000000000000",
            especialistaId = "SPECIALIST_ID",
            jogoId = selectedLevel,
            numeroFase = difficulty,
            dificuldadeFase = difficulty,
            numeroAcertos = qtdCorrectAnswers,
            numeroErros = qtdWrongAnswers,
            tempoSessao = (int) totalTime,
            habilidadeTrabalhada = habilidadeTrabalhada,
            plataforma = "MOBILE",
            condicoesAdequadas = "AMBIENTE_TESTE_ESTRESSOR"
        };

        // Rebuilds the report and rewrites its file; the returned text is not used here.
        GetUserGameData(userName);
    }

    /// <summary>
    /// Reads the match count under GameController.selectedGame, so it only finds what
    /// SaveUserGameData wrote when the phase passed there equals that game. It walks matches 1 to n
    /// and appends one text block each. With no matches the report is empty, and the file is still
    /// written.
    /// </summary>
    public static string GetUserGameData(string userName) {
        int qtdUserMatches = PlayerPrefs.GetInt("Players." + GameController.selectedGame + ".Qty." + userName);
        string userReport = "";
        for (int i = 1; i <= qtdUserMatches; i++) {
            userReport += "PARTIDA [" + i + "]";
            string phase = PlayerPrefs.GetString("Players.Phase." + userName + "." + GameController.selectedGame + ".Partida." + i);
            // The phase read just before is needed to form this key, and the level read here then
            // forms the ".Level" and ".D" keys below.
            int level = PlayerPrefs.GetInt("Players." + phase + "Level." + userName + "." + i);
            int correctAnswers = PlayerPrefs.GetInt("Players.CorrectAnswers." + userName + "." + phase + ".Level" + level + ".Partida" + i);
            int wrongAnswers = PlayerPrefs.GetInt("Players.WrongAnswers." + userName + "." + phase + ".Level" + level + ".Partida" + i);

            userReport = userReport + "\n  Usuário: " + userName;
            userReport = userReport + "\n  Fase: " + phase;
            userReport = userReport + "\n  Nível: " + level;
            userReport = userReport + "\n  Porcentagem concluída na atividade: " + PlayerPrefs.GetInt("Players.PhaseProgress." + userName + "." + phase + ".Level" + level + ".Partida" + i).ToString() + "%";
            userReport = userReport + "\n  Quantidade total de acertos: " + correctAnswers;
            userReport = userReport + "\n  Quantidade total de erros: " + wrongAnswers;
            userReport = userReport + "\n  Tempo para terminar a atividade: " + PlayerPrefs.GetFloat("Players.TimeOnPhase." + userName + "." + phase + ".D" + level + ".Partida" + i).ToString();
            // Worst time is stored per phase and difficulty, so every match at the same level
            // shows the same value.
            userReport = userReport + "\n  Maior tempo gasto para terminar a atividade: " + PlayerPrefs.GetFloat("Players.WorstTimeOnPhase." + userName + "." + phase + ".D" + level).ToString();
            userReport = userReport + "\n\n";
        }
        WriteReportsFile(userReport, userName);

        return userReport;
    }

    /// <summary>
    /// The file sits in persistentDataPath and is named by user name, selected game and "Log.txt".
    /// StreamWriter replaces any existing file, so the file holds only the latest report.
    /// </summary>
    public static void WriteReportsFile(string report, string userName) {
        StreamWriter stream;
        using (stream = new StreamWriter(System.IO.Path.Combine(Application.persistentDataPath, userName + GameController.selectedGame + "Log.txt"))) {
            stream.WriteLine(report);
            stream.Close();
        }
    }

    /// <summary>
    /// Writes 1 as a done flag. Game name and level are joined with no separator: for level 2 the
    /// key is "Players.&lt;game&gt;2.&lt;user&gt;".
    /// </summary>
    public static void SetGameConcluded(string userName, int level) {
        PlayerPrefs.SetInt("Players." + GameController.selectedGame + level + "." + userName, 1);
    }

    /// <summary>
    /// Adds the 0/1 flags of levels 1 to levelQty and divides. Two of three levels done gives about
    /// 0.667, a fraction and not a percent. When levelQty is 0, the double division 0/0 gives NaN.
    /// </summary>
    public static double GetPercOfConcludedLevels(string userName, int levelQty, string gameName) {
        int k = 0;
        for (int ind = 1; ind <= levelQty; ind++) {
            k = k + PlayerPrefs.GetInt("Players." + gameName + ind + "." + userName);
        }
        return ((double) k / levelQty);
    }

    /// <summary>
    /// Serializes requestBody with JsonUtility and POSTs it. GetRequestStream and GetResponse are
    /// synchronous calls, so the whole exchange happens before the single yield, and any exception
    /// they throw leaves the coroutine.
    /// </summary>
    public static IEnumerator SendMetricas() {
        string jsonPayload = JsonUtility.ToJson(instance.requestBody);
        Debug.Log(jsonPayload);
        WebRequest request = WebRequest.Create(instance.apiUrl);
        request.Method = "POST";
        request.ContentType = "application/json";
        // Disposing the writer closes the request stream, which has to happen before GetResponse
        // sends the request.
        using (var streamWriter = new StreamWriter(request.GetRequestStream())) {
            streamWriter.Write(jsonPayload);
        }
        using (WebResponse response = request.GetResponse()) {
            using (Stream dataStream = response.GetResponseStream()) {
                string responseStr = new StreamReader(dataStream, System.Text.Encoding.UTF8).ReadToEnd();
                Debug.Log("Resposta do servidor: " + responseStr);
            }
        }

        // Makes this an iterator so StartCoroutine accepts it; all the work runs on the first
        // step.
        yield return null;
    }
}
