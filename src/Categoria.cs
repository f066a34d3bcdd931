/*
 * Drives one category tile. Each time the tile is enabled it downloads its picture. On click it
 * stores its id, downloads the category's background and text lists into Temas, and opens the
 * MontagemFigura scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static ws.BELSADEXWs;

public class Categoria : MonoBehaviour
{
    public string id;
    public string nome;
    public Text Texto;
    public RawImage Imagem;
    public GameObject Load;

    void Start()
    {
    }

    // Quando passa script habilitar ou desabilitar
    private void OnEnable()
    {
        StartCoroutine(foto());
    }

    public void Clicou()
    {
        print("Clicou em " + id);
        Temas.id = id;
        PlayerPrefs.SetString("idTema", id);
        StartCoroutine(CarregaItens());
    }

    // Pegando foto do servidor para a categoria
    IEnumerator foto()
    {
        // The Ticks value makes each URL different, so a cached copy of the image is not reused.
        string url = urlCategorias + id + ".png?id=" + System.DateTime.Now.Ticks;
        print(url);
        WWW www = new WWW(url);

        yield return www;

        if (www.error == null)
        {
            Imagem.texture = www.texture;
            this.Load.SetActive(false);
        }
        else
        {
            // A tile whose image fails to load hides itself.
            this.gameObject.SetActive(false);
        }
    }

    IEnumerator CarregaItens()
    {
        //Define caminho da galeria
        WWW www = new WWW(urlCategorias + id + "/fundos.txt");
        yield return www;
        if (www.error == null)
        {
            // Each line of fundos.txt and textos.txt becomes one entry; if either download fails,
            // nothing else happens.
            Temas.Fundos = www.text.Split('\n');
            www = new WWW(urlCategorias + id + "/textos.txt");
            yield return www;
            if (www.error == null)
            {
                Temas.Textos = www.text.Split('\n');
                SceneManager.LoadScene("MontagemFigura");
            }
        }
    }
}
