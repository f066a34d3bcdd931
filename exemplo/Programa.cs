// O papel do motor hospedeiro: carrega a cena abertura, roda os quadros e lê os comandos digitados, um por linha.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Programa
{
    public static void Main(string[] args)
    {
        if (args.Length > 0) ws.BELSADEXWs.servidor = args[0];
        Application.persistentDataPath = Path.GetFullPath(args.Length > 1 ? args[1] : "dados_app");
        Directory.CreateDirectory(Application.persistentDataPath);
        SceneManager.construir = Cenas.Construir;
        SceneManager.LoadScene("abertura");
        Motor.Quadro();
        Motor.Quadro();
        string linha;
        while ((linha = Console.ReadLine()) != null)
        {
            try { Executar(linha.Trim().Split(' ', 4)); }
            catch (Exception e) { Console.WriteLine("Erro: " + e.GetBaseException().Message); }
        }
    }

    static void Executar(string[] p)
    {
        switch (p[0])
        {
            case "botao":
                Botao(Achar(p[1]), p[2], p.Length > 3 ? p[3] : null);
                break;
            case "digita":
                Achar(p[1]).GetComponent<InputField>().text = string.Join(" ", p.Skip(2));
                break;
            case "arrasta":
                var dados = new PointerEventData { delta = new Vector2(float.Parse(p[2]), float.Parse(p[3])) };
                GameObject o = Achar(p[1]);
                foreach (var h in o.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(dados);
                foreach (var h in o.GetComponents<IDragHandler>()) h.OnDrag(dados);
                foreach (var h in o.GetComponents<IEndDragHandler>()) h.OnEndDrag(dados);
                break;
            case "menu":
                string[] campo = string.Join(" ", p.Skip(1)).Split('=', 2);
                MenuBase.Digitado[campo[0].Trim()] = campo.Length > 1 ? campo[1].Trim() : "";
                break;
            case "espera":
                for (double fim = Motor.relogio + double.Parse(p[1]); Motor.relogio < fim - 0.001;) Motor.Quadro();
                return;
            case "tela":
                Console.WriteLine("-- tela (" + Screen.orientation + ")");
                foreach (GameObject raiz in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
                    Tela(raiz.transform, "");
                return;
            default:
                return;
        }
        Motor.Quadro();
    }

    static GameObject Achar(string nome) => GameObject.Find(nome) ?? throw new Exception("objeto não encontrado: " + nome);

    // Um botão: o método público de um script do objeto, com seu argumento
    static void Botao(GameObject o, string metodo, string argumento)
    {
        foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour>())
        {
            MethodInfo mi = script.GetType().GetMethod(metodo);
            if (mi == null) continue;
            object[] valores = mi.GetParameters().Select(q => q.ParameterType == typeof(GameObject)
                ? o.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == argumento)?.gameObject ?? Achar(argumento)
                : Convert.ChangeType(argumento, q.ParameterType)).ToArray();
            mi.Invoke(mi.IsStatic ? null : script, valores);
            return;
        }
        throw new Exception("nenhum script de " + o.name + " tem " + metodo);
    }

    static void Tela(Transform t, string recuo)
    {
        string linha = recuo + t.name;
        if (t.localPosition.x != 0 || t.localPosition.y != 0) linha += " pos" + t.localPosition;
        if (t.localRotation.eulerAngles.z != 0) linha += " rot " + t.localRotation.eulerAngles.z;
        if (t.GetComponent<Text>() != null) linha += " \"" + t.GetComponent<Text>().text + "\"";
        if (t.GetComponent<InputField>() != null) linha += " [" + t.GetComponent<InputField>().text + "]";
        Texture textura = t.GetComponent<RawImage>()?.texture;
        if (textura != null) linha += " imagem " + textura.width + "x" + textura.height;
        if (t.GetComponent<Image>() != null) linha += " cor " + t.GetComponent<Image>().color.a;
        Console.WriteLine(linha);
        foreach (Transform filho in t)
            if (filho.gameObject.activeSelf) Tela(filho, recuo + "  ");
    }
}
