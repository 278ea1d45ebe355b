// Stand-in for the metrics API that SavePref.SendMetricas posts to, which can't be had here. It
// listens on this machine, takes POST /api/v1/metricas/save with GameData's JSON, keeps each
// record it gets, numbered, prints one line for it and answers with the record as stored.
// Usage: dotnet run --project stubs/MetricsServer [-- http://127.0.0.1:PORT/]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public sealed class MetricsServer : IDisposable
{
    // GameData's fields, and whether each is text (else a whole number).
    static readonly Dictionary<string, bool> Fields = new Dictionary<string, bool>
    {
        ["criancaUUID"] = true, ["especialistaId"] = true, ["jogoId"] = false, ["numeroFase"] = false,
        ["dificuldadeFase"] = false, ["numeroAcertos"] = false, ["numeroErros"] = false, ["tempoSessao"] = false,
        ["habilidadeTrabalhada"] = true, ["plataforma"] = true, ["condicoesAdequadas"] = true
    };

    readonly HttpListener listener = new HttpListener();
    public readonly List<JsonObject> Records = new List<JsonObject>();
    public Action<string> Output = Console.WriteLine;

    public MetricsServer(string prefix)
    {
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(Serve);
    }

    public static void Main(string[] args)
    {
        var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
        using var server = new MetricsServer(prefix);
        Console.WriteLine("Metrics stand-in listening on " + prefix);
        Task.Delay(-1).Wait();
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }
            var (status, body) = Handle(context.Request);
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    (int, string) Handle(HttpListenerRequest request)
    {
        if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/api/v1/metricas/save") return (404, "{\"error\":\"not found\"}");
        JsonObject record;
        try
        {
            record = JsonNode.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()) as JsonObject;
        }
        catch (JsonException)
        {
            record = null;
        }
        if (record == null || record.Count != Fields.Count || !Fields.All(f => record[f.Key] is JsonValue v
            && (f.Value ? v.GetValueKind() == JsonValueKind.String : v.TryGetValue(out int _))))
            return (400, "{\"error\":\"the body is not GameData's JSON\"}");
        lock (Records)
        {
            var stored = new JsonObject { ["id"] = Records.Count + 1 };
            foreach (var field in Fields.Keys) stored[field] = record[field].DeepClone();
            Records.Add(stored);
            Output($"#{stored["id"]} jogoId={stored["jogoId"]} dificuldadeFase={stored["dificuldadeFase"]} acertos={stored["numeroAcertos"]} erros={stored["numeroErros"]} tempoSessao={stored["tempoSessao"]}");
            return (200, stored.ToJsonString());
        }
    }

    public void Dispose() => listener.Close();
}
