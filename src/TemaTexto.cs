using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TemaTexto : MonoBehaviour
{
    public string id;
    public string imagem;

    void Start()
    {
        StartCoroutine(miniatura());
    }

    // Pegando a frase no servidor
    IEnumerator miniatura()
    {
        WWW www = new WWW(ws.MBRWs.urlCategorias + id + "/Texto/" + imagem);
        yield return www;
        if (www.error == null)
        {
            GetComponent<RawImage>().texture = www.texture;
        }
    }

    public void Clicou()
    {
        GameObject.Find("controle").GetComponent<Montagem>().trocarTexto(name, GetComponent<RawImage>().texture);
    }
}
