// Substituto do serviço web do app: serve as categorias de exemplo, guarda as imagens enviadas e executa o SQL no SQLite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

public static class Servidor
{
    public static void Main(string[] args)
    {
        Iniciar(int.Parse(args[0]), args[1]);
        Console.WriteLine("Servidor em http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Iniciar(int porta, string dados)
    {
        Directory.CreateDirectory(Path.Combine(dados, "imagens"));
        string banco = "Data Source=" + Path.Combine(dados, "banco.db");
        if (!File.Exists(Path.Combine(dados, "banco.db"))) Executar(banco, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "esquema.sql")), new Dictionary<string, string>());
        var ouvinte = new HttpListener();
        ouvinte.Prefixes.Add("http://127.0.0.1:" + porta + "/");
        ouvinte.Start();
        new Thread(() => { while (true) Atender(ouvinte.GetContext(), dados, banco); }) { IsBackground = true }.Start();
    }

    static void Atender(HttpListenerContext c, string dados, string banco)
    {
        string caminho = c.Request.Url.AbsolutePath.TrimStart('/');
        byte[] corpo;
        using (var leitor = new MemoryStream()) { c.Request.InputStream.CopyTo(leitor); corpo = leitor.ToArray(); }
        byte[] resposta = new byte[0];
        string arquivo = caminho.StartsWith("imagens/") ? Path.Combine(dados, caminho) : Path.Combine(AppContext.BaseDirectory, caminho);
        try
        {
            if (caminho == "executa")
            {
                var campos = Encoding.UTF8.GetString(corpo).Split('&').Select(p => p.Split('='))
                    .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
                resposta = Encoding.UTF8.GetBytes(Executar(banco, campos["sql"], campos));
            }
            else if (c.Request.HttpMethod == "POST" && caminho.StartsWith("imagens/"))
                File.WriteAllBytes(arquivo, corpo);
            else if ((caminho.StartsWith("categorias/") || caminho.StartsWith("imagens/")) && File.Exists(arquivo))
                resposta = File.ReadAllBytes(arquivo);
            else
                c.Response.StatusCode = 404;
        }
        catch (SqliteException e)
        {
            c.Response.StatusCode = 500;
            resposta = Encoding.UTF8.GetBytes(e.Message);
        }
        c.Response.OutputStream.Write(resposta);
        c.Response.Close();
    }

    // Linhas do resultado uma por linha, colunas separadas por tabulação; os valores entram como @p0, @p1...
    static string Executar(string banco, string sql, Dictionary<string, string> campos)
    {
        using var conexao = new SqliteConnection(banco);
        conexao.Open();
        var comando = conexao.CreateCommand();
        comando.CommandText = sql;
        foreach (var campo in campos.Where(p => p.Key != "sql"))
            comando.Parameters.AddWithValue("@" + campo.Key, campo.Value);
        var texto = new StringBuilder();
        using var leitor = comando.ExecuteReader();
        while (leitor.Read())
            texto.Append(string.Join("\t", Enumerable.Range(0, leitor.FieldCount).Select(leitor.GetValue))).Append('\n');
        return texto.ToString();
    }
}
