// O papel do editor do motor: monta em código os objetos de cada cena a que os scripts estão ligados ou que procuram pelo nome.
using System.Collections.Generic;
using System.Reflection;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Cenas
{
    static readonly Dictionary<string, GameObject> objetos = new Dictionary<string, GameObject>();

    static GameObject G(string nome, GameObject pai = null, bool ativo = true)
    {
        var g = new GameObject(nome);
        if (pai != null) g.transform.SetParent(pai.transform);
        g.SetActive(ativo);
        return objetos[nome] = g;
    }

    static T C<T>(string nome, GameObject pai = null, bool ativo = true) where T : Component, new() => G(nome, pai, ativo).AddComponent<T>();

    static GameObject Prefab(string nome, string caminho = null) => Resources.Guardar(G(nome), caminho);

    // Liga cada campo público do script ao objeto de mesmo nome
    static T Script<T>(GameObject g) where T : MonoBehaviour, new()
    {
        T script = g.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields())
            if (objetos.TryGetValue(f.Name, out GameObject o))
                f.SetValue(script, f.FieldType == typeof(GameObject) ? o : o.GetComponent(f.FieldType));
        return script;
    }

    public static void Construir(string cena)
    {
        System.Console.WriteLine("== cena " + cena);
        objetos.Clear();
        switch (cena)
        {
            case "abertura":
                G("Logotipo").transform.localScale = new Vector3(3, 3, 1);
                G("Opcoes");
                C<InputField>("txtEmailLogin", G("pnlLogin"));
                C<InputField>("txtSenhaLogin", objetos["pnlLogin"]);
                C<InputField>("txtEmailCad", G("pnlCadastro"));
                C<InputField>("txtSenhaCad", objetos["pnlCadastro"]);
                G("pnlLoading", null, false);
                C<Text>("txtAviso", G("pnlAviso", null, false));
                C<Text>("LOG");
                var controle = G("controle");
                Abertura abertura = Script<Abertura>(controle);
                abertura.animacaoLogo = 70;
                abertura.escalaLogo = 1;
                abertura.posicaoLogoAbertura = 300;
                abertura.escalaLogoAbertura = 1;
                abertura.posicaoLogoForms = 500;
                abertura.escalaLogoForms = 0;
                Script<LoginFB>(controle);
                break;
            case "principal":
                var item = Prefab("itemImagem");
                C<RawImage>("Textura", item);
                G("Load", item);
                G("BtD", item);
                G("Face", item);
                Script<DeletarImg>(item);
                G("pnlDeletarImg", null, false);
                G("listaImagens");
                controle = G("controle");
                Script<Principal_Menu>(controle);
                Script<LogoutFB>(controle);
                Script<Pay>(controle);
                Script<AndroidDialog>(controle);
                break;
            case "Categoria":
                item = Prefab("ItemCategoria");
                C<Text>("Texto", item);
                C<RawImage>("Imagem", item);
                G("Load", item);
                Script<Categoria>(item);
                G("ListaCategoria", G("vp"));
                G("Aguarde");
                Script<Categorias>(G("controle"));
                break;
            case "MontagemFigura":
                foreach (string botao in new[] { "btnImagemRef", "btnImgTextoRef" })
                {
                    Prefab(botao).AddComponent<RawImage>();
                    C<Image>("imgBorda", objetos[botao]);
                }
                objetos["btnImagemRef"].AddComponent<Tema>();
                objetos["btnImgTextoRef"].AddComponent<TemaTexto>();
                var final = Prefab("imagemFinal", "Prefabs/imagemFinal");
                final.tag = "Tema";
                C<RawImage>("imagemFundoFinal", final);
                var foto = C<RawImage>("imagemFinal", final).gameObject;
                foto.AddComponent<GirarImg>().ImageTransform = foto.transform;
                foto.AddComponent<DragAndDrop>().executaQuandoSolta = new UnityEvent();
                var frase = C<RawImage>("imagemTexto", final).gameObject.AddComponent<DragAndDrop>();
                frase.executaQuandoSolta = new UnityEvent();
                frase.somenteY = true;
                G("loadFinal", final);
                foreach (string painel in new[] { "pnlImagemFB", "scvImagens", "pnlFinalizar", "pnlBGImagem", "pnlAguarde", "receptor" })
                    G(painel);
                foreach (string painel in new[] { "pnlImagemBG", "pnlCompartilhar", "btnCompartilhar", "pnlBGCompartilharBranco" })
                    G(painel, null, false);
                G("Content", G("scvTemas", null, false));
                G("Content", G("scvFrases", null, false));
                ((RectTransform)G("pnlImagemFinal", G("canvasImagem", null, false)).transform).rect = new Rect(0, 0, 400, 300);
                controle = G("controle");
                Script<Montagem>(controle);
                Script<ws>(controle);
                break;
        }
    }
}
