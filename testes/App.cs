using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Roda o programa como o hospedeiro, com o substituto do serviço numa porta livre
static class App
{
    static readonly string pasta = Directory.CreateTempSubdirectory().FullName;
    static readonly string servidor;
    public static readonly string Dados = Directory.CreateDirectory(Path.Combine(pasta, "app")).FullName;
    /// <summary>
    /// This is the same folder that Servidor.Iniciar creates under its data path, so tests can
    /// place or remove server-side images directly.
    /// </summary>
    public static readonly string Imagens = Path.Combine(pasta, "servidor", "imagens");
    public static readonly string Foto = Path.Combine(AppContext.BaseDirectory, "foto.png");

    static App()
    {
        // Port 0 lets the system choose a free port. The listener is stopped before Servidor binds
        // that port.
        var livre = new TcpListener(IPAddress.Loopback, 0);
        livre.Start();
        int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
        livre.Stop();
        Servidor.Iniciar(porta, Path.Combine(pasta, "servidor"));
        servidor = "http://127.0.0.1:" + porta + "/";
    }

    public static string Rodar(string roteiro)
    {
        // Clears the objects left by the previous run, so the dumps show only this run's scene.
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>()) UnityEngine.Object.Destroy(g);
        var saida = new StringWriter();
        Console.SetOut(saida);
        Console.SetIn(new StringReader(roteiro));
        Programa.Main(new[] { servidor, Dados });
        return saida.ToString();
    }

    /// <summary>
    /// Servidor's "executa" route returns each row as tab-separated values followed by a newline,
    /// and an empty string when there are no rows.
    /// </summary>
    public static string Sql(string sql) => new HttpClient().PostAsync(servidor + "executa",
        new FormUrlEncodedContent(new Dictionary<string, string> { ["sql"] = sql })).Result.Content.ReadAsStringAsync().Result;

    public static string NovoEmail() => Guid.NewGuid().ToString("N") + "@x.com";

    /// <summary>
    /// The password "123" matches the default in Entrar. Trim drops the newline after the id
    /// returned by last_insert_rowid.
    /// </summary>
    public static string Usuario(string email) =>
        Sql($"insert into login (Nome,Usuario,email,senha) values ('T','t','{email}','123'); select last_insert_rowid()").Trim();

    /// <summary>
    /// AnimaLogo 4 opens pnlCadastro, as AberturaTestes shows, while Entrar uses AnimaLogo 2 to
    /// reach the login fields.
    /// </summary>
    public static string Cadastro(string email) =>
        $"espera 6\nbotao controle AnimaLogo 4\nespera 2\ndigita txtEmailCad {email}\ndigita txtSenhaCad 123\nbotao controle Cadastrar\nespera 1\ntela\nespera 2\n";

    public static string Entrar(string email, string senha = "123") =>
        $"espera 6\nbotao controle AnimaLogo 2\nespera 2\ndigita txtEmailLogin {email}\ndigita txtSenhaLogin {senha}\nbotao controle Logar\nespera 1\ntela\nespera 2\n";

    // Cadastro, foto da galeria e categoria 1: a cena MontagemFigura com os temas
    public static string Montagem(string email = null) => Cadastro(email ?? NovoEmail()) + $"botao controle NovaMontagem\n{Foto}\nespera 1\nbotao 1 Clicou\nespera 1\n";

    public static string[] Telas(string saida) => saida.Split("-- tela");
}
