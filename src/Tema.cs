using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Tema : MonoBehaviour
{
    public string id;
    public string imagem;
    public string pimagem;
    public Vector2 posicao;
    public Vector2 posicaoTexto;

    void Start()
    {
        StartCoroutine(miniatura());
    }

    // Pegando miniatura do fundo no servidor
    IEnumerator miniatura()
    {
        WWW www = new WWW(ws.MBRWs.urlCategorias + id + "/Fundo/" + pimagem);
        yield return www;
        if (www.error == null)
        {
            GetComponent<RawImage>().texture = www.texture;
        }
    }

    public void Clicou()
    {
        PlayerPrefs.SetFloat("xx", posicao.x);
        PlayerPrefs.SetFloat("yy", posicao.y);
        PlayerPrefs.SetFloat("xxx", posicaoTexto.x);
        PlayerPrefs.SetFloat("yyy", posicaoTexto.y);
        GameObject.Find("controle").GetComponent<Montagem>().trocarTema(name);
    }
}
