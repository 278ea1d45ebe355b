/*
 * Holds AudioSource references assigned in the Inspector, grouped by screen and phase, and plays
 * them on request. Most play methods first call StopAllAudios, which stops only the sources listed
 * in allBlocoAAudios. The static methods go through the instance set in Awake. Several return the
 * clip length so callers can wait that long, and random picks store their index in audioSelected.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController instance;

    [Header("Menu")]
    [SerializeField]
    public AudioSource introAudio;
    
    [Header("Menu")]
    [SerializeField]
    public AudioSource intro2Audio;

    [Header("Cadastro")]
    public AudioSource[] audiosCadastroJogador;
    public AudioSource[] erroCadastroJogador;
    public AudioSource cadastroTerapeuta;
    public AudioSource erroCadastroTerapeuta;

    [Header("Selecao de jogador")]
    public AudioSource selecaoJogador;

    [Header("Fase Um - Bloco A")]
    public AudioSource coinsAudioSource;
    public AudioSource finishTutorialAudioSource;
    public AudioSource introAudioD1;
    public AudioSource introAudioD2;
    public AudioSource introAudioD3;
    public AudioSource answerCorrectionItem1, answerCorrectionItem2;
    public AudioSource[] itens1IguaisAudioSource;
    public AudioSource[] itens2IguaisAudioSource;
    public AudioSource item1DiffAudio1, item1DiffAudio2;
    public AudioSource item2DiffAudio1, item2DiffAudio2;
    public AudioSource[] tutorialAudios;
    public AudioSource[] allBlocoAAudios;
    public AudioSource finishLevel;
    public AudioSource continueButton;

    /// <summary>
    /// Index of the last randomly chosen clip, whichever array it came from.
    /// </summary>
    public static int audioSelected;
    
    [Header("Fase das ovelhas - Bloco A")]
    public AudioSource[] ovelhasIguais;
    public AudioSource ovelhasDiferentes;
    public AudioSource destaqueOvelhas;

    [Header("Fase Um - Bloco B")]
    [SerializeField]
    public AudioSource tutorialB1Audio;

    [Header("Fase Um - Bloco B")]
    [SerializeField]
    public AudioSource tutorialTestB1Audio;

    [Header("Fase Um - Bloco B")]
    [SerializeField]
    public AudioSource finishTutorialB1Audio;
    [Header("Fase das ferramentas - Bloco A")]
    public AudioSource[] askedObjectAudio;
    public AudioSource[] correctAnswerAudio;
    public AudioSource[] wrongAnswerAudio;

    void Awake() {
        instance = this;
    }

    public void PlayIntroAudio() {
        StopAllAudios();
        this.introAudio.Play();
    }

    public void PlayIntro2Audio() {
        StopAllAudios();
        this.intro2Audio.Play();
    }

    public void StopIntro2Audio() {
        this.intro2Audio.Stop();
    }

    /// <summary>
    /// Plays without StopAllAudios, so other sources keep playing.
    /// </summary>
    public void PlayTutorialB1Audio() {
        tutorialB1Audio.Play();
    }

    /// <summary>
    /// Stops both other B1 tutorial clips first so the finish clip does not overlap them.
    /// </summary>
    public void PlayFinishTutorialB1Audio() {
        tutorialB1Audio.Stop();
        tutorialTestB1Audio.Stop();
        finishTutorialB1Audio.Play();
    }

    public void PlayTutorialTestB1Audio() {
        tutorialTestB1Audio.Play();
    }

    public void PlaySoundCoins() {
        coinsAudioSource.Play();
    }

    /// <summary>
    /// Picks the intro by difficulty without stopping other sources; values other than 1 to 3 play
    /// nothing.
    /// </summary>
    public void PlayIntroAudio(int difficulty) {
        switch(difficulty) {
            case 1:
                this.introAudioD1.Play();
            break;
            case 2:
                this.introAudioD2.Play();
            break;
            case 3:
                this.introAudioD3.Play();
            break; 
        }
    }

    /// <summary>
    /// Chooses a clip but does not play it; the caller does. The outer switch is the expected
    /// object and the inner one is the clicked tag. A match picks a random praise clip and the
    /// other target picks the correction for the expected item. The Diff tags map crosswise:
    /// expected "Item1Target" with tag "Item2Diff" gives item2DiffAudio2. Unknown values return
    /// null.
    /// </summary>
    public static AudioSource SelectAudioAccordingToAnswer(string tag, string objetoEsperado) {
        instance.StopAllAudios();
        switch(objetoEsperado) {
            case "Item1Target":
                switch(tag) {
                    case "Item1Target":
                        int j = UnityEngine.Random.Range(0, instance.itens1IguaisAudioSource.Length);
                        audioSelected = j;
                        return instance.itens1IguaisAudioSource[j];
                    case "Item2Target":
                        return instance.answerCorrectionItem1;
                    case "Item1Diff":
                        return instance.item1DiffAudio1;
                    case "Item2Diff":
                        return instance.item2DiffAudio2;
                    default:
                        return null; 
                }
            case "Item2Target":
                switch(tag) {
                    case "Item2Target":
                        int k = UnityEngine.Random.Range(0, instance.itens2IguaisAudioSource.Length);
                        audioSelected = k;
                        return instance.itens2IguaisAudioSource[k];
                    case "Item1Target":
                        return instance.answerCorrectionItem2;
                    case "Item1Diff":
                        return instance.item1DiffAudio2;
                    case "Item2Diff":
                        return instance.item2DiffAudio1;
                    default:
                        return null;
                }
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the clip length so SheepLevel.endTutorial can wait until it ends, plus a margin.
    /// </summary>
    public static float PlayFinishTutorialAudio() {
        instance.StopAllAudios();
        instance.finishTutorialAudioSource.Play();
        return instance.finishTutorialAudioSource.clip.length;
    }

    /// <summary>
    /// Plays the correction only for the two target tags. Any other tag returns
    /// answerCorrectionItem2 without playing it.
    /// </summary>
    public AudioSource PlayAnswerCorrectionAudio(string tag) {
        StopAllAudios();
        if (tag == "Item1Target") {
            answerCorrectionItem1.Play();
            return answerCorrectionItem1;
        } else if (tag == "Item2Target") {
            answerCorrectionItem2.Play();
            return answerCorrectionItem2;
        } else {
            return answerCorrectionItem2;
        }
    }

    /// <summary>
    /// Any tag other than the two targets stops the listed sources and plays nothing.
    /// </summary>
    public void PlayObjetosIguaisAudio(string tag) {
        StopAllAudios();
        if (tag == "Item1Target") {
            int randPos = UnityEngine.Random.Range(0, this.itens1IguaisAudioSource.Length);
            audioSelected = randPos;
            this.itens1IguaisAudioSource[randPos].Play();
        }
        if (tag == "Item2Target") {
            int randPos = UnityEngine.Random.Range(0, this.itens2IguaisAudioSource.Length);
            audioSelected = randPos;
            this.itens2IguaisAudioSource[randPos].Play();
        }
    }

    /// <summary>
    /// Plays the given source without stopping others; a null argument throws
    /// NullReferenceException.
    /// </summary>
    public static void PlayAudio(AudioSource audio) {
        audio.Play();
    }

    /// <summary>
    /// Stops only the sources in allBlocoAAudios; any source not in that array keeps playing.
    /// </summary>
    public void StopAllAudios() {
        foreach (AudioSource audio in allBlocoAAudios) {
            audio.Stop();
        }
    }

    public void playAudioCadastro(int index) {
        StopAllAudios();
        audiosCadastroJogador[index].Play();
    }

    public void playAudioErroCadastro(int index) {
        StopAllAudios();
        erroCadastroJogador[index].Play();
    }

    /// <summary>
    /// Random praise for a matched sheep pair; Random.Range with ints never returns the upper
    /// bound, so the index runs from 0 to Length-1.
    /// </summary>
    public static void PlayOvelhasIguaisAudio() {
        instance.StopAllAudios();
        int randPos = UnityEngine.Random.Range(0, instance.ovelhasIguais.Length);
        audioSelected = randPos;
        instance.ovelhasIguais[randPos].Play();
    }

    /// <summary>
    /// SheepLevel.showEqualSheeps waits this clip length plus 1 s before it highlights the pair.
    /// </summary>
    public static float PlayOvelhasDiferentesAudio() {
        instance.StopAllAudios();
        instance.ovelhasDiferentes.Play();
        return instance.ovelhasDiferentes.clip.length;
    }

    public static float PlayDestaqueOvelhasAudio() {
        instance.StopAllAudios();
        instance.destaqueOvelhas.Play();
        return instance.destaqueOvelhas.clip.length;
    }

    /// <summary>
    /// A missing or destroyed entry is false in Unity's object test, so it returns 0 and the caller
    /// waits no time. The index must still be within the array.
    /// </summary>
    public static float playTutorialAudio(int index) {
        instance.StopAllAudios();
        if (instance.tutorialAudios[index]) {
            instance.tutorialAudios[index].Play();
            return instance.tutorialAudios[index].clip.length;
        }
        return 0;
    }

    /// <summary>
    /// With an empty array, Random.Range(0, 0) returns 0 and the indexing that follows throws.
    /// </summary>
    public static float playCorrectAnswerAudio() {
        instance.StopAllAudios();
        int randPos = UnityEngine.Random.Range(0, instance.correctAnswerAudio.Length);
        audioSelected = randPos;
        instance.correctAnswerAudio[randPos].Play();
        return instance.correctAnswerAudio[randPos].clip.length;
    }

    public static float playWrongAnswerAudio() {
        instance.StopAllAudios();
        int randPos = UnityEngine.Random.Range(0, instance.wrongAnswerAudio.Length);
        audioSelected = randPos;
        instance.wrongAnswerAudio[randPos].Play();
        return instance.wrongAnswerAudio[randPos].clip.length;
    }

    public static float playAskObjectAudio(int index) {
        instance.StopAllAudios();
        if (instance.askedObjectAudio[index]) {
            instance.askedObjectAudio[index].Play();
            return instance.askedObjectAudio[index].clip.length;
        } else {
            return 0;
        }
    }
}
