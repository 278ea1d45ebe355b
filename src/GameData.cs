/// <summary>
/// Plain data record with six public int and five public string fields and no methods, so each
/// field starts at its type's default.
/// </summary>
public class GameData
{ 
    public string criancaUUID;
    public string especialistaId;
    public int jogoId;
    public int numeroFase;
    public int dificuldadeFase;
    public int numeroAcertos;
    public int numeroErros;
    public int tempoSessao;
    public string habilidadeTrabalhada;
    public string plataforma;
    public string condicoesAdequadas;
}
